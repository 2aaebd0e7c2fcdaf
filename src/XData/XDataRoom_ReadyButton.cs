using UnityEngine;

/// <summary>
/// Inspector values of Room_ReadyButton, copied onto it in Room_ReadyButton.Awake when this component is present.
/// </summary>
public class XDataRoom_ReadyButton : MonoBehaviour
{
    public GameObject objReadyButton;
    public GameObject objDisableButton;
}
