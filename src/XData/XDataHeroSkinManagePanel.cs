using UnityEngine;

/// <summary>
/// Inspector values of HeroSkinManagePanel, copied onto it in HeroSkinManagePanel.Awake when this component is present.
/// </summary>
public class XDataHeroSkinManagePanel : MonoBehaviour
{
    public Transform skinItemRoot;
}
