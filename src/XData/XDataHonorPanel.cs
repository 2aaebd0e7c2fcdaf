using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Inspector values of HonorPanel, copied onto it in HonorPanel.Awake when this component is present.
/// </summary>
public class XDataHonorPanel : MonoBehaviour
{
    public UILabel Label_WinTimes;
    public UILabel Label_TotalTimes;
    public UISlider Slider_HonorExp;
    public List<Transform> MenuItemsList;
}
