using UnityEngine;

/// <summary>
/// Inspector values of BattleAlarm, copied onto it in BattleAlarm.Awake when this component is present.
/// </summary>
public class XDataBattleAlarm : MonoBehaviour
{
    public Transform transJoyPos;
}
