using UnityEngine;

/// <summary>
/// Inspector values of StoreHeroItem_UI, copied onto it in StoreHeroItem_UI.Awake when this component is present.
/// </summary>
public class XDataStoreHeroItem_UI : MonoBehaviour
{
    public UILabel lbHeroName;
    public UITexture texHeroHalfBody;
    public GameObject objBlueMask;
    public GameObject objBuyButton;
    public GameObject objOwnedMark;
    public GameObject objDiscountTag;
    public GameObject objNewTag;
    public GameObject objTimeTag;
    public Animation moveInAnim;
    public UITexture texHeroRareLevel;
    public UITexture texHeroStarLevel;
    public GameObject objNormalHeroRoot;
    public Transform priceDisplay;
    public GameObject objSpecialHeroRoot;
    public Transform specialPriceDisplay;
}
