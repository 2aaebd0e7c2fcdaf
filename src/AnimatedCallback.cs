/*
 * AddCallback raises the AnimCallback event, doing nothing when it has no subscribers.
 */
using UnityEngine;

public class AnimatedCallback : MonoBehaviour
{
    public delegate void OnCallback();

    public event OnCallback AnimCallback;

    public void AddCallback()
    {
        if (AnimCallback != null)
            AnimCallback();
    }
}
