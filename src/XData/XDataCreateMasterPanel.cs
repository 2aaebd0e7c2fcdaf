using UnityEngine;

/// <summary>
/// Inspector values of CreateMasterPanel, copied onto it in CreateMasterPanel.Awake when this component is present.
/// </summary>
public class XDataCreateMasterPanel : MonoBehaviour
{
    public Transform itemRoot;
    public UIInput nameInput;
    public GameObject warnObj;
}
