using UnityEngine;

/// <summary>
/// Inspector values of HeroGemManagePanel, copied onto it in HeroGemManagePanel._InitComponent when this component is present.
/// </summary>
public class XDataHeroGemManagePanel : MonoBehaviour
{
    public Transform xGemEquipInfo;
    public Transform xGemPageList;
    public Transform xPageAttr;
}
