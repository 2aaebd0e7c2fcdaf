using UnityEngine;

/// <summary>
/// Inspector values of HeroSkinItem, copied onto it in HeroSkinItem.Awake when this component is present.
/// </summary>
public class XDataHeroSkinItem : MonoBehaviour
{
    public UITexture heroSkinIcon;
    public UILabel heroSkinName;
    public GameObject objDiscountTag;
    public GameObject objNewTag;
    public GameObject objTimeTag;
    public Transform highLight;
    public Transform priceDisplay;
    public UICenterOnClick centerOnClick;
}
