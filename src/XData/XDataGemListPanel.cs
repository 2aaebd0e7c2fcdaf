using UnityEngine;

/// <summary>
/// Inspector values of GemListPanel, copied onto it in GemListPanel.Awake when this component is present.
/// </summary>
public class XDataGemListPanel : MonoBehaviour
{
    public Transform[] GemTypes;
    public Transform GemLevelsPopupList;
    public GemListType listType;
    public Transform GemListRoot;
}
