using UnityEngine;

/// <summary>
/// Inspector values of BattleStatistics, copied onto it in BattleStatistics.Awake when this component is present.
/// </summary>
public class XDataBattleStatistics : MonoBehaviour
{
    public UILabel myKillHeroNum;
    public UILabel enmKillHeroNum;
    public UILabel myKillSoldierNum;
    public UILabel enmKillSoldierNum;
}
