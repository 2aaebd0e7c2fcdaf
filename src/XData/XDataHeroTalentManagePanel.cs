using UnityEngine;

/// <summary>
/// Inspector values of HeroTalentManagePanel, copied onto it in HeroTalentManagePanel._InitComponent when this component is present.
/// </summary>
public class XDataHeroTalentManagePanel : MonoBehaviour
{
    public Transform xTalentInfo;
}
