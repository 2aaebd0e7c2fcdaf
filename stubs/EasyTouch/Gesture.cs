// Stand-in for EasyTouch's Gesture: what a touch event tells its handlers (finger, positions, swipe, picked object).
using UnityEngine;

public class Gesture
{
    public int fingerIndex;
    /// <summary>Screen position of the finger now.</summary>
    public Vector2 position;
    /// <summary>Screen position where the finger came down.</summary>
    public Vector2 startPosition;
    /// <summary>How far the finger moved since the last event.</summary>
    public Vector2 deltaPosition;
    public EasyTouch.SwipeType swipe = EasyTouch.SwipeType.None;
    /// <summary>Distance from startPosition.</summary>
    public float swipeLength;
    /// <summary>Distance between the two fingers of a two-finger gesture.</summary>
    public float twoFingerDistance;
    /// <summary>The scene object under the finger when it came down (pickable layers only), or null.</summary>
    public GameObject pickObject;
}
