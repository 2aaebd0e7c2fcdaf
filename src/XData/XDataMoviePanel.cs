using UnityEngine;

/// <summary>
/// Inspector values of MoviePanel, copied onto it in MoviePanel.Awake when this component is present.
/// </summary>
public class XDataMoviePanel : MonoBehaviour
{
    public MMT.MobileMovieTexture MovieT;
    public AudioSource Sound;
}
