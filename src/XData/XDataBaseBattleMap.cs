using UnityEngine;

/// <summary>
/// Inspector values of BaseBattleMap, copied onto it in BaseBattleMap.Awake when this component is present.
/// </summary>
public class XDataBaseBattleMap : MonoBehaviour
{
    public int mapRealSize;
    public int mapMiniSize;
    public GameObject roleRoot;
}
