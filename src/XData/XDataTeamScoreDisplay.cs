using UnityEngine;

/// <summary>
/// Inspector values of TeamScoreDisplay, copied onto it in TeamScoreDisplay.Awake when this component is present.
/// </summary>
public class XDataTeamScoreDisplay : MonoBehaviour
{
    public UILabel lbOurKillHeroNum;
    public UILabel lbEnemyKillHeroNum;
    public UILabel lbOurKillSoldierNum;
    public UILabel lbEnemyKillSoldierNum;
    public GameObject p1;
    public GameObject p2;
    public GameObject bg;
}
