/*
 * Fills one store tile for an inscription item. Awake copies widget references from an
 * XDataStoreInscriptionItem_UI component when one is present, finds the remaining child widgets by
 * path, hooks the buy button, and then calls the base Awake, which registers the purchase-result
 * callback. When a StoreItem is passed to UpdateItemInfo, the base class stores it and sets the
 * sale tags. This class then looks up the BattleProp by ItemID to set the icon, frame, background,
 * name, description and attribute-type label, and finally asks the price display to render. How
 * the description is laid out depends on whether its text contains a period.
 */
using UnityEngine;
using System;
using selneRo;
using selneRo.Project.Assets.Scripts.DataManager.Stroe;
using selneRo.Project.Assets.Scripts.GameLogic.Store;
using selneRo.Project.Assets.Scripts.Prop;
using selneRo.Project.Assets.Scripts.Prop.GameProp;
using selneRo.Project.Assets.Scripts.Prop.GameProp.AttributeShow;
using selneRo.Project.Assets.Scripts.Prop.GameProp.AttributeModifier;
using selneRo.Project.Assets.Scripts.Prop.GameProp.ConcreteProp;
using selneRo.Project.Assets.Scripts.GameLogic;
using xGameEngine.DataComponet;


public class StoreInscriptionItem_UI : selneRo.Project.UIScript.StoreItem_UI
{

	public UITexture InscriptionTexture;
	public UITexture IconFrame;
	public UILabel InscriptionName;
	public UILabel InscriptionDesc;
	/// <summary>
	/// Found by path in _InitComponent and switched on or off by Description_2 according to whether
	/// the shown text contained a percent sign.
	/// </summary>
	GameObject Percent;
	public UITexture itemBg;
	selneRo.Project.UIScript.StoreItemPriceDisplay priceDisplay;
	/// <summary>
	/// Guards _Init so the child lookups and the click hook run once per instance.
	/// </summary>
	private bool _bInit = false;
	private UILabel lbType;
	private UILabel InscriptionDesc_2;
	private UILabel InscriptionDesc_3;

	protected override void Awake()
	{
		// When the data component exists, its references replace whatever was serialized on this
		// script's public fields.
		XDataStoreInscriptionItem_UI xUI = GetComponent<XDataStoreInscriptionItem_UI>();
		if (xUI != null)
		{
			base.enabled = xUI.enabled;
			InscriptionTexture = xUI.InscriptionTexture;
			IconFrame = xUI.IconFrame;
			InscriptionName = xUI.InscriptionName;
			InscriptionDesc = xUI.InscriptionDesc;
			itemBg = xUI.ItemBg;
			priceDisplay = xUI.priceDisplay.gameObject.GetComponent<selneRo.Project.UIScript.StoreItemPriceDisplay>();
			objDiscountTag = xUI.objDiscountTag; ;
			objNewTag = xUI.objNewTag;
			objTimeTag = xUI.objTimeTag;
			moveInAnim = xUI.moveInAnim;
		}
		// Component lookups and the buy-button hook run before base.Awake registers the
		// purchase-result callback.
		if (!_bInit) { _Init(); }
		base.Awake();
	}

	public override string GetItemType()
	{
		return "StoreInscriptionItem";
	}

	private void _OnClickBuy(GameObject go)
	{
		if (CurStoreItem != null)
		{
			selneRo.Project.UIScript.StorePanel.CallBuyItemPanel(CurStoreItem.Beloning,CurStoreItem.ItemID, CurStoreItem.ID);
		}
	}

	public override void UpdateItemInfo(object data)
	{
		base.UpdateItemInfo(data);
		// CurStoreItem stays null until a StoreItem has been passed in, because the base method
		// returns before storing anything else.
		if (CurStoreItem == null) { return; }

		int itemId = CurStoreItem.ItemID;
		BattleProp tmpProp = xGameUtility.TSingleton<BattlePropManager>.GetInstance().GetData(itemId);
		// When no BattleProp exists, level 0 and a subclass cast from 0 are produced, but both are
		// only used inside the block that requires the prop.
		int Level = tmpProp != null ? tmpProp.SpellLevel : 0;
		PropSubClass_Inscription pp = tmpProp != null ? (PropSubClass_Inscription)tmpProp.SubClass : 0;
		if (tmpProp != null)
		{
			if (InscriptionTexture != null)
			{
				InscriptionTexture.mainTexture = InscriptionImageManager.Instance.GetInscriptionTexture(tmpProp.Icon);
			}
			if (IconFrame != null)
			{
				IconFrame.mainTexture = InscriptionImageManager.Instance.GetInscriptionFrameTexture(tmpProp.Icon, Level);
			}
			if (itemBg != null)
			{
				itemBg.mainTexture = InscriptionImageManager.Instance.GetInscriptionBgTexture(pp);
			}
			if (InscriptionName != null)
			{
				InscriptionName.text = string.Format("{0}", tmpProp.Name);
			}
			if (InscriptionDesc != null)
			{
				string des = tmpProp.Description;
				// A period picks the two-label layout; otherwise the whole text goes to the third
				// label and the first two are hidden.
				bool state = des.Contains(".");
				if (state)
				{
					if (InscriptionDesc != null)
					{
						NGUITools.SetActive(InscriptionDesc.gameObject, true);
					}
					if (InscriptionDesc_2 != null)
					{
						NGUITools.SetActive(InscriptionDesc_2.gameObject, true);
					}
					if (InscriptionDesc_3 != null)
					{
						NGUITools.SetActive(InscriptionDesc_3.gameObject, false);
					}
					// Example: "Raises attack.Up to 5%" splits into "Raises attack" and "Up to
					// 5%"; the first label shows "Raises attack." and the second shows "Up to 5"
					// with Percent visible. Any text after a second period is not shown.
					string[] str = des.Split('.');
					str[0] = str[0] + ".";
					InscriptionDesc.text = string.Format("{0}", str[0]);
					InscriptionDesc_2.text = string.Format("{0}", Description_2(str[1]));
				}
				else
				{
					if (InscriptionDesc != null)
					{
						NGUITools.SetActive(InscriptionDesc.gameObject, false);
					}
					if (InscriptionDesc_2 != null)
					{
						NGUITools.SetActive(InscriptionDesc_2.gameObject, false);
					}
					if (InscriptionDesc_3 != null)
					{
						NGUITools.SetActive(InscriptionDesc_3.gameObject, true);
					}
					InscriptionDesc_3.text = string.Format("{0}", Description_2(des));
				}
				
			}
			// Runs whenever the prop was found, even if the description labels are absent.
			_SetAttrDescription(itemId);

		}
		// Runs whether or not the BattleProp was found; ShowPriceInfo is given the
		// BT_NORUNE_WEAPON belonging type with this ItemID.
		if (priceDisplay)
		{
			priceDisplay.ShowPriceInfo(StoreItem.BelongingType.BT_NORUNE_WEAPON, CurStoreItem.ItemID);
		}
	}

	/// <summary>
	/// Removes every "%" and shows Percent only if one was present, so "+12%" becomes "+12" with
	/// Percent on. Percent ends up reflecting the last segment passed in.
	/// </summary>
	string Description_2(string description)
	{
		bool v = description.Contains("%");
		if (v)
		{
			description = description.Replace("%", string.Empty);
			Percent.SetActive(true);
		}
		else
		{
			Percent.SetActive(false);
		}
		return description;
	}

	/// <summary>
	/// Chains ItemID to AttributeModifierData.ModifyTypeValue and then to AttributeShowData; if
	/// either lookup returns null the label keeps its previous text.
	/// </summary>
	private void _SetAttrDescription(int ItemID)
	{
		AttributeModifierData tmpData = xGameUtility.TSingleton<AttributeModifierDataMgr>.GetInstance().GetData(ItemID);
		if (tmpData != null)
		{
			int nModifyTypeValue = tmpData.ModifyTypeValue;

			AttributeShowData nameData = xGameUtility.TSingleton<AttributeShowManager>.GetInstance().GetData(nModifyTypeValue, AttributeModifierData.MODIFIER_MODIFY_TYPE.MODIFIER_MODIFY_TYPE_VALUE);
			if (nameData != null)
			{
				if (lbType)
				{
					lbType.text = string.Format("{0}", nameData.ChineseName);
				}
				
			}
		}
	}


	private void _Init()
	{
		_InitComponent();
		_InitListener();
		_bInit = true;
	}

	private void _InitComponent()
	{
		Transform transformSelf = this.transform;
		// Child widgets are located by fixed paths under the Animation node, so renaming those
		// children in the prefab breaks these lookups.
		GameObject objExchangeBtn = transformSelf.Find("Animation/BuyButton").gameObject;
		Percent = transformSelf.Find("Animation/Percent").gameObject;
		lbType = transformSelf.Find("Animation/Type").GetComponent<UILabel>();
		InscriptionDesc_2 = transformSelf.Find("Animation/Description_2").GetComponent<UILabel>();
		InscriptionDesc_3 = transformSelf.Find("Animation/Description_3").GetComponent<UILabel>();
		if (objExchangeBtn != null)
		{
			// Assigning onClick replaces any handler already set on the listener instead of adding
			// another one.
			UIEventListener.Get(objExchangeBtn).onClick = _OnClickBuy;
		}
	}

	private void _InitListener() { }
}
