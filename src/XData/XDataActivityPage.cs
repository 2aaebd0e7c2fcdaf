using UnityEngine;

/// <summary>
/// Inspector values of ActivityPage, copied onto it in ActivityPage.Awake when this component is present.
/// </summary>
public class XDataActivityPage : MonoBehaviour
{
    public Transform itemRoot;
    public UITable table;
}
