using UnityEngine;

/// <summary>
/// Inspector values of Shop_SellConfirmPanel, copied onto it in Shop_SellConfirmPanel.Awake when this component is present.
/// </summary>
public class XDataShop_SellConfirmPanel : MonoBehaviour
{
    public GameObject objOKButton;
    public GameObject objCancelButton;
    public UISprite sprItemIcon;
    public UISprite sprFrameIcon;
    public UILabel lbSellPrice;
    public UIToggle checkMark;
}
