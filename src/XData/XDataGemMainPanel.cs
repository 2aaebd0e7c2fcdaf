using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Inspector values of GemMainPanel, copied onto it in GemMainPanel.Awake when this component is present.
/// </summary>
public class XDataGemMainPanel : MonoBehaviour
{
    public List<Transform> MenuItemsList;
}
