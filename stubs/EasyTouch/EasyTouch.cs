// Stand-in for EasyTouch's EasyTouch: the touch-gesture events scripts subscribe to (the host feeds no touches, so none is raised).
using UnityEngine;

/// <summary>
/// The events are static. instance is made on first use when the scene holds no EasyTouch.
/// </summary>
public class EasyTouch : MonoBehaviour
{
    public enum SwipeType
    {
        None,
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

    // The host feeds no touches, so no gesture is raised and no handler is kept.
    public static event TouchDownHandler On_TouchDown { add { } remove { } }
    public static event TouchUpHandler On_TouchUp { add { } remove { } }
    public static event SimpleTapHandler On_SimpleTap { add { } remove { } }
    public static event DoubleTapHandler On_DoubleTap { add { } remove { } }
    public static event DragHandler On_Drag { add { } remove { } }
    public static event DragEndHandler On_DragEnd { add { } remove { } }
    public static event SwipeStartHandler On_SwipeStart { add { } remove { } }
    public static event SwipeHandler On_Swipe { add { } remove { } }
    public static event SwipeEndHandler On_SwipeEnd { add { } remove { } }
    public static event TouchStart2FingersHandler On_TouchStart2Fingers { add { } remove { } }
    public static event TouchDown2FingersHandler On_TouchDown2Fingers { add { } remove { } }
    public static event TouchUp2FingersHandler On_TouchUp2Fingers { add { } remove { } }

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

    /// <summary>Removes every handler of every event (none is kept).</summary>
    public static void ClearEvent()
    {
    }
}
