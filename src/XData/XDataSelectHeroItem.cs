using UnityEngine;

/// <summary>
/// Inspector values of SelectHeroItem, copied onto it in SelectHeroItem.InitComponent when this component is present.
/// </summary>
public class XDataSelectHeroItem : MonoBehaviour
{
    public UITexture heroIcon;
}
