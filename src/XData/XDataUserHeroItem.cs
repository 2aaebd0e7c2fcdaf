using UnityEngine;

/// <summary>
/// Inspector values of UserHeroItem, copied onto it in UserHeroItem.Awake when this component is present.
/// </summary>
public class XDataUserHeroItem : MonoBehaviour
{
    public UITexture HeroIcon;
    public GameObject IsChoose;
    public int CurrentHeroID;
}
