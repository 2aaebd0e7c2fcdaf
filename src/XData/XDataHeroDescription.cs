/*
 * Holds Inspector-assigned references and has no logic of its own: a UsePageDes value, root
 * objects, hero and skill textures and labels, two lists, and two label groups named Mode1 and
 * Mode2.
 */
using System.Collections.Generic;
using UnityEngine;
using selneRo.Project.UIScript;

/// <summary>
/// Inspector values of HeroDescription, copied onto it in HeroDescription.Awake when this component is present.
/// </summary>
public class XDataHeroDescription : MonoBehaviour
{
    public UsePageDes usePage;
    public GameObject objHeroInfoRoot;
    public GameObject objSkillInfoRoot;
    public GameObject objHeroDescRoot;
    public UITexture texHeroPicture;
    public UITexture texHeroHead;
    public UITexture texPassiveSkillIcon;
    /// <summary>
    /// Both lists are sized in the Inspector, so nothing here pairs each texture with a button
    /// entry.
    /// </summary>
    public List<UITexture> texSkillIconList;
    public List<GameObject> objSkillIconButtonList;
    public UILabel lbHeroName;
    public UILabel lbHeroDesc;
    public UILabel lbSkillName;
    public UILabel lbSkillDesc;
    public GameObject objMode1_Root;
    public UILabel lbMode1_EffectName;
    public UILabel lbMode1_Value1;
    public UILabel lbMode1_Value2;
    public UILabel lbMode1_Add1;
    public UILabel lbMode1_Add2;
    public UILabel lbMode1_Add1Name;
    public UILabel lbMode1_Add2Name;
    public GameObject objMode2_Root;
    /// <summary>
    /// Mode2 has four value labels where Mode1 has two, but each has two add and two add-name
    /// labels.
    /// </summary>
    public UILabel lbMode2_EffectName;
    public UILabel lbMode2_Value1;
    public UILabel lbMode2_Value2;
    public UILabel lbMode2_Value3;
    public UILabel lbMode2_Value4;
    public UILabel lbMode2_Add1;
    public UILabel lbMode2_Add2;
    public UILabel lbMode2_Add1Name;
    public UILabel lbMode2_Add2Name;
    public GameObject objLevelDescRoot;
}
