using UnityEngine;

/// <summary>
/// Inspector values of BattleShopItemDesc, copied onto it in BattleShopItemDesc.Awake when this component is present.
/// </summary>
public class XDataBattleShopItemDesc : MonoBehaviour
{
    public GameObject objDescRoot;
    public UILabel lbItemName;
    public UILabel lbItemDesc;
    public UIScrollView scrollView;
}
