using UnityEngine;

/// <summary>
/// Inspector values of GemManagePanel, copied onto it in GemManagePanel.Awake when this component is present.
/// </summary>
public class XDataGemManagePanel : MonoBehaviour
{
    public Transform checkPanel;
    public Transform equipPanel;
}
