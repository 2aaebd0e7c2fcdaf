/*
 * Shows the seven-day accumulated-login reward page. Each time it is enabled, it loads every
 * TotalLoginRewards record and lets a new DragPanelManager build AccumulateAwardItem rows under
 * itemRoot. Start sets the title, makes the get button request the award, and listens to
 * AccumulateAwardCanGet. That listener swaps between the get button and the "has got" marker.
 */
using UnityEngine;
using System.Collections.Generic;
using selneRo.DataManager.Others;
using selneRo.DataManager;
using selneRo.GameLogic.Others;
using selneRo.GameLogic.UILogic;
using selneRo.DataManager.UIString;
using xGameUtility;

namespace selneRo.Project.UIScript
{
	public class AccumulateAwardPage : MonoBehaviour
	{
		private const int totalDays = 7;
		public UILabel lbTitle;
		public GameObject objGetButton;
		public GameObject objHasGot;
		public GameObject[] objRoots = new GameObject[totalDays];
		public Transform itemRoot;
		
		private void Awake()
		{
			XDataAccumulateAwardPage data = GetComponent<XDataAccumulateAwardPage>();

			if (data != null)
			{ 
				this.enabled = data.enabled;
				lbTitle = data.lbTitle;
				objGetButton = data.objGetButton;
				objHasGot = data.objHasGot;
				objRoots = data.objRoots;
				itemRoot = data.itemRoot;
			}

		}

		private static XmlDataManager.XmlDataFilter<AccumulateAwardData> qd;
		
		private void Start()
		{
			if (lbTitle)
			{
				lbTitle.text = TSingleton<UIStringDataManager>.GetInstance().GetString(3001);
			}

			UIEventListener.Get(objGetButton).onClick = OnClickGet;

			TSingleton<PackageAwardSystem>.GetInstance().AccumulateAwardCanGet.AddListener(OnCanGetStateChanged);
		}

		/// <summary>
		/// Unity calls OnEnable before Start on first activation, so the list is built before the
		/// can-get listener is added.
		/// </summary>
		private void OnEnable()
		{
			UpdateItemList();
		}

		private void OnClickGet(GameObject go)
		{
			TSingleton<PackageAwardSystem>.GetInstance().RequestGetAccumulateAward();
		}

		private void OnCanGetStateChanged(bool cur, bool last)
		{
			// True shows the get button and hides the marker; false does the reverse.
			if (cur)
			{
				if (objGetButton)
				{
					objGetButton.SetActive(true);
				}
				
				if (objHasGot)
				{
					objHasGot.SetActive(false);
				}
			}
			else
			{
				if (objGetButton)
				{
					objGetButton.SetActive(false);
				}

				if (objHasGot)
				{
			  	 	objHasGot.SetActive(true);
				}
			}

		}

		private void UpdateItemList()
		{
			// The predicate always returns true, so every record in the file is taken.
			List<AccumulateAwardData> awardList = TSingleton<XmlDataManager>.GetInstance().GetDataListByFunc(XmlFileName.TotalLoginRewards, (AccumulateAwardData data) => 
			{
				return true;
			});
			// A new manager is created on every enable and fills the same itemRoot.
			DragPanelManager dragPanelManager = new DragPanelManager(itemRoot);
			dragPanelManager.UpdateItems("AccumulateAwardItem", awardList);
		}

		void OnDestroy()
		{
			TSingleton<PackageAwardSystem>.GetInstance().AccumulateAwardCanGet.RemoveListener(OnCanGetStateChanged);
		}
	}
}
