using UnityEngine;

/// <summary>
/// Inspector values of MessagePanel, copied onto it in MessagePanel.Awake when this component is present.
/// </summary>
public class XDataMessagePanel : MonoBehaviour
{
    public GameObject MailItemPrefab;
    public GameObject FriendApplyItemPrefab;
}
