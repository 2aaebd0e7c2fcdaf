using UnityEngine;

/// <summary>
/// Inspector values of UILabelContent, copied onto it in UILabelContent.Awake when this component is present.
/// </summary>
public class XDataUILabelContent : MonoBehaviour
{
    public UILabel[] UILabels;
    public int[] ContentIDs;
}
