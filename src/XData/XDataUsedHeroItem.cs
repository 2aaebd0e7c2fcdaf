using UnityEngine;

/// <summary>
/// Inspector values of UsedHeroItem, copied onto it in UsedHeroItem.Awake when this component is present.
/// </summary>
public class XDataUsedHeroItem : MonoBehaviour
{
    public UITexture HeroHead;
    public UILabel HeroName;
    public UILabel UsedTimes;
    public UILabel WinRate;
    public GameObject Bg1;
}
