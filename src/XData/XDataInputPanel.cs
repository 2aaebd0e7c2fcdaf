using UnityEngine;

/// <summary>
/// Inspector values of InputPanel, copied onto it in InputPanel.Awake when this component is present.
/// </summary>
public class XDataInputPanel : MonoBehaviour
{
    public UILabel Title;
    public UILabel SubTitle;
    public UIInput Input;
}
