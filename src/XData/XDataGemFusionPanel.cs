using UnityEngine;

/// <summary>
/// Inspector values of GemFusionPanel, copied onto it in GemFusionPanel.Awake when this component is present.
/// </summary>
public class XDataGemFusionPanel : MonoBehaviour
{
    public Transform[] IconPositions;
    public Transform ResultPanel;
    public Transform xGemListPanel;
    public GameObject IconPrefab;
}
