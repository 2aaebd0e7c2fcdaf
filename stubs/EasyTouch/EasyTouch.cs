// Stand-in for EasyTouch's EasyTouch: the touch-gesture events scripts subscribe to, raised from the host's touches (EasyTouchInput).
using UnityEngine;

/// <summary>
/// The events are static; EasyTouchInput raises them as a finger acts. instance is made on first
/// use when the scene holds no EasyTouch.
/// </summary>
public class EasyTouch : MonoBehaviour
{
    public enum SwipeType
    {
        None,
        Left,
        Right,
        Up,
        Down,
    }

    public delegate void TouchDownHandler(Gesture gesture);
    public delegate void TouchUpHandler(Gesture gesture);
    public delegate void SimpleTapHandler(Gesture gesture);
    public delegate void DoubleTapHandler(Gesture gesture);
    public delegate void DragHandler(Gesture gesture);
    public delegate void DragEndHandler(Gesture gesture);
    public delegate void SwipeStartHandler(Gesture gesture);
    public delegate void SwipeHandler(Gesture gesture);
    public delegate void SwipeEndHandler(Gesture gesture);
    public delegate void TouchStart2FingersHandler(Gesture gesture);
    public delegate void TouchDown2FingersHandler(Gesture gesture);
    public delegate void TouchUp2FingersHandler(Gesture gesture);

    /// <summary>A finger is on the screen (raised as it comes down and while it moves).</summary>
    public static event TouchDownHandler On_TouchDown;
    public static event TouchUpHandler On_TouchUp;
    public static event SimpleTapHandler On_SimpleTap;
    public static event DoubleTapHandler On_DoubleTap;
    /// <summary>A finger that came down on a pickable object moves.</summary>
    public static event DragHandler On_Drag;
    public static event DragEndHandler On_DragEnd;
    /// <summary>A finger that came down on no pickable object moves.</summary>
    public static event SwipeStartHandler On_SwipeStart;
    public static event SwipeHandler On_Swipe;
    public static event SwipeEndHandler On_SwipeEnd;
    public static event TouchStart2FingersHandler On_TouchStart2Fingers;
    public static event TouchDown2FingersHandler On_TouchDown2Fingers;
    public static event TouchUp2FingersHandler On_TouchUp2Fingers;

    static EasyTouch s_instance;

    /// <summary>The camera through which touched objects are picked.</summary>
    public Camera easyTouchCamera;
    /// <summary>The layers whose objects a touch can pick.</summary>
    public LayerMask pickableLayers;

    public static EasyTouch instance
    {
        get
        {
            if (s_instance == null)
            {
                s_instance = new GameObject("EasyTouch").AddComponent<EasyTouch>();
            }
            return s_instance;
        }
    }

    void Awake()
    {
        s_instance = this;
    }

    void OnDestroy()
    {
        if (s_instance == this)
        {
            s_instance = null;
        }
    }

    /// <summary>Removes every handler of every event.</summary>
    public static void ClearEvent()
    {
        On_TouchDown = null;
        On_TouchUp = null;
        On_SimpleTap = null;
        On_DoubleTap = null;
        On_Drag = null;
        On_DragEnd = null;
        On_SwipeStart = null;
        On_Swipe = null;
        On_SwipeEnd = null;
        On_TouchStart2Fingers = null;
        On_TouchDown2Fingers = null;
        On_TouchUp2Fingers = null;
    }

    internal static void RaiseTouchDown(Gesture g) { if (On_TouchDown != null) On_TouchDown(g); }
    internal static void RaiseTouchUp(Gesture g) { if (On_TouchUp != null) On_TouchUp(g); }
    internal static void RaiseSimpleTap(Gesture g) { if (On_SimpleTap != null) On_SimpleTap(g); }
    internal static void RaiseDoubleTap(Gesture g) { if (On_DoubleTap != null) On_DoubleTap(g); }
    internal static void RaiseDrag(Gesture g) { if (On_Drag != null) On_Drag(g); }
    internal static void RaiseDragEnd(Gesture g) { if (On_DragEnd != null) On_DragEnd(g); }
    internal static void RaiseSwipeStart(Gesture g) { if (On_SwipeStart != null) On_SwipeStart(g); }
    internal static void RaiseSwipe(Gesture g) { if (On_Swipe != null) On_Swipe(g); }
    internal static void RaiseSwipeEnd(Gesture g) { if (On_SwipeEnd != null) On_SwipeEnd(g); }
    internal static void RaiseTouchStart2Fingers(Gesture g) { if (On_TouchStart2Fingers != null) On_TouchStart2Fingers(g); }
    internal static void RaiseTouchDown2Fingers(Gesture g) { if (On_TouchDown2Fingers != null) On_TouchDown2Fingers(g); }
    internal static void RaiseTouchUp2Fingers(Gesture g) { if (On_TouchUp2Fingers != null) On_TouchUp2Fingers(g); }
}
