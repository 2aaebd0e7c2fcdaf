/*
 * Shows one day in the scrollable accumulated-login reward list, filled through the DragPanelItem
 * UpdateItemInfo hook. It shows the day label and the reward through ShowAwardContent, then
 * subscribes to the award system's got-days and can-get values. A check mark shows once the got
 * days reach this item's day. The item is drawn at full alpha when it is the next claimable day
 * and dimmed otherwise. From day 4 on, a highlighted item is also centred in the scroll view.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using selneRo.DataManager.Others;
using selneRo.DataManager;
using selneRo.GameLogic.Others;
using selneRo.GameLogic.UILogic;
using selneRo.DataManager.UIString;
using selneRo;
using xGameUtility;

namespace selneRo.Project.UIScript
{
	public class AccumulateAwardItem : DragPanelItem
	{
		public UILabel lbDays;
		public UILabel lbRuneCount;
		public ShowAwardContent showAwardContent;
		public GameObject objCheckMark;

		private int mDayNum;
		private Transform mCachedTrans;
		private Transform mTransSetAlpha;
		
		private void Awake()
		{
			XDataAccumulateAwardItem data = GetComponent<XDataAccumulateAwardItem>();
			if (data != null)
			{ 
				this.enabled = data.enabled;
				lbDays = data.lbDays;
				lbRuneCount = data.lbRuneCount;
				showAwardContent = data.showAwardContent.GetComponent<ShowAwardContent>();
				objCheckMark = data.objCheckMark;
			}
			mCachedTrans = transform;
			// The "SetAlpha" child is the parent whose children get the alpha from
			// UpdateHighlight.
			mTransSetAlpha = mCachedTrans.Find("SetAlpha");
		}

		public override string GetItemType ()
		{
			return "AccumulateAwardItem";
		}

		public override void UpdateItemInfo (object data)
		{
			AccumulateAwardData awardData = data as AccumulateAwardData;
			if (awardData == null)
				return;

			mDayNum = awardData.Day;
			if (lbDays)
			{
				lbDays.text = string.Format(UIHelper.getString(293), mDayNum);
			}

			AwardContentParam param = new AwardContentParam();
			param.ItemID = awardData.ItemID;
			param.ItemCount = awardData.Num;
			// A TimeLimit of 0 or less means the reward has no time limit.
			param.HasTimeLimit = awardData.TimeLimit > 0;
			param.TimeLimit = GiftHelper.ConvertTimeLimitToString(awardData.TimeLimit);
			
			if (showAwardContent)
			{
				showAwardContent.Show(param, true, false);
			}

			// The listeners are detached and reattached each time new data arrives. OnDestroy
			// detaches them again.
			RemoveEvent();
			InitEvent();
		}

		private void InitEvent()
		{
			TSingleton<PackageAwardSystem>.GetInstance().CurGotDays.AddListener(OnGotDaysChanged);
			TSingleton<PackageAwardSystem>.GetInstance().AccumulateAwardCanGet.AddListener(OnCanGetStateChanged);
		}

		private void RemoveEvent()
		{
			TSingleton<PackageAwardSystem>.GetInstance().CurGotDays.RemoveListener(OnGotDaysChanged);
			TSingleton<PackageAwardSystem>.GetInstance().AccumulateAwardCanGet.RemoveListener(OnCanGetStateChanged);
		}

		private void OnGotDaysChanged(int cur, int last)
		{
			// Example: with 3 days got, the items for days 1 to 3 show the check mark and day 4
			// does not.
			if (cur >= mDayNum)
			{
				if (objCheckMark)
				{
					objCheckMark.SetActive(true);
				}
			}
			else
			{
				if (objCheckMark)
				{
					objCheckMark.SetActive(false);
				}
			}

			UpdateHighlight();
		}

		private void OnCanGetStateChanged(bool cur, bool last)
		{
			UpdateHighlight();
		}

		private void UpdateHighlight()
		{
			int curGotDays = TSingleton<PackageAwardSystem>.GetInstance().CurGotDays.Value;
			bool bCanGet = TSingleton<PackageAwardSystem>.GetInstance().AccumulateAwardCanGet.Value;

			// Example: with 3 days got and the award claimable, only the day-4 item gets alpha 1
			// and the others get 0.4.
			if (bCanGet && (curGotDays + 1) == mDayNum)
			{
				SetChildrenAlpha setChildrenAlpha = new SetChildrenAlpha();
				setChildrenAlpha.SetParent(mTransSetAlpha);
				setChildrenAlpha.ChildrenAlpha = 1;
				if (mDayNum >= 4)
				{
					// The coroutine is started by name, so renaming CenterItem would keep it from
					// starting.
					StartCoroutine("CenterItem");
				}
			}
			else
			{
				SetChildrenAlpha setChildrenAlpha = new SetChildrenAlpha();
				setChildrenAlpha.SetParent(mTransSetAlpha);
				setChildrenAlpha.ChildrenAlpha = 0.4f;
			}
		}

		private IEnumerator CenterItem()
		{
			// Waits one frame and then for the end of a frame before sending OnClick to
			// UICenterOnClick, which centres this item in its scroll view.
			yield return 0;
			yield return new WaitForEndOfFrame();
			UICenterOnClick center = GetComponent<UICenterOnClick>();
			if (center)
			{
				center.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
			}
		}

		private void OnDestroy()
		{
			RemoveEvent();
		}
	}
}
