using UnityEngine;

/// <summary>
/// Inspector values of InviteMessagePanel, copied onto it in InviteMessagePanel.Awake when this component is present.
/// </summary>
public class XDataInviteMessagePanel : MonoBehaviour
{
    public GameObject Message;
}
