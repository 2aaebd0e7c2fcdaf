using UnityEngine;

/// <summary>
/// Inspector values of Room_FriendList, copied onto it in Room_FriendList.Awake when this component is present.
/// </summary>
public class XDataRoom_FriendList : MonoBehaviour
{
    public Transform itemRoot;
}
