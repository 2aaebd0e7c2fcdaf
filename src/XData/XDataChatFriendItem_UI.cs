using UnityEngine;

/// <summary>
/// Inspector values of ChatFriendItem_UI, copied onto it in ChatFriendItem_UI.Awake when this component is present.
/// </summary>
public class XDataChatFriendItem_UI : MonoBehaviour
{
    public UILabel lbFriendName;
    public UITexture texFriendHead;
    public UITexture texHeadFrame;
    public GameObject objOffLineState;
    public GameObject objSpareState;
    public GameObject objInGameState;
    public GameObject objSelectHighlight;
}
