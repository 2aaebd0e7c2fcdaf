/*
 * Lists the activities from PackageAwardSystem. Start builds ActivityItem rows through
 * DragPanelManager, sizes each one to the right-hand area width, then repositions the UITable.
 * OnEnable resets the scroll only once the manager exists, because the first OnEnable runs before
 * Start.
 */
using UnityEngine;
using System.Collections.Generic;
using selneRo.DataManager.Others;
using selneRo.GameLogic.Others;
using xGameUtility;

namespace selneRo.Project.UIScript
{
	public class ActivityPage : MonoBehaviour 
	{
		private const int LeftBgWidth = 257;

		public Transform itemRoot;
		public UITable table;

		private bool mSetRightWidth = false;
		private int mRightBgWidth = 0;
		private DragPanelManager _dragPanelMgr;

		/// <summary>
		/// Computed once and then cached: the screen width, scaled by the UIRoot pixel adjustment,
		/// minus the fixed left width. Example: 1280 at an adjustment of 1 gives 1023. A later
		/// change in resolution does not update it.
		/// </summary>
		public int RightBgWidth
		{
			get 
			{
				if(!mSetRightWidth)
				{
					float pixAdjust = UIRoot.GetPixelSizeAdjustment(gameObject);
					int fullScreenWidth = (int)(Screen.width * pixAdjust);
					mRightBgWidth = fullScreenWidth - LeftBgWidth;
					mSetRightWidth = true;
				}
				return mRightBgWidth;
			}
		}
		
		private void Start()
		{
			List<ActivityData> actInfoList = TSingleton<PackageAwardSystem>.GetInstance().GetActivityList();

			_dragPanelMgr = new DragPanelManager(itemRoot);
			_dragPanelMgr.UpdateItems("ActivityItem", actInfoList);
			_dragPanelMgr.ResetPanelPosition();

			AdjustWidgetSize();
			ArrangeItems();
		}

		private void AdjustWidgetSize()
		{
			for (int i = 0; i < _dragPanelMgr.CurShowItems.Count; i ++)
			{
				// The as-cast skips shown items that are not ActivityItem.
				ActivityItem itemObj = _dragPanelMgr.CurShowItems[i] as ActivityItem;
				if (itemObj)
				{
					itemObj.AdjustContentSize(RightBgWidth);
					itemObj.AdjustFrameSize(RightBgWidth);
				}
			}
		}

		private void ArrangeItems()
		{
			if (table)
			{
				// Repositions after sizing, so the rows stack using their new frame heights.
				table.Reposition();
			}
		}

		void OnEnable()
		{
			if (_dragPanelMgr != null)
			{
				_dragPanelMgr.ResetPanelPosition();
			}
		}

		private void Awake()
		{
			XDataActivityPage data = GetComponent<XDataActivityPage>();
			if (data != null)
			{ 
				this.enabled = data.enabled;
				itemRoot = data.itemRoot;
				table = data.table;
			}
		}
	}
}
