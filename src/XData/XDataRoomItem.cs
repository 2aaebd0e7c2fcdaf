using UnityEngine;

/// <summary>
/// Inspector values of RoomItem, copied onto it in RoomItem.Awake when this component is present.
/// </summary>
public class XDataRoomItem : MonoBehaviour
{
    public UILabel lbRoomID;
    public UILabel lbRoomName;
    public GameObject objRoomMode_1v1;
    public GameObject objRoomMode_2v2;
    public GameObject objRoomMode_3v3;
    public UILabel lbCurrentPlayerNum;
    public GameObject objLockIcon;
}
