using UnityEngine;

/// <summary>
/// Inspector values of CharHeroItem, copied onto it in CharHeroItem.Awake when this component is present.
/// </summary>
public class XDataCharHeroItem : MonoBehaviour
{
    public UITexture HeroIcon;
    public GameObject HightLight;
}
