using UnityEngine;

/// <summary>
/// Inspector values of BattleViewTips, copied onto it in BattleViewTips.Awake when this component is present.
/// </summary>
public class XDataBattleViewTips : MonoBehaviour
{
    public HUDText hudText;
}
