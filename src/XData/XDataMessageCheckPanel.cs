using UnityEngine;

/// <summary>
/// Inspector values of MessageCheckPanel, copied onto it in MessageCheckPanel.Awake when this component is present.
/// </summary>
public class XDataMessageCheckPanel : MonoBehaviour
{
    public GameObject ButtonCancel;
    public UILabel CancelLabel;
}
