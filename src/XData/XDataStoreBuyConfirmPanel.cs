/*
 * Holds nothing but public fields, which Unity serializes and fills from the scene or prefab this
 * component sits on. It has no methods and does no work of its own, so its values matter only to
 * whatever code reads them, and renaming a field drops the value already saved under the old name.
 */
using UnityEngine;

/// <summary>
/// Inspector values of StoreBuyConfirmPanel, copied onto it in StoreBuyConfirmPanel.Awake when this component is present.
/// </summary>
public class XDataStoreBuyConfirmPanel : MonoBehaviour
{
    /// <summary>
    /// Nothing in this class assigns these references, so a field left empty in the Inspector reads
    /// as null, and code that reads it must check before use.
    /// </summary>
    public TweenAlpha twnAlpha;
    public GameObject objOneButtonRoot;
    public GameObject objTwoButtonRoot;
    public GameObject objHeroRoot;
    public GameObject objSkinRoot;
    public GameObject objWeaponRoot;
    public UILabel lbHeroName;
    public UILabel lbSkinHeroName;
    public UILabel lbSkinName;
    public UILabel lbWeaponName;
    public UITexture texHalfBody;
    public UITexture texWeaponIcon;
    public UISprite sprOneButtonPriceIcon;
    public UILabel lbOneButtonPrice;
    public UILabel lbTwoButtonPrice_Diamond;
    public UILabel lbTwoButtonPrice_Gold;
    public GameObject objCloseButton;
    public GameObject objBuyButton_0;
    public GameObject objBuyButton_1;
    public GameObject objBuyButton_2;
    public GameObject objDecorationRoot;
    public UILabel lbDecorationName;
    public GameObject objHeadFrameRoot;
    public GameObject objLoadingFrameRoot;
    public GameObject objTianTiFrameRoot;
    public UITexture texHeadFrame;
    public UITexture texLoadingFrame;
    public UITexture texTianTiFrame;
    public GameObject objEffectRoot;
    public UILabel description;
    public Transform priceDisplay;
}
