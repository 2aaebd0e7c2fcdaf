// Stand-in for the EasyTouch joystick drawn with NGUI (EasyJoystickNGUI): a named on-screen stick that reports its direction to a receiver object.
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Each joystick is known by its name (Instance("0"), Instance("1") ...); one that the scene does
/// not hold is made on first use, with an area and a touch sprite under it. While a finger holds
/// it (joystickIndex, virtualJoystick), moving it sends On_JoystickMove(MovingJoystick) to
/// receiverGameObject; letting go sends On_JoystickMoveEnd and On_JoystickTouchUp.
/// </summary>
public class EasyJoystickNGUI : MonoBehaviour
{
    static readonly Dictionary<string, EasyJoystickNGUI> s_joysticks = new Dictionary<string, EasyJoystickNGUI>();

    [SerializeField] string joystickName = "";

    /// <summary>The object that gets the joystick's messages.</summary>
    public GameObject receiverGameObject;
    /// <summary>The stick's area sprite and the sprite under the finger.</summary>
    public Transform areaTransform;
    public Transform touchTransform;
    /// <summary>Whether the joystick takes touches.</summary>
    public bool isActivated = true;

    int mFinger = -1;
    Vector2 mAxis = Vector2.zero;

    /// <summary>The joystick of that name, made when there is none.</summary>
    public static EasyJoystickNGUI Instance(string name)
    {
        EasyJoystickNGUI joystick;
        if (s_joysticks.TryGetValue(name, out joystick) && joystick != null)
        {
            return joystick;
        }
        GameObject go = new GameObject("Joystick" + name);
        go.SetActive(false);
        joystick = go.AddComponent<EasyJoystickNGUI>();
        joystick.joystickName = name;
        joystick.areaTransform = new GameObject("Area").transform;
        joystick.areaTransform.parent = go.transform;
        joystick.areaTransform.gameObject.AddComponent<UISprite>();
        joystick.touchTransform = new GameObject("Touch").transform;
        joystick.touchTransform.parent = go.transform;
        joystick.touchTransform.gameObject.AddComponent<UISprite>();
        go.SetActive(true);
        return joystick;
    }

    void Awake()
    {
        s_joysticks[joystickName] = this;
    }

    void OnDestroy()
    {
        EasyJoystickNGUI joystick;
        if (s_joysticks.TryGetValue(joystickName, out joystick) && joystick == this)
        {
            s_joysticks.Remove(joystickName);
        }
    }

    /// <summary>The finger holding the joystick, -1 when none.</summary>
    public int joystickIndex
    {
        get { return mFinger; }
    }

    /// <summary>True while a finger holds the joystick.</summary>
    public bool virtualJoystick
    {
        get { return mFinger >= 0; }
    }

    /// <summary>Direction of the stick, each axis -1 to 1.</summary>
    public Vector2 JoystickAxis
    {
        get { return mAxis; }
    }

    /// <summary>The stick's value: its direction (no view scales it).</summary>
    public Vector2 JoystickValue
    {
        get { return mAxis; }
    }

    /// <summary>
    /// Puts the joystick at position (world), its area at scale, showing icon of atlas on the touch
    /// sprite.
    /// </summary>
    public void SetCenterPosition(Vector3 position, Vector3 scale, int align, string icon, UIAtlas atlas)
    {
        transform.position = position;
        if (areaTransform != null)
        {
            areaTransform.localScale = scale;
        }
        UISprite sprite = touchTransform != null ? touchTransform.GetComponent<UISprite>() : null;
        if (sprite != null)
        {
            sprite.atlas = atlas;
            sprite.spriteName = icon;
        }
    }

    /// <summary>The gesture's finger takes the joystick, which starts at its center.</summary>
    public void On_TouchStart(Gesture gesture)
    {
        if (gesture == null || !enabled || !isActivated)
        {
            return;
        }
        mFinger = gesture.fingerIndex;
        mAxis = Vector2.zero;
    }

    /// <summary>The holding finger is still down: the receiver hears where the stick is.</summary>
    public void On_TouchDown(Gesture gesture)
    {
        if (gesture == null || gesture.fingerIndex != mFinger || !enabled || !isActivated)
        {
            return;
        }
        Send("On_JoystickMove");
    }

    /// <summary>The holding finger moves the stick to axis (each -1 to 1, clamped to length 1).</summary>
    internal void Move(int finger, Vector2 axis)
    {
        if (!enabled || !isActivated)
        {
            return;
        }
        mFinger = finger;
        mAxis = axis.magnitude > 1f ? axis.normalized : axis;
        Send("On_JoystickMove");
    }

    /// <summary>The holding finger lets go: the stick goes back to its center.</summary>
    internal void Release()
    {
        if (mFinger < 0)
        {
            return;
        }
        Send("On_JoystickMoveEnd");
        Send("On_JoystickTouchUp");
        mFinger = -1;
        mAxis = Vector2.zero;
    }

    void Send(string message)
    {
        if (receiverGameObject == null)
        {
            return;
        }
        MovingJoystick move = new MovingJoystick();
        move.joystickName = joystickName;
        move.joystickAxis = mAxis;
        move.joystickValue = JoystickValue;
        move.joystick = this;
        receiverGameObject.SendMessage(message, move, SendMessageOptions.DontRequireReceiver);
    }
}
