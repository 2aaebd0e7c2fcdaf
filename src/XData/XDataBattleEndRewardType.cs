using UnityEngine;

/// <summary>
/// Inspector values of BattleEndRewardType, copied onto it in BattleEndRewardType.Awake when this component is present.
/// </summary>
public class XDataBattleEndRewardType : MonoBehaviour
{
    public UILabel GoldCoin;
    public UILabel DoubleGoldCoin;
    public Transform[] Rewards;
}
