using UnityEngine;

/// <summary>
/// Inspector values of RoomSeat_UI, copied onto it in RoomSeat_UI.Awake when this component is present.
/// </summary>
public class XDataRoomSeat_UI : MonoBehaviour
{
    public int teamId;
    public int seatPosition;
    public GameObject objHasPlayerNode;
    public GameObject objNoPlayerNode;
    public UILabel lbPlayerName;
    public UITexture texPlayerHead;
    public UITexture texPlayerHeadFrame;
    public GameObject objFrameEffect;
    public GameObject objReadyState;
    public GameObject objUnreadyState;
    public GameObject objCloseButton;
}
