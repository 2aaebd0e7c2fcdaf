using UnityEngine;

/// <summary>
/// Inspector values of Sel_HeroListView, copied onto it in Sel_HeroListView.Awake when this component is present.
/// </summary>
public class XDataSel_HeroListView : MonoBehaviour
{
    public GameObject objHideRoot;
    public Transform heroItemRoot;
}
