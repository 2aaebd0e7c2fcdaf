using UnityEngine;

/// <summary>
/// Inspector values of StoreItemPriceDisplay, copied onto it in StoreItemPriceDisplay.Awake when this component is present.
/// </summary>
public class XDataStoreItemPriceDisplay : MonoBehaviour
{
    public GameObject objCanBuyRoot;
    public GameObject objCanNotBuyRoot;
    public GameObject objOwnedTips;
    public UILabel lbCanNotBuyReason;
    public GameObject objOnePriceRoot;
    public GameObject objTwoPriceRoot;
    public UISprite sprOnePrice_PriceIcon;
    public UILabel lbOnePrice_PriceNum;
    public UILabel lbTwoPrice_DiamondNum;
    public UILabel lbTwoPrice_GoldNum;
    public bool needCheckUseHero;
    public bool checkIsTimeLimitItem;
    public bool packageLimitUseIcon;
    public GameObject objPackageLimitIcon;
}
