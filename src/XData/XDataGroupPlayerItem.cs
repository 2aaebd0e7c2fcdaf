using UnityEngine;

/// <summary>
/// Inspector values of GroupPlayerItem, copied onto it in GroupPlayerItem.Awake when this component is present.
/// </summary>
public class XDataGroupPlayerItem : MonoBehaviour
{
    public UILabel Name;
    public UITexture Icon;
    public UITexture HeadFrame;
    public GameObject objFrameEffect;
    public GameObject objWaitting;
    public GameObject objReady;
    public GameObject BtnClose;
}
