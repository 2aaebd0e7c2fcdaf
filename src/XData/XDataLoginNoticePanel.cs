using UnityEngine;

/// <summary>
/// Inspector values of LoginNoticePanel, copied onto it in LoginNoticePanel.Awake when this component is present.
/// </summary>
public class XDataLoginNoticePanel : MonoBehaviour
{
    public UILabel lbMsg;
    public GameObject objButtonOK;
    public UIScrollView scrollView;
    public UISlider Slider_Rank;
    public UILabel lbHonor;
}
