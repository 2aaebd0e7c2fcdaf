using UnityEngine;

/// <summary>
/// Inspector values of StopServicePanel, copied onto it in StopServicePanel.Awake when this component is present.
/// </summary>
public class XDataStopServicePanel : MonoBehaviour
{
    public UILabel lbMsg;
    public UIScrollView scrollView;
}
