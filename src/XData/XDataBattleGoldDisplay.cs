using UnityEngine;

/// <summary>
/// Inspector values of BattleGoldDisplay, copied onto it in BattleGoldDisplay.Awake when this component is present.
/// </summary>
public class XDataBattleGoldDisplay : MonoBehaviour
{
    public UILabel lbBattleGold;
    public Animation mainAnim;
}
