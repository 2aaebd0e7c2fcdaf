using UnityEngine;

/// <summary>
/// Inspector values of ViewportInit, copied onto it in ViewportInit.Awake when this component is present.
/// </summary>
public class XDataViewportInit : MonoBehaviour
{
    public UIViewport viewport;
    public Transform topLeft;
    public Transform bottomRight;
}
