using UnityEngine;

/// <summary>
/// Inspector values of HeroEquipmentDisplay, copied onto it in HeroEquipmentDisplay.Awake when this component is present.
/// </summary>
public class XDataHeroEquipmentDisplay : MonoBehaviour
{
    public PlayerTag playerTag;
    public UISprite[] iconSprites;
    public UISprite[] iconFrameSprites;
    public UILabel[] numLabels;
}
