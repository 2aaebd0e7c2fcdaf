// Stand-in for EasyTouch's touch reading (what it makes of the device's fingers), as the host runner's entry for touches and joysticks.
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The host runner (stubs/Player) calls these as fingers act on the screen (positions in screen
/// pixels, y up). pick is the scene object under the finger, as EasyTouch picks it on
/// pickableLayers (null for none).
///
///   EasyTouchInput.TouchDown(finger, pos, pick)   On_TouchDown
///   EasyTouchInput.TouchMove(finger, pos)         On_TouchDown, then On_Drag (finger came down on
///                                                 an object) or On_SwipeStart/On_Swipe (on none)
///   EasyTouchInput.TouchUp(finger, pos)           On_TouchUp, then On_DragEnd/On_SwipeEnd after a
///                                                 move, else On_SimpleTap (On_DoubleTap as well for a
///                                                 second tap within 0.3 s)
///   EasyTouchInput.TwoFingers(pos0, pos1, phase)  phase 0 down: On_TouchStart2Fingers and
///                                                 On_TouchDown2Fingers; 1 moved: On_TouchDown2Fingers;
///                                                 2 up: On_TouchUp2Fingers
///   EasyTouchInput.Joystick(name, axis)           the joystick of that name is held (finger 10 + its
///                                                 number) and moved to axis: On_JoystickMove
///   EasyTouchInput.JoystickRelease(name)          On_JoystickMoveEnd, On_JoystickTouchUp
/// </summary>
public static class EasyTouchInput
{
    const float DoubleTapTime = 0.3f;
    const float MoveThreshold = 5f;

    class Finger
    {
        public Gesture gesture = new Gesture();
        public bool moved;
    }

    static readonly Dictionary<int, Finger> s_fingers = new Dictionary<int, Finger>();
    static float s_lastTapTime = -1f;
    static Vector2 s_twoFingerStart;

    public static void TouchDown(int finger, Vector2 position, GameObject pick)
    {
        Finger f = new Finger();
        f.gesture.fingerIndex = finger;
        f.gesture.position = position;
        f.gesture.startPosition = position;
        f.gesture.pickObject = pick;
        s_fingers[finger] = f;
        EasyTouch.RaiseTouchDown(f.gesture);
    }

    public static void TouchMove(int finger, Vector2 position)
    {
        Finger f;
        if (!s_fingers.TryGetValue(finger, out f))
        {
            return;
        }
        Gesture g = Track(f, position);
        EasyTouch.RaiseTouchDown(g);
        bool starting = !f.moved;
        if (starting && g.swipeLength < MoveThreshold)
        {
            return;
        }
        f.moved = true;
        if (g.pickObject != null)
        {
            EasyTouch.RaiseDrag(g);
        }
        else
        {
            if (starting)
            {
                EasyTouch.RaiseSwipeStart(g);
            }
            EasyTouch.RaiseSwipe(g);
        }
    }

    public static void TouchUp(int finger, Vector2 position)
    {
        Finger f;
        if (!s_fingers.TryGetValue(finger, out f))
        {
            return;
        }
        s_fingers.Remove(finger);
        Gesture g = Track(f, position);
        EasyTouch.RaiseTouchUp(g);
        if (f.moved)
        {
            if (g.pickObject != null)
            {
                EasyTouch.RaiseDragEnd(g);
            }
            else
            {
                EasyTouch.RaiseSwipeEnd(g);
            }
            return;
        }
        EasyTouch.RaiseSimpleTap(g);
        float now = Time.realtimeSinceStartup;
        if (s_lastTapTime >= 0f && now - s_lastTapTime <= DoubleTapTime)
        {
            EasyTouch.RaiseDoubleTap(g);
            s_lastTapTime = -1f;
        }
        else
        {
            s_lastTapTime = now;
        }
    }

    public static void TwoFingers(Vector2 position0, Vector2 position1, int phase)
    {
        Gesture g = new Gesture();
        g.fingerIndex = 0;
        g.position = (position0 + position1) * 0.5f;
        g.twoFingerDistance = (position0 - position1).magnitude;
        if (phase == 0)
        {
            s_twoFingerStart = g.position;
        }
        g.startPosition = s_twoFingerStart;
        if (phase == 0)
        {
            EasyTouch.RaiseTouchStart2Fingers(g);
            EasyTouch.RaiseTouchDown2Fingers(g);
        }
        else if (phase == 1)
        {
            EasyTouch.RaiseTouchDown2Fingers(g);
        }
        else
        {
            EasyTouch.RaiseTouchUp2Fingers(g);
        }
    }

    public static void Joystick(string name, Vector2 axis)
    {
        int number;
        int.TryParse(name, out number);
        EasyJoystickNGUI.Instance(name).Move(10 + number, axis);
    }

    public static void JoystickRelease(string name)
    {
        EasyJoystickNGUI.Instance(name).Release();
    }

    // the finger's gesture, moved to position
    static Gesture Track(Finger f, Vector2 position)
    {
        Gesture g = f.gesture;
        g.deltaPosition = position - g.position;
        g.position = position;
        g.swipeLength = (position - g.startPosition).magnitude;
        g.swipe = SwipeOf(position - g.startPosition);
        return g;
    }

    static EasyTouch.SwipeType SwipeOf(Vector2 move)
    {
        if (move.magnitude < MoveThreshold)
        {
            return EasyTouch.SwipeType.None;
        }
        if (Mathf.Abs(move.x) > Mathf.Abs(move.y))
        {
            return move.x > 0f ? EasyTouch.SwipeType.Right : EasyTouch.SwipeType.Left;
        }
        return move.y > 0f ? EasyTouch.SwipeType.Up : EasyTouch.SwipeType.Down;
    }
}
