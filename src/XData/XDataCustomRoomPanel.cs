using UnityEngine;

/// <summary>
/// Inspector values of CustomRoomPanel, copied onto it in CustomRoomPanel.Awake when this component is present.
/// </summary>
public class XDataCustomRoomPanel : MonoBehaviour
{
    public GameObject objMode_1v1;
    public GameObject objMode_2v2;
    public GameObject objMode_3v3;
    public UILabel lbRoomID;
    public GameObject objStartGameBtn;
    public GameObject objReadyBtn;
    public GameObject objCloseBtn;
}
