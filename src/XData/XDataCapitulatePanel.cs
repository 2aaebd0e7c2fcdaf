using UnityEngine;

/// <summary>
/// Inspector values of CapitulatePanel, copied onto it in CapitulatePanel.Awake when this component is present.
/// </summary>
public class XDataCapitulatePanel : MonoBehaviour
{
    public GameObject twoVote;
    public GameObject threeVote;
}
