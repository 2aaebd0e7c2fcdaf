using UnityEngine;

/// <summary>
/// Inspector values of InscriptionIcon, copied onto it in InscriptionIcon.Awake when this component is present.
/// </summary>
public class XDataInscriptionIcon : MonoBehaviour
{
    public UITexture IconTexture;
    public UITexture FrameTexture;
    public UIWidget IconBackground;
}
