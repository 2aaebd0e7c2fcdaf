using UnityEngine;

/// <summary>
/// Inspector values of SliderControl, copied onto it in SliderControl.Awake when this component is present.
/// </summary>
public class XDataSliderControl : MonoBehaviour
{
    public UILabel lbl_text;
    public UISprite _powSlider;
    public UISprite _cdBar;
}
