using UnityEngine;

/// <summary>
/// Inspector values of GodBattleEndRewardPanel, copied onto it in GodBattleEndRewardPanel.Awake when this component is present.
/// </summary>
public class XDataGodBattleEndRewardPanel : MonoBehaviour
{
    public UILabel godHonor;
    public UILabel godStone;
    public UILabel godPower;
    public UILabel attack;
    public UILabel defend;
    public UILabel time;
    public int winAudioID;
    public int loseAudioID;
}
