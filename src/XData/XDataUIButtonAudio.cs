using UnityEngine;

/// <summary>
/// Inspector values of UIButtonAudio, copied onto it in UIButtonAudio.Awake when this component is present.
/// </summary>
public class XDataUIButtonAudio : MonoBehaviour
{
    public enum Trigger
    {
        OnClick,
        OnHover,
        OnHoverOut,
        OnPress,
        OnPressOut,
        OnCenter,
    }

    public int AudioID;
    public Trigger trigger;
}
