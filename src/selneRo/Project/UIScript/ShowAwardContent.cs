/*
 * Fills one reward slot from an AwardContentParam. It looks up the prop by ItemID, activates only
 * the root object whose class type matches, and then fills that root's icons and labels. Awake
 * copies all widget references from an XDataShowAwardContent component when one is present, so
 * Show works on those references. Currency props use the two static icon-name helpers, while
 * heroes, talents and skins get their textures through HeroPictureManager callbacks. A time-limit
 * label, when assigned, is updated for every prop that is found.
 */
using UnityEngine;
using System.Collections.Generic;
using xGameUtility;
using xGameData.Charactor.ConcreteCharactor.DynamicCharactor;
using selneRo.DataManager;
using selneRo.Project.Assets.Scripts.Prop.GameProp.ConcreteProp;
using selneRo.Project.Assets.Scripts.Prop.GameProp;
using selneRo.Project.UIScript;
using selneRo.DataManager.UIString;
using selneRo.Project.Assets.Scripts.DataManager.CharactorData;
using selneRo.Project.Assets.Scripts.UIDataManager;
using selneRo.Project.Assets.Scripts.LevelScript.LevelConfig;
using selneRo.DataManager.HeroSkins;

namespace selneRo.Project.UIScript
{
public class ShowAwardContent : MonoBehaviour {

	//物品
	public GameObject objItemRoot;
	public UISprite sprItemIcon;
	public UISprite sprItemLittleIcon;
	public UILabel lbItemCount;

	//符文
	public GameObject objRuneRoot;
	public UITexture texRuneIcon;
	public UITexture texRuneFrame;
	public UILabel  lbRuneName;
	public UILabel lbRuneCount;
	/// <summary>
	/// When true, the rune name and count go to separate labels; when false, both are joined into
	/// lbRuneCount.
	/// </summary>
	public bool		SeparateRuneNameAndCount = false;

	//英雄
	public GameObject objHeroRoot;
	public UITexture texHeroIcon;
    public UILabel lbHeroName;
    /// <summary>
    /// Mugshot uses GetHeroHeadTexture2 and HalfMugshot uses GetHeroDefaultHalfSkin; any other
    /// value leaves the hero texture unset.
    /// </summary>
    public XDataShowAwardContent.HeroIconShowType heroIconShowType = XDataShowAwardContent.HeroIconShowType.HalfMugshot;

    //领取天赋奖励
    public GameObject objPowerRoot;
    public UILabel lbPowerNum;

    //天赋
    public GameObject objTalentRoot;
    public UITexture texHeroHead;
    public UILabel lbTalentName;
    public UILabel lbTalentNum;

    //头像框
    public GameObject objShapeFrameRoot;
    public UITexture texHeadFrame;
    public GameObject objFrameEffect;
    public UILabel lbShapeFrameName;

    //武器
    public GameObject objWeaponRoot;
    public UITexture texWeaponIcon;
    public UILabel lbWeaponName;

    //皮肤
    public GameObject objSkinRoot;
    public UITexture texSkinHeadIcon;
    public UILabel lbSkinName;

    //战棋地图奖励卡片
    public GameObject objCardRoot;
    public UISprite sprCardIcon;
    public UILabel lbCardName;

    /// <summary>
    /// Updated for every found prop, independently of which root is active.
    /// </summary>
    public UILabel lbTimeLimit;

	void Awake()
	{
		// Every reference is overwritten from the data component when it exists; without it the
		// inspector values stay.
		XDataShowAwardContent objData = this.GetComponent<XDataShowAwardContent>();
		if (objData != null) 
		{
			this.enabled = objData.enabled;

			objItemRoot = objData.objItemRoot;
			sprItemIcon = objData.sprItemIcon;
			sprItemLittleIcon = objData.sprItemLittleIcon;
			lbItemCount = objData.lbItemCount;

			objRuneRoot = objData.objRuneRoot;
			texRuneIcon = objData.texRuneIcon;
			texRuneFrame = objData.texRuneFrame;
			lbRuneName = objData.lbRuneName;
			lbRuneCount = objData.lbRuneCount;
			SeparateRuneNameAndCount = objData.SeparateRuneNameAndCount;

			objHeroRoot = objData.objHeroRoot;
            objPowerRoot = objData.objPowerRoot;
            lbPowerNum = objData.lbPowerNum;

            objTalentRoot = objData.objTalentRoot;
            texHeroHead = objData.texHeroHead;
            lbTalentName = objData.lbTalentName;
            lbTalentNum = objData.lbTalentNum;

			texHeroIcon = objData.texHeroIcon;
            lbHeroName = objData.lbHeroName;
            heroIconShowType = objData.heroIconShowType;

            objShapeFrameRoot = objData.objShapeFrameRoot;
            texHeadFrame = objData.texHeadFrame;
            objFrameEffect = objData.objFrameEffect;
            lbShapeFrameName = objData.lbShapeFrameName;

            objWeaponRoot = objData.objWeaponRoot;
            texWeaponIcon = objData.texWeaponIcon;
            lbWeaponName = objData.lbWeaponName;

            objSkinRoot = objData.objSkinRoot;            
            texSkinHeadIcon = objData.texSkinHeadIcon;
            lbSkinName = objData.lbSkinName;

            objCardRoot = objData.objCardRoot;
            sprCardIcon = objData.sprCardIcon;
            lbCardName = objData.lbCardName;

            lbTimeLimit = objData.lbTimeLimit;            
		}
	}

	public  void Show (AwardContentParam param,bool showLittleIcon,bool signed) {

		// An unknown ItemID returns before any root is toggled, so the slot keeps whatever it
		// showed before.
		BattleProp objProp = TSingleton<BattlePropManager>.GetInstance().GetData (param.ItemID);

		if (objProp == null) {
			return;
		}

		// The four currency-like classes share the item root, and the same four-way test picks the
		// item branch below.
		bool isItemClass = objProp.ClassType == PropClassType.GoodProp || objProp.ClassType == PropClassType.Token
            || objProp.ClassType == PropClassType.GodCoinProp || objProp.ClassType == PropClassType.GodPowerProp;

		//物品显示
		if (objItemRoot) {
			// Each root is active only when its class matches, so at most one root is visible, and
			// a class matching none hides them all.
			objItemRoot.SetActive (isItemClass);
		}
		//符文显示
		if (objRuneRoot) {
			objRuneRoot.SetActive (objProp.ClassType == PropClassType.Instription);
		}
        //英雄显示
        if (objHeroRoot) {
			objHeroRoot.SetActive (objProp.ClassType == PropClassType.GetHero);
		}
        //领取炽昼天赋显示
        if(objPowerRoot)
        {
            objPowerRoot.SetActive(objProp.ClassType == PropClassType.ClaimTalentbrigntness);
        }
        //英雄天赋
        if (objTalentRoot)
        {
            objTalentRoot.SetActive(objProp.ClassType == PropClassType.HeroTalent);
        }
        //头像框
        if (objShapeFrameRoot)
        {
            objShapeFrameRoot.SetActive(objProp.ClassType == PropClassType.ProfileFrameProp);
        }
        //武器
        if (objWeaponRoot)
        {
            objWeaponRoot.SetActive(objProp.ClassType == PropClassType.WeaponsProp);
        }
        //皮肤
        if (objSkinRoot)
        {
            objSkinRoot.SetActive(objProp.ClassType == PropClassType.SkinProp);
        }
        //显示卡片
        if(objCardRoot)
        {
            objCardRoot.SetActive(objProp.ClassType == PropClassType.CharacterCards ||
                objProp.ClassType == PropClassType.ActivityCards);
        }

        //物品
		if (objProp.ClassType == PropClassType.GoodProp || objProp.ClassType == PropClassType.Token
            || objProp.ClassType == PropClassType.GodCoinProp || objProp.ClassType == PropClassType.GodPowerProp) 
		{
			if (sprItemIcon) 
			{
				// The large icon name depends on the currency, e.g. GoodProp gives "Icon_coin_2";
				// the little icon below is set only when showLittleIcon is true.
				sprItemIcon.spriteName = GetPriceTypeIcon (objProp.ClassType);
			}

			if (showLittleIcon) 
			{
				if (sprItemLittleIcon) 
				{
					sprItemLittleIcon.spriteName = GetPriceTypeLittleIcon (objProp.ClassType);
				}
			}

			if (lbItemCount) 
			{
				// With signed true, a count of 50 shows as "+50"; otherwise it shows "50".
				lbItemCount.text = string.Format (signed ? "+{0}" : "{0}", param.ItemCount);
			}
		}

		//符文
		else if (objProp.ClassType == PropClassType.Instription) 
		{
			if (texRuneIcon) 
			{
				// Both rune textures are keyed by the prop's Icon, and the frame also depends on
				// SpellLevel.
				texRuneIcon.mainTexture = InscriptionImageManager.Instance.GetInscriptionTexture(objProp.Icon);
			}

            if(texRuneFrame != null)
            {
                texRuneFrame.mainTexture = InscriptionImageManager.Instance.GetInscriptionFrameTexture(objProp.Icon, objProp.SpellLevel);
            }

			if (SeparateRuneNameAndCount) {
				if (lbRuneName) {
					lbRuneName.text = objProp.Name;
				}

				if (lbRuneCount) {
					lbRuneCount.text = string.Format ("x{0}", param.ItemCount);
				}
			} else if (lbRuneCount) {
				// Name and count are joined with no space, so a rune named A with count 3 shows
				// "Ax3".
				lbRuneCount.text = string.Format ("{0}x{1}", objProp.Name, param.ItemCount);
			}
		}

		//英雄
		else if (objProp.ClassType == PropClassType.GetHero) 
		{
			// For hero rewards, the item ID itself serves as the hero ID for both the picture and
			// the name lookup.
			int heroID = param.ItemID;
			if (texHeroIcon)
			{
                if(heroIconShowType == XDataShowAwardContent.HeroIconShowType.Mugshot)
                {
                    // The callback rechecks texHeroIcon because Unity's null test is false for a
                    // destroyed object, so a texture arriving after the widget is gone is dropped.
                    HeroPictureManager.Instance.GetHeroHeadTexture2(heroID, (tex) => {
                        if (texHeroIcon)
                        {
                            texHeroIcon.mainTexture = tex;
                        }
                    });
                }
                else if(heroIconShowType == XDataShowAwardContent.HeroIconShowType.HalfMugshot)
                {
                    HeroPictureManager.Instance.GetHeroDefaultHalfSkin(heroID, (tex) =>
                    {
                        if (texHeroIcon)
                        {
                            texHeroIcon.mainTexture = tex;
                        }
                    });
                }
			}

            DynamicCharactorData charactorData = TSingleton<DynamicCharactorDataMgr>.GetInstance().GetData(heroID);
            // The name is set only when character data exists; otherwise the label keeps its
            // previous text.
            if (charactorData != null && lbHeroName)
            {
                lbHeroName.text = charactorData.Name;
            }
		}
        //领取炽昼天赋
        else if (objProp.ClassType == PropClassType.ClaimTalentbrigntness)
        {
            if (lbPowerNum)
            {
                // Shown with a plus sign whatever the signed argument is.
                lbPowerNum.text = string.Format("+{0}", param.ItemCount); 
            }
        }
        //天赋
        else if (objProp.ClassType == PropClassType.HeroTalent)
        {
            // The talent head comes from the prop's UserHero rather than from ItemID.
            HeroPictureManager.Instance.GetHeroHeadTexture2(objProp.UserHero, (tex) => {
                if (texHeroHead)
                {
                    texHeroHead.mainTexture = tex;
                }
            });

            if (lbTalentName)
            {
                lbTalentName.text = objProp.Name;
            }

            if (lbTalentNum)
            {
                lbTalentNum.text = string.Format("+{0}", param.ItemCount);
            }
        }
        //头像框
        else if (objProp.ClassType == PropClassType.ProfileFrameProp)
{
    if(lbShapeFrameName)
    {
        lbShapeFrameName.text = objProp.Name;
    }

    // Frame texture and effect are handed to ShapeFrameDisplay, keyed by the prop's ID.
    ShapeFrameDisplay.ShowFrameInfo(new ShapeFrameDisplay.Param()
    {
        texHeadFrame = this.texHeadFrame,
        objEffectRoot = this.objFrameEffect
    }, objProp.ID);
}
        //武器
        else if (objProp.ClassType == PropClassType.WeaponsProp)
        {
            int weaponID = param.ItemID;

            // The weapon label is the first hero able to use the weapon followed by UI string
            // 3009; with no such hero, the label is left unchanged.
            List<DynamicCharactorData> weaponAttrCharData = selneRo.DataManager.WeaponData.WeaponHelper.GetWeaponCanUseHeroDataList(weaponID);
            if (weaponAttrCharData != null && weaponAttrCharData.Count > 0 && weaponAttrCharData[0] != null)
            {
                if (lbWeaponName)
                {
                    lbWeaponName.text = weaponAttrCharData[0].Name + TSingleton<UIStringDataManager>.GetInstance().GetString(3009);
                }
            }

            // The weapon texture is returned directly by weapon ID, unlike the hero pictures,
            // which arrive through callbacks.
            Texture2D weaponTexture2D = TextureResMgr.Instance.GetWeaponTex(weaponID);

            if (texWeaponIcon)
            {
                texWeaponIcon.mainTexture = weaponTexture2D;
            }
        }
        //皮肤
        else if (objProp.ClassType == PropClassType.SkinProp)
        {
            int skinID = param.ItemID;
            // Skin name and head are set only when skin data exists for this ID, and the head
            // callback rechecks its widget before assigning.
            HeroSkinsData skinData = TSingleton<HeroSkinsDataManager>.GetInstance().GetDataByID(skinID);
            if (skinData != null)
            {
                if (lbSkinName)
                {
                    lbSkinName.text = skinData.Name;
                }

                //设置皮肤头像
                HeroPictureManager.Instance.GetHeroSkinHead(skinID, (tex) =>
                {
                    if (texSkinHeadIcon)
                    {
                        texSkinHeadIcon.mainTexture = tex;
                    }
                });
            }

        }
        //卡片
        else if(objProp.ClassType == PropClassType.CharacterCards || objProp.ClassType == PropClassType.ActivityCards)
        {
            if(lbCardName)
            {
                lbCardName.text = objProp.Name;
            }

            if(sprCardIcon)
            {
                // The card icon is a sprite name taken directly from the prop's Icon field.
                sprCardIcon.spriteName = objProp.Icon;
            }
        }

        if(lbTimeLimit)
        {
            // The label's GameObject is toggled for each found prop, but its text is written only
            // for time-limited rewards.
            lbTimeLimit.cachedGameObject.SetActive(param.HasTimeLimit);
            if(param.HasTimeLimit)
            {
                lbTimeLimit.text = param.TimeLimit;
            }
        }
	}

	/// <summary>
	/// 获取货币大图标
	/// </summary>
	/// <returns>The price type icon.</returns>
	/// <param name="priceType">Price type.</param>
	public static string GetPriceTypeIcon(PropClassType priceType)
	{
        // Large icon names end in "_2"; GetPriceTypeLittleIcon returns the same names without that
        // suffix.
        if (priceType == PropClassType.GoodProp)
        {
            return "Icon_coin_2";
        }
        else if (priceType == PropClassType.Token)
		{
			return "Icon_crystal_2";
		}
        else if(priceType == PropClassType.GodCoinProp)
        {
            return "Icon_GodCoin_2";
        }
        else if (priceType == PropClassType.GodPowerProp)
        {
            return "Icon_GodPower_2";
        }


		// Any class other than the four currencies logs UI string 349 as an error and yields an
		// empty sprite name; Show calls this only for those four classes.
		Debug.LogError (UIHelper.getString (349));
		return string.Empty;
	}

	/// <summary>
	/// 获取货币小图标
	/// </summary>
	/// <returns>The price type little icon.</returns>
	/// <param name="priceType">Price type.</param>
	public static string GetPriceTypeLittleIcon(PropClassType priceType)
	{
        // Mirrors GetPriceTypeIcon for the small icon, e.g. Token gives "Icon_crystal".
        if (priceType == PropClassType.GoodProp)
        {
            return "Icon_coin";
        }
        else if (priceType == PropClassType.Token)
        {
            return "Icon_crystal";
        }
        else if(priceType == PropClassType.GodCoinProp)
        {
            return "Icon_GodCoin";
        }
        else if (priceType == PropClassType.GodPowerProp)
        {
            return "Icon_GodPower";
        }

        // Unknown classes get the same error log and empty name as the large-icon lookup.
        Debug.LogError (UIHelper.getString (349));


		return string.Empty;
	}
}
}
