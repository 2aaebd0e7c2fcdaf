using UnityEngine;

/// <summary>
/// Inspector values of HeroStarPanel, copied onto it in HeroStarPanel.Start when this component is present.
/// </summary>
public class XDataHeroStarPanel : MonoBehaviour
{
    public Transform[] Roots;
    public GameObject HeroStarItemPrefab;
    public float[] ItemLights;
}
