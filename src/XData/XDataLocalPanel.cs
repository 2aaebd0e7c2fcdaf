using UnityEngine;

/// <summary>
/// Inspector values of LocalPanel, copied onto it in LocalPanel.Awake when this component is present.
/// </summary>
public class XDataLocalPanel : MonoBehaviour
{
    public string AnimSearchName;
    public string MoveUpName1;
    public string MoveUpName2;
    public Animation[] RowAnimations;
    public string[] AddAnimationNames;
    public Animation SearchLabelAnimation;
    public GameObject[] RoomList;
    public GameObject CreateRoom;
    public GameObject ReturnBtn;
    public UIScrollView RoomScrollView;
}
