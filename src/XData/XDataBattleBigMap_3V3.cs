using UnityEngine;

/// <summary>
/// Inspector values of BattleBigMap_3V3, copied onto it in BattleBigMap_3V3.Awake when this component is present.
/// </summary>
public class XDataBattleBigMap_3V3 : MonoBehaviour
{
    public GameObject BattleMapSightPrefab;
}
