// Stand-in for NGUI's UICamera: the UI's event camera, with the state of the touch being handled and the screen-resize notice.
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Touches reach the UI through NGUIInput (the host's entry); while one is handled, currentTouch
/// and currentCamera describe it.
/// </summary>
public class UICamera : MonoBehaviour
{
    public class MouseOrTouch
    {
        /// <summary>The object under the touch.</summary>
        public GameObject current;
    }

    public delegate void OnScreenResize();

    public static OnScreenResize onScreenResize;

    public static MouseOrTouch currentTouch;
    public static Camera currentCamera;

    /// <summary>Set when the UI took the last touch or drag, so scene input can ignore it (this game's NGUI).</summary>
    public static bool UsedTouch;
    public static bool UsedDrag;

    static readonly List<UICamera> s_list = new List<UICamera>();

    int mWidth;
    int mHeight;

    void Awake()
    {
        s_list.Add(this);
        mWidth = Screen.width;
        mHeight = Screen.height;
    }

    void OnDestroy()
    {
        s_list.Remove(this);
    }

    void Update()
    {
        if (s_list.Count == 0 || s_list[0] != this)
        {
            return;
        }
        if (mWidth != Screen.width || mHeight != Screen.height)
        {
            mWidth = Screen.width;
            mHeight = Screen.height;
            if (onScreenResize != null)
            {
                onScreenResize();
            }
        }
    }

    /// <summary>The camera that sees go's layer, else the first UI camera, else the main camera.</summary>
    internal static Camera FindCameraFor(GameObject go)
    {
        foreach (UICamera ui in s_list)
        {
            Camera cam = ui.GetComponent<Camera>();
            if (cam != null && (cam.cullingMask & (1 << go.layer)) != 0)
            {
                return cam;
            }
        }
        if (s_list.Count > 0 && s_list[0].GetComponent<Camera>() != null)
        {
            return s_list[0].GetComponent<Camera>();
        }
        return Camera.main;
    }
}
