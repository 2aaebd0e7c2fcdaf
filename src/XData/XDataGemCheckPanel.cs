using UnityEngine;

/// <summary>
/// Inspector values of GemCheckPanel, copied onto it in GemCheckPanel.Awake when this component is present.
/// </summary>
public class XDataGemCheckPanel : MonoBehaviour
{
    public Transform PageAttrTotal;
    public GameObject GemPageItemPrefab;
    public GameObject NewPageItemPrefab;
}
