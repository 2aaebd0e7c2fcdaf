using UnityEngine;

/// <summary>
/// Inspector values of MiniMap_Hero, copied onto it in MiniMap_Hero.Awake when this component is present.
/// </summary>
public class XDataMiniMap_Hero : MonoBehaviour
{
    public UISprite Icon;
    public UIWidget Rim;
}
