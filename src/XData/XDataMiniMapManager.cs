using UnityEngine;

/// <summary>
/// Inspector values of MiniMapManager, copied onto it in MiniMapManager.Awake when this component is present.
/// </summary>
public class XDataMiniMapManager : MonoBehaviour
{
    public GameObject MiniMap;
    public GameObject MiniMap_3v3;
}
