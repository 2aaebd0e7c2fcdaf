using UnityEngine;

/// <summary>
/// Inspector values of SignalMono, copied onto it in SignalMono.Awake when this component is present.
/// </summary>
public class XDataSignalMono : MonoBehaviour
{
    public UISprite[] signals;
    public Color color1;
    public Color color2;
    public Color color3;
    public Color color4;
    public UILabel label;
    public float updateInterval;
    public UILabel fpsLabel;
}
