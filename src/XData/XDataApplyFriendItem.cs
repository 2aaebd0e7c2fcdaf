using UnityEngine;

/// <summary>
/// Inspector values of ApplyFriendItem, copied onto it in ApplyFriendItem.Awake when this component is present.
/// </summary>
public class XDataApplyFriendItem : MonoBehaviour
{
    public UITexture _texIcon;
    public UILabel Label_Name;
    public UILabel Label_Honor;
    public GameObject AcceptButton;
    public GameObject RefuseButton;
    public UITexture _texHeadFrame;
}
