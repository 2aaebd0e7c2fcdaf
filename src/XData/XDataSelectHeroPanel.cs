using UnityEngine;

/// <summary>
/// Inspector values of SelectHeroPanel, copied onto it in SelectHeroPanel.Awake when this component is present.
/// </summary>
public class XDataSelectHeroPanel : MonoBehaviour
{
    public GameObject objHideRoot;
    public GameObject objReturnBtn;
    public Transform GemPag;
    public float playSoundTime;
}
