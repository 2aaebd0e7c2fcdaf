using UnityEngine;

/// <summary>
/// Inspector values of RcmdDiamondItemDisplay, copied onto it in RcmdDiamondItemDisplay.Awake when this component is present.
/// </summary>
public class XDataRcmdDiamondItemDisplay : MonoBehaviour
{
    public GameObject objSubPanel;
    public UISprite sprItemIcon;
    public UISprite sprFrameIcon;
    public GameObject objOnePriceRoot;
    public UILabel lbPrice;
    public GameObject objTwoPriceRoot;
    public UILabel lbFirstPrice;
    public UISprite sprSecondPriceIcon;
    public UILabel lbSecondPrice;
    public GameObject objButtonOK;
    public GameObject objButtonCancel;
}
