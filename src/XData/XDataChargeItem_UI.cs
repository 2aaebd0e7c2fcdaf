using UnityEngine;

/// <summary>
/// Inspector values of ChargeItem_UI, copied onto it in ChargeItem_UI.Awake when this component is present.
/// </summary>
public class XDataChargeItem_UI : MonoBehaviour
{
    public GameObject objContent1;
    public UISprite sprProductIcon;
    public GameObject objDiamondRoot1;
    public UILabel lbDiamond1;
    public GameObject objDiamondRoot2;
    public UILabel lbDiamond2_Num;
    public UILabel lbDiamond2_AddNum;
    public UILabel lbBuyLimit;
    public GameObject objRecommend;
    public GameObject objContent2;
    public UISprite sprCardIcon;
    public UILabel lbCardDesc;
    public GameObject objRmbBuyButton;
    public GameObject objGameMoneyBuyButton;
    public UISprite sprPriceIcon;
    public UILabel lbRmbPrice;
    public UILabel lbMoneyPrice;
    public UISprite sprBg;
}
