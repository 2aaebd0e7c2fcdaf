using UnityEngine;

/// <summary>
/// Inspector values of BattleShopSaleButton, copied onto it in BattleShopSaleButton.Awake when this component is present.
/// </summary>
public class XDataBattleShopSaleButton : MonoBehaviour
{
    public GameObject objBuyButton;
    public GameObject objSellButton;
    public UILabel lbSellMoney;
}
