using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Inspector values of PopupMenuPanel, copied onto it in PopupMenuPanel.Awake when this component is present.
/// </summary>
public class XDataPopupMenuPanel : MonoBehaviour
{
    public Transform Root;
    public UIWidget frame;
    public UIWidget bg;
    public UILabel selectedValue;
    public GameObject prefab;
    public GameObject SwitchButton;
    public TweenAlpha popupItemsAlpha;
    public List<string> contents;
    public int LengthLimit;
}
