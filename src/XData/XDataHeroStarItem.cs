using UnityEngine;

/// <summary>
/// Inspector values of HeroStarItem, copied onto it in HeroStarItem.Awake when this component is present.
/// </summary>
public class XDataHeroStarItem : MonoBehaviour
{
    public UITexture HeroIcon;
    public GameObject objWeekFreeState;
    public UITexture texRareLevel;
    public GameObject[] HeroStars;
    public int EffectAudionID;
}
