using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Inspector values of CharInfoMainPanel, copied onto it in CharInfoMainPanel.Awake when this component is present.
/// </summary>
public class XDataCharInfoMainPanel : MonoBehaviour
{
    public List<Transform> MenuItemsList;
}
