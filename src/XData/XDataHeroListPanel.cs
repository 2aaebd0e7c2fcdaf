using UnityEngine;

/// <summary>
/// Inspector values of HeroListPanel, copied onto it in HeroListPanel.Awake when this component is present.
/// </summary>
public class XDataHeroListPanel : MonoBehaviour
{
    public Transform root;
    public GameObject heroPrefab;
}
