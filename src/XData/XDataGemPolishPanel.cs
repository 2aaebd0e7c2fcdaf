using UnityEngine;

/// <summary>
/// Inspector values of GemPolishPanel, copied onto it in GemPolishPanel.Awake when this component is present.
/// </summary>
public class XDataGemPolishPanel : MonoBehaviour
{
    public Transform IconPosition;
    public GameObject IconPrefab;
    public Transform ResultPanel;
    public Transform xGemListPanel;
}
