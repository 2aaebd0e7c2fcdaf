using UnityEngine;

/// <summary>
/// Inspector values of BattleEndItem_UI, copied onto it in BattleEndItem_UI.Awake when this component is present.
/// </summary>
public class XDataBattleEndItem_UI : MonoBehaviour
{
    public PlayerTag CurrentPlayerTag;
    public GameObject AddFriendButton;
    public GameObject reportButton;
    public UILabel CharName;
    public UILabel HeroName;
    public UILabel KillHeroNum;
    public UILabel KillSoldierNum;
    public UILabel DeadNum;
    public UILabel MoneyNum;
    public UITexture CharIcon;
    public UITexture HeadFrame;
    public UITexture HeroIcon;
}
