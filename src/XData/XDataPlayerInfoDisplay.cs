using UnityEngine;

/// <summary>
/// Inspector values of PlayerInfoDisplay, copied onto it in PlayerInfoDisplay.Awake when this component is present.
/// </summary>
public class XDataPlayerInfoDisplay : MonoBehaviour
{
    public UILabel lbPlayerName;
    public UITexture texPlayerIcon;
    public UITexture texHeadFrame;
    public GameObject objFrameEffect;
}
