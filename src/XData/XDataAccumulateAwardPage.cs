using UnityEngine;

/// <summary>
/// Inspector values of AccumulateAwardPage, copied onto it in AccumulateAwardPage.Awake when this component is present.
/// </summary>
public class XDataAccumulateAwardPage : MonoBehaviour
{
    public UILabel lbTitle;
    public GameObject objGetButton;
    public GameObject objHasGot;
    public GameObject[] objRoots;
    public Transform itemRoot;
}
