/*
 * Holds the inspector references for ShowAwardContent, grouped by award kind: item, rune, hero,
 * power, talent, shape frame, weapon, skin and card. Each group has a root GameObject followed by
 * its icon and label widgets. Two settings, SeparateRuneNameAndCount and heroIconShowType, pick
 * the rune label layout and the hero icon style.
 */
using UnityEngine;

/// <summary>
/// Inspector values of ShowAwardContent, copied onto it in ShowAwardContent.Awake when this component is present.
/// </summary>
public class XDataShowAwardContent : MonoBehaviour
{
    /// <summary>
    /// Any field of this type that is left unset holds 0, which is Mugshot, the first value.
    /// </summary>
    public enum HeroIconShowType
    {
        Mugshot,
        HalfMugshot,
    }

    public GameObject objItemRoot;
    public UISprite sprItemIcon;
    public UISprite sprItemLittleIcon;
    public UILabel lbItemCount;
    public GameObject objRuneRoot;
    public UITexture texRuneIcon;
    public UITexture texRuneFrame;
    public UILabel lbRuneName;
    public UILabel lbRuneCount;
    /// <summary>
    /// This is false unless it is ticked in the inspector.
    /// </summary>
    public bool SeparateRuneNameAndCount;
    public GameObject objHeroRoot;
    public GameObject objPowerRoot;
    public UILabel lbPowerNum;
    /// <summary>
    /// The talent group is made up of the next three fields: texHeroHead, lbTalentName and
    /// lbTalentNum.
    /// </summary>
    public GameObject objTalentRoot;
    public UITexture texHeroHead;
    public UILabel lbTalentName;
    public UILabel lbTalentNum;
    public UITexture texHeroIcon;
    public UILabel lbHeroName;
    public HeroIconShowType heroIconShowType;
    public GameObject objShapeFrameRoot;
    public UITexture texHeadFrame;
    public GameObject objFrameEffect;
    public UILabel lbShapeFrameName;
    public GameObject objWeaponRoot;
    public UITexture texWeaponIcon;
    public UILabel lbWeaponName;
    public GameObject objSkinRoot;
    public UITexture texSkinHeadIcon;
    public UILabel lbSkinName;
    public GameObject objCardRoot;
    public UISprite sprCardIcon;
    public UILabel lbCardName;
    public UILabel lbTimeLimit;
}
