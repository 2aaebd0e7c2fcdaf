using UnityEngine;

/// <summary>
/// Inspector values of BuyMonthCardPanel, copied onto it in BuyMonthCardPanel.Awake when this component is present.
/// </summary>
public class XDataBuyMonthCardPanel : MonoBehaviour
{
    public UISprite sprMonthCardIcon;
    public UILabel lbMonthCardDesc;
    public UISprite sprPriceIcon;
    public UILabel lbMoneyPrice;
}
