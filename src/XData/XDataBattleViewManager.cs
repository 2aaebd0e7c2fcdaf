using UnityEngine;

/// <summary>
/// Inspector values of BattleViewManager, copied onto it in BattleViewManager.Awake when this component is present.
/// </summary>
public class XDataBattleViewManager : MonoBehaviour
{
    public UILabel battleGold;
}
