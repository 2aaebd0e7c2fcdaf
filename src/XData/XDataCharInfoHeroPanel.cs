using UnityEngine;

/// <summary>
/// Inspector values of CharInfoHeroPanel, copied onto it in CharInfoHeroPanel.Start when this component is present.
/// </summary>
public class XDataCharInfoHeroPanel : MonoBehaviour
{
    public Transform heroListPanel;
}
