using UnityEngine;

/// <summary>
/// Inspector values of VersionDisplay, copied onto it in VersionDisplay.Awake when this component is present.
/// </summary>
public class XDataVersionDisplay : MonoBehaviour
{
    public UILabel lbVersion;
}
