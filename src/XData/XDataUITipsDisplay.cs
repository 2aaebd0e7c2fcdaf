using UnityEngine;
using selneRo.Project.UIScript;

/// <summary>
/// Inspector values of UITipsDisplay, copied onto it in UITipsDisplay.Awake when this component is present.
/// </summary>
public class XDataUITipsDisplay : MonoBehaviour
{
    public GameObject button;
    public UITipsTypeDefine type;
}
