using UnityEngine;

/// <summary>
/// Inspector values of LocalPlayerItem_UI, copied onto it in LocalPlayerItem_UI.Awake when this component is present.
/// </summary>
public class XDataLocalPlayerItem_UI : MonoBehaviour
{
    public UILabel Name;
    public UITexture Icon;
    public GameObject ReadyState;
    public GameObject WaitState;
}
