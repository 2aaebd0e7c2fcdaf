using UnityEngine;

/// <summary>
/// Inspector values of GemResultPanel, copied onto it in GemResultPanel.Awake when this component is present.
/// </summary>
public class XDataGemResultPanel : MonoBehaviour
{
    public Transform IconPosition;
    public UILabel Name;
    public UILabel Desc;
    public GameObject IconPrefab;
}
