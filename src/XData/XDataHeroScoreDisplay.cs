using UnityEngine;

/// <summary>
/// Inspector values of HeroScoreDisplay, copied onto it in HeroScoreDisplay.Awake when this component is present.
/// </summary>
public class XDataHeroScoreDisplay : MonoBehaviour
{
    public PlayerTag playerTag;
    public UILabel lbKillHeroNum;
    public UILabel lbKillSoldierNum;
    public UILabel lbDeadTimes;
}
