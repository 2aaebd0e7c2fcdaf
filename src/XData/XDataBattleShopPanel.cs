using UnityEngine;

/// <summary>
/// Inspector values of BattleShopPanel, copied onto it in BattleShopPanel.Awake when this component is present.
/// </summary>
public class XDataBattleShopPanel : MonoBehaviour
{
    public UIScrollView scrollView;
    public int clickSlotSoundID;
    public Transform recommendTagSelectState;
    public GameObject objNormalGold;
    public GameObject objSuperModeGold;
}
