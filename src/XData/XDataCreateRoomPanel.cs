using UnityEngine;

/// <summary>
/// Inspector values of CreateRoomPanel, copied onto it in CreateRoomPanel.Awake when this component is present.
/// </summary>
public class XDataCreateRoomPanel : MonoBehaviour
{
    public UIInput nameInput;
    public UIInput passwordInput;
}
