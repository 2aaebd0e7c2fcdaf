using UnityEngine;

/// <summary>
/// Inspector values of PlayerNumDisplay, copied onto it in PlayerNumDisplay.Awake when this component is present.
/// </summary>
public class XDataPlayerNumDisplay : MonoBehaviour
{
    public GameObject obj1v1Root;
    public GameObject obj2v2Root;
    public GameObject obj3v3Root;
}
