using UnityEngine;

/// <summary>
/// Inspector values of MyFriendItem, copied onto it in MyFriendItem.Awake when this component is present.
/// </summary>
public class XDataMyFriendItem : MonoBehaviour
{
    public UITexture _texIcon;
    public UILabel Label_Name;
    public UITexture texHeadFrame;
}
