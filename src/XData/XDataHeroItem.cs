using UnityEngine;

/// <summary>
/// Inspector values of HeroItem, copied onto it in HeroItem.Awake when this component is present.
/// </summary>
public class XDataHeroItem : MonoBehaviour
{
    public UITexture HeroIcon;
    public GameObject HightLightFrame;
    public Color UnChooseColor;
    public Color ChoosedColor;
    public UIWidget Frame;
    public GameObject RedPoint;
    public GameObject[] HeroStars;
}
