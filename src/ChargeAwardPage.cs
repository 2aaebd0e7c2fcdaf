/*
 * Runs the charge award page. On first Start it reads the threshold from award ID 2, caches the
 * award list and claim flags, and subscribes to total-charge changes and award-result events. It
 * then fills the active children of "Item" with data and sets each row's state. States come from
 * the claim flags in PackageAwardSystem and from TotalChargeMoney. The first-charge award (ID 1)
 * is claimable once the total is above 0, and the accumulated award (ID 2) once the total reaches
 * the threshold. Listeners are removed in OnDestroy.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using selneRo.DataManager.RewardData;
using selneRo.GameLogic.Others;
using selneRo.GameLogic.Others.ChargeSystem;
using selneRo.GameLogic.UILogic;
using xGameUtility;

public class ChargeAwardPage : MonoBehaviour
{
	// Fields
	private bool bInit = false;
	/// <summary>
	/// Threshold compared with TotalChargeMoney.Value, equal to award ID 2's Amount times 100. For
	/// example, an Amount of 6 gives 600.
	/// </summary>
	private int chargeAwardNum = 0;
	private bool bGetFirstAward = false;
	private bool bGetAccuAward = false;

	private IList<ChargeAwardData> mChargeAwardList;
	
	private Transform ItemsRoot;                                 // Root of charge items

	
	// Override Methods
	private void Start()
	{
		// bInit keeps _Init, and with it the listener registration, from running twice.
		if (!bInit)
		{
			_Init();    
		}

		UpdateAward();
		InitAwardItemState();
	}
	
	private void OnDestroy()
	{
		_RemoveListener();
	}

	// Methods
	private void _Init()
	{
		// If award 2 is missing, the threshold stays 0, so the >= test in _GetAccuChargeAwardState
		// passes for any non-negative total.
		ChargeAwardData data = TSingleton<ChargeAwardDataManager>.GetInstance().GetData(2);
		if(data != null)
		{
			chargeAwardNum = data.Amount * 100;
		}

		_InitComponent();
		_InitListener();

		mChargeAwardList = TSingleton<ChargeAwardDataManager>.GetInstance().AllChargeAward;
		bGetFirstAward = TSingleton<PackageAwardSystem>.GetInstance().IsFirstChargeGet;
		bGetAccuAward = TSingleton<PackageAwardSystem>.GetInstance().IsAccumulateChargeGet;
		
		bInit = true;
	}
	
	private void _InitComponent()
	{
		Transform trans = transform;
		
		ItemsRoot = trans.Find("Item");
	}

	private void _InitListener()
	{
		TSingleton<ChargeSystem>.GetInstance().TotalChargeMoney.AddListener(_OnChargeChanged);

		TSingleton<UILogicManager>.GetInstance().AddEventListener(UILogicEventDefine.EUILogicEvent.NotifyChargeAwardResult, _OnNotifyChargeAwardResult);
	}

	private void _RemoveListener()
	{
		TSingleton<ChargeSystem>.GetInstance().TotalChargeMoney.RemoveListener(_OnChargeChanged);

		TSingleton<UILogicManager>.GetInstance().RemoveEventListener(UILogicEventDefine.EUILogicEvent.NotifyChargeAwardResult, _OnNotifyChargeAwardResult);
	}

	public void UpdateAward()
	{
		if (ItemsRoot == null || mChargeAwardList == null)
		{
			return;
		}

		// Pairs the nth active child with the nth list entry and skips inactive children. Example:
		// children A (active), B (inactive), C (active) with two entries gives A entry 0 and C
		// entry 1. The loop stops once the entries run out.
		int listCount = mChargeAwardList.Count;
		int dataIndex = -1;
		for (int i = 0; i < ItemsRoot.childCount; i++)
		{			
			Transform child = ItemsRoot.GetChild(i);
			if (child.gameObject.activeSelf)
			{
				dataIndex++;
				if (dataIndex >= listCount)
				{
					break;
				}

				// DontRequireReceiver lets children without an UpdateItemInfo receiver be skipped
				// without an error.
				child.SendMessage("UpdateItemInfo", mChargeAwardList[dataIndex], SendMessageOptions.DontRequireReceiver);
			}
		}
	}

	public void InitAwardItemState()
	{
		// The report fires each time this runs while the first-charge award is CanGet or Got,
		// including on every change to the total charge.
		if (_GetFirstChargeAwardState() != ChargeAwardItemState.CannotGet)
		{
			GameCenter.Report_firstreward();
		}

		UpdateAwardItemState(1, _GetFirstChargeAwardState());
		UpdateAwardItemState(2, _GetAccuChargeAwardState());
	}

	/// <summary>
	/// Every child whose ChargeAwardID matches is updated. Rows whose info was never set keep ID 0
	/// and match neither 1 nor 2.
	/// </summary>
	private void UpdateAwardItemState(int chargeAwardID, ChargeAwardItemState state)
	{
		if (ItemsRoot == null)
		{
			return;
		}

		for (int i = 0; i < ItemsRoot.childCount; i++)
		{
			Transform trans = ItemsRoot.GetChild(i);
			if (trans != null)
			{
				ChargeAwardItem item = trans.GetComponent<ChargeAwardItem>();
				if (item != null && item.ChargeAwardID == chargeAwardID)
				{
					item.UpdateItemState(state);
				}
			}
		}
	}
	
	private ChargeAwardItemState _GetFirstChargeAwardState()
	{
		// The cached flag is re-read from the award system on every call, so the state reflects
		// the latest claim result.
		bGetFirstAward = TSingleton<PackageAwardSystem>.GetInstance().IsFirstChargeGet;
		if (!bGetFirstAward)
		{
			if (TSingleton<ChargeSystem>.GetInstance().TotalChargeMoney.Value > 0)
			{
				return ChargeAwardItemState.CanGet;
			}
			else
			{
				return ChargeAwardItemState.CannotGet;
			}
		}
		else
		{
			return ChargeAwardItemState.Got;
		}
	}

	private ChargeAwardItemState _GetAccuChargeAwardState()
	{
		bGetAccuAward = TSingleton<PackageAwardSystem>.GetInstance().IsAccumulateChargeGet;
		if (!bGetAccuAward)
		{
			if (TSingleton<ChargeSystem>.GetInstance().TotalChargeMoney.Value >= chargeAwardNum)
			{
				return ChargeAwardItemState.CanGet;
			}
			else
			{
				return ChargeAwardItemState.CannotGet;
			}
		}
		else
		{
			return ChargeAwardItemState.Got;
		}
	}
	
	private void _OnNotifyChargeAwardResult(object param)
	{
		// The event parameter must be a boxed int holding the claimed award ID.
		int chargeAwardID = (int)param;
		for (int i = 0; i < ItemsRoot.childCount; i++)
		{
			Transform trans = ItemsRoot.GetChild(i);
			if (trans != null)
			{
				ChargeAwardItem item = trans.GetComponent<ChargeAwardItem>();
				if (item != null && item.ChargeAwardID == chargeAwardID)
				{
					item.UpdateItemState(ChargeAwardItemState.Got);
				}
			}
		}

		// Both states are recomputed from current data. The award system is told there is nothing
		// to claim only when neither award is CanGet.
		bool bHasAward = (_GetFirstChargeAwardState() == ChargeAwardItemState.CanGet || _GetAccuChargeAwardState() == ChargeAwardItemState.CanGet);
		if (!bHasAward)
		{
			TSingleton<PackageAwardSystem>.GetInstance().OnNotifyChargeAwardCanGet(false);
		}
	}

	/// <summary>
	/// The old and new totals are not needed because both states are recomputed from the current
	/// values.
	/// </summary>
	private void _OnChargeChanged(int iCur, int iLast)
	{
		InitAwardItemState();
	}
}
