using UnityEngine;

/// <summary>
/// Inspector values of BattleTime, copied onto it in BattleTime.Awake when this component is present.
/// </summary>
public class XDataBattleTime : MonoBehaviour
{
    public UILabel battleTime;
}
