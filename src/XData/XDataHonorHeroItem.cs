using UnityEngine;

/// <summary>
/// Inspector values of HonorHeroItem, copied onto it in HonorHeroItem.Awake when this component is present.
/// </summary>
public class XDataHonorHeroItem : MonoBehaviour
{
    public UITexture HeroIcon;
}
