/*
 * Holds Inspector-assigned references and has no logic of its own: eight arrays for the player
 * team, eight matching arrays for the enemy team, then a message object, a color, an Animation and
 * three strings.
 */
using UnityEngine;

/// <summary>
/// Inspector values of BattleLoading, copied onto it in BattleLoading.Awake when this component is present.
/// </summary>
public class XDataBattleLoading : MonoBehaviour
{
    /// <summary>
    /// Array lengths come only from the Inspector, so nothing here keeps the player and enemy
    /// arrays the same size.
    /// </summary>
    public GameObject[] objPlayerTeamInfo;
    public UILabel[] lbPlayerTeamHeroName;
    public UITexture[] texPlayerTeamHeroPic;
    public UILabel[] lbPlayerTeamCharName;
    public UITexture[] texPlayerTeamCharIcon;
    public UITexture[] texPlayerTeamHeadFrame;
    public GameObject[] objPlayerTeamFrameEffect;
    public UISprite[] playerTeamProgress;
    public GameObject[] objEnemyTeamInfo;
    public UILabel[] lbEnemyTeamHeroName;
    public UITexture[] texEnemyTeamHeroPic;
    public UILabel[] lbEnemyTeamCharName;
    public UITexture[] texEnemyTeamCharIcon;
    public UITexture[] texEnemyTeamHeadFrame;
    public GameObject[] objEnemyTeamFrameEffect;
    public UISprite[] enemyTeamProgress;
    public GameObject MessageObj;
    public Color selfNameColor;
    public Animation enterAnim;
    public string str_1v1_enterAnim;
    public string str_2v2_enterAnim;
    public string str_3v3_enterAnim;
}
