using UnityEngine;

/// <summary>
/// Inspector values of GemEquipPanel, copied onto it in GemEquipPanel.Awake when this component is present.
/// </summary>
public class XDataGemEquipPanel : MonoBehaviour
{
    public UILabel Name;
    public Transform PageAttr;
    public Transform xGemListPanel;
    public Transform[] IconPositions;
    public GameObject[] IconLights;
    public GameObject IconPrefab;
}
