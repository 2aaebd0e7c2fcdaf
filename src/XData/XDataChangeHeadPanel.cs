using UnityEngine;

/// <summary>
/// Inspector values of ChangeHeadPanel, copied onto it in ChangeHeadPanel.Awake when this component is present.
/// </summary>
public class XDataChangeHeadPanel : MonoBehaviour
{
    public Transform headFrameItemRoot;
    public UIGrid pageContentTable;
}
