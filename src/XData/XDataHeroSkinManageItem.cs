using UnityEngine;

/// <summary>
/// Inspector values of HeroSkinManageItem, copied onto it in HeroSkinManageItem.Awake when this component is present.
/// </summary>
public class XDataHeroSkinManageItem : MonoBehaviour
{
    public UITexture heroSkinIcon;
    public Transform priceDisplay;
    public GameObject objDefaultSkinIcon;
    public UITexture texRareLevel;
}
