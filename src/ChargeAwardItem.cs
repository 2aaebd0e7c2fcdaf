/*
 * Shows one charge award row and lets the player claim it. Awake takes label and texture
 * references from an XDataChargeAwardItem on the same object, then finds the "Open" and "Close"
 * children and hooks the click on "Open". UpdateItemInfo stores the award ID and fills in the
 * amount and talent stone count. UpdateItemState then picks which child is visible and sets the
 * button text. The page finds rows by ChargeAwardID, so a row's info must be set before its state.
 */
using UnityEngine;
using System.Collections.Generic;
using selneRo.GameLogic.Others.ChargeSystem;
using selneRo.DataManager.RewardData;
using selneRo.Project.Assets.Scripts.Prop.GameProp.ConcreteProp;
using selneRo.GameLogic.Others;
using selneRo.Project.Assets.Scripts.Prop.GameProp;
using selneRo.Project.UIScript;
using PlayerUIManager;
using xGameUtility;

public class ChargeAwardItem : MonoBehaviour
{
	// Fields
	private bool bInit = false;
	private UILabel ChargeNum;                               //充值数
	private UILabel TalentStoneNum;                          //天赋石数量
	private UITexture TexIcon;                               //广告图片

	private UILabel lbOpen;
	private GameObject objOpen;
	private GameObject objClose;
	
	// Properties
	public int ChargeAwardID
	{
		get;
		private set;
	}

	public ChargeAwardItemState CurrentItemState
	{
		get;
		private set;
	}
	
	// Override Methods
	private void Awake()
	{
		XDataChargeAwardItem data = GetComponent<XDataChargeAwardItem>();
		
		if (data != null)
		{ 
			// The component's enabled flag is copied from the data component along with the label
			// and texture references.
			this.enabled = data.enabled;
			ChargeNum = data.ChargeNum;
			TalentStoneNum = data.TalentStoneNum;
			TexIcon = data.TexIcon;
		}
		
		_Init();
	}

	// Methods
	private void _Init()
	{
		_InitComponent();
		
		bInit = true;
	}
	
	private void _InitComponent()
	{
		Transform trans = transform;
		objOpen = trans.Find("Open").gameObject;
		if (objOpen)
		{
			UIEventListener.Get(objOpen).onClick = _OnClickGet;
		}

		objClose = trans.Find("Close").gameObject;

		// This label sits under the "Open" child and gets a different string for each claimable
		// state.
		lbOpen = trans.Find("Open/Label").GetComponent<UILabel>();

	}
	
	public void UpdateItemInfo(ChargeAwardData data)
	{
		if (data == null)
		{
			return;
		}
		
		ChargeAwardID = data.ID;

		if (ChargeNum)
		{
		   	ChargeNum.text = data.Amount.ToString();
		}

		if (TalentStoneNum)
		{
			TalentStoneNum.text = string.Format("{0}", _GetTalentStoneCount(data.AwardItem));
		}
	}

	/// <summary>
	/// CanGet and CannotGet both show "Open" and differ only in the label text. Got shows "Close"
	/// instead. Any other value only records the state and leaves the objects as they were.
	/// </summary>
	public void UpdateItemState(ChargeAwardItemState state)
	{
		CurrentItemState = state;

		if (state == ChargeAwardItemState.CanGet)
		{
			NGUITools.SetActive(objOpen, true);
			NGUITools.SetActive(objClose, false);

			if (lbOpen)
			{
				lbOpen.text = UIHelper.getString(65);
			}
		}
		else if (state == ChargeAwardItemState.CannotGet)
		{
			NGUITools.SetActive(objOpen, true);
			NGUITools.SetActive(objClose, false);
			
			if (lbOpen)
			{
				lbOpen.text = UIHelper.getString(69);
			}
		}
		else if (state == ChargeAwardItemState.Got)
		{
			NGUITools.SetActive(objOpen, false);
			NGUITools.SetActive(objClose, true);
		}
	}

	/// <summary>
	/// Returns the count for the first key, in enumeration order, whose prop is TalentSoul. If the
	/// dictionary is null or has no such key, it returns 0. Example: {1001:5, 2002:30}, where only
	/// 2002 is TalentSoul, gives 30.
	/// </summary>
	private int _GetTalentStoneCount(Dictionary<int, int> awardDic)
	{
		if (awardDic != null)
		{
			foreach (int propID in awardDic.Keys)
			{
				BattleProp prop = TSingleton<BattlePropManager>.GetInstance().GetData(propID);
				if (prop != null && prop.ClassType == PropClassType.TalentSoul)
				{
					return awardDic[propID];
				}
			}
		}

		return 0;
	}
	
	private void _OnClickGet(GameObject go)
	{
		Debug.Log("Get Charge Award");

		// When the award is not yet earned, the click opens the charge panel instead of sending a
		// claim request.
		if (CurrentItemState == ChargeAwardItemState.CannotGet)
		{
			UIManager.Instance.GetPanel<ChargePanel>(UIDefine.ChargePanelPrb).Show();
		}
		else
		{
			TSingleton<PackageAwardSystem>.GetInstance().RequestGetChargeAward(this.ChargeAwardID);
		}
	}
}
