using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Inspector values of MenuPanel, copied onto it in MenuPanel.Awake when this component is present.
/// </summary>
public class XDataMenuPanel : MonoBehaviour
{
    public List<GameObject> objLeftButtons;
}
