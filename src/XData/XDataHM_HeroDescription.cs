using UnityEngine;

/// <summary>
/// Inspector values of HM_HeroDescription, copied onto it in HM_HeroDescription.Awake when this component is present.
/// </summary>
public class XDataHM_HeroDescription : MonoBehaviour
{
    public GameObject objFirstIcon;
}
