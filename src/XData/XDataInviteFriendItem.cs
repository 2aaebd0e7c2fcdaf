using UnityEngine;

/// <summary>
/// Inspector values of InviteFriendItem, copied onto it in InviteFriendItem.Awake when this component is present.
/// </summary>
public class XDataInviteFriendItem : MonoBehaviour
{
    public UILabel lbFriendName;
    public UITexture texFriendHead;
    public GameObject objNormalState;
    public GameObject objWaitState;
    public GameObject objEnterRoomState;
}
