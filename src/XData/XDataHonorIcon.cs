using UnityEngine;

/// <summary>
/// Inspector values of HonorIcon, copied onto it in HonorIcon.Awake when this component is present.
/// </summary>
public class XDataHonorIcon : MonoBehaviour
{
    public UITexture HonorMedalTexture;
    public Transform HonorStarRoot;
}
