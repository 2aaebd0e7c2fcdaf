/*
 * Keeps the player's gem pages and one shared set of ten slot states, sends page requests to the
 * server and applies the replies. Each Request method stores what it asked for in a pending field.
 * The matching OnServer handler reads that field, updates the pages or states, raises the related
 * callback and clears the field, so each of these fields holds a single pending open-slot or
 * create request. Slot states belong to the index, not to a page, so opening a slot changes it for
 * every page, and UpdateSlotOpenType then recomputes how each locked slot can be opened.
 */
using UnityEngine;
using System.Collections.Generic;
using selneRo.Project.Assets.Scripts.RemoteScript;
using xGameUtility;

namespace selneRo.GameLogic.Others.GemSystem
{
	// 页签信息管理
	public class GemPageMgr : System.IDisposable
	{
		public UnityEngine.Events.UnityAction onGemPageListChanged;
		public UnityEngine.Events.UnityAction<int> onPageInfoChanged;
		public UnityEngine.Events.UnityAction<int, int> onOpenSlotOK;
		public UnityEngine.Events.UnityAction<int> onCreateGemPageOK;
		public UnityEngine.Events.UnityAction<int> onModifyGemPageNameOK;
		private List<GemPageInfo> mPageList = new List<GemPageInfo>();
		/// <summary>
		/// Indexed by slot position 0 to 9 and read by GemPageSlotInfo.slotState; MinHonorToOpen
		/// and UpdateSlotOpenType expect every entry to be set.
		/// </summary>
		private GemPageSlotStateInfo[] mSlotStateInfoArray = new GemPageSlotStateInfo[10];
		private int _tempPageIdOfOpenSlot;
		/// <summary>
		/// A value of -1 means no open-slot request is pending.
		/// </summary>
		private int _tempSlotIdOfOpenSlot = -1;
		private string _TempGemPageNameOfCretate;
		/// <summary>
		/// Pending new names keyed by page ID; a second rename of the same page before the reply
		/// replaces the first.
		/// </summary>
		private Dictionary<int, string> _TempGemPageNameDict = new Dictionary<int, string>();

        /// <summary>
        /// 服务器返回的自动解锁的槽位
        /// </summary>
        public int autoOpenSlot { get; private set; }
        //当前选中页
	    public int chooseGemPage { get; private set; }

		public List<GemPageInfo> pageList
		{
			get
			{
				return mPageList;
			}
		}

		#region 增、删

		/// <summary>
		/// 添加一个页签 (暂未给外部调用)
		/// </summary>
		/// <param name="page"></param>
		internal void AddPage(GemPageInfo page)
		{
			if (page == null) { return; }
			// A page with the same ID replaces the old one and raises a page change. A new page is
			// appended without any event, so callers raise the list change themselves.
			int index = mPageList.FindIndex((p) => { return p.pageID == page.pageID; });
			if (index >= 0)
			{
				mPageList[index] = page;
				RaisePageInfoChanged(page.pageID);
			}
			else
			{
				pageList.Add(page);
			}
		}

		/// <summary>
		/// 获取一个（指定ID的）页签
		/// </summary>
		/// <param name="pageId"></param>
		/// <returns></returns>
		public GemPageInfo GetPage(int pageId)
		{
			return mPageList.Find((page) => { return page.pageID == pageId; });
		}

		#endregion

		#region 槽位相关

		/// <summary>
		/// 添加槽位状态信息
		/// </summary>
		/// <param name="index"></param>
		/// <param name="info"></param>
		internal void AddSlotStateInfo(int index, GemPageSlotStateInfo info)
		{
			if (index < mSlotStateInfoArray.Length)
			{
                // Only a replacement is compared with the old state; the first info stored at an
                // index, or a null one, is stored without touching autoOpenSlot.
                if (mSlotStateInfoArray[index] != null && info != null)
                {
                    if (mSlotStateInfoArray[index].state == GemPageSlotStateInfo.SlotState.Lock 
                        && info.state == GemPageSlotStateInfo.SlotState.Open)
                    {
                        // A slot that went from Lock to Open in this update is recorded as
                        // auto-opened.
                        autoOpenSlot = index;
                    }
                    // If the recorded slot arrives again with its state unchanged, the record is
                    // cleared to -1.
                    if (autoOpenSlot == index && mSlotStateInfoArray[index].state == info.state)
                    {
                        autoOpenSlot = -1;
                    }
                    
                }
				mSlotStateInfoArray[index] = info;
			}
		}

        /// <summary>
        /// 获取指定槽位索引的槽位状态信息对象
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        public GemPageSlotStateInfo GetSlotStateInfo(int index)
        {
            if (index >= 0 && index < mSlotStateInfoArray.Length)
            {
                return mSlotStateInfoArray[index];
            }
            return null;
        }
		/// <summary>
		/// 所有槽位中（未开启）的最低解锁需求
		/// </summary>
		/// <returns></returns>
		public int MinHonorToOpen()
		{
			// Finds the smallest honor requirement among locked slots that the player's current
			// honor does not yet reach, or returns 0 if there is none. Example: with 50 honor and
			// locked slots needing 30, 80 and 120, the 30 is skipped as already reached and the
			// result is 80.
			int honor = 0;
			for (int i = 0; i < mSlotStateInfoArray.Length; i++)
			{
				if (mSlotStateInfoArray[i].honorToOpen > TSingleton<Project.Assets.Scripts.DataManager.UserData>.GetInstance().charHonorValue 
					&& mSlotStateInfoArray[i].state == GemPageSlotStateInfo.SlotState.Lock)
				{
					// An honor value of 0 doubles as "nothing found yet", so the first qualifying
					// slot is taken as is.
					if (honor == 0)
					{
						honor = mSlotStateInfoArray[i].honorToOpen;
					}
					else if (honor > mSlotStateInfoArray[i].honorToOpen)
					{
						honor = mSlotStateInfoArray[i].honorToOpen;
					}
				}
			} 
			return honor;
		}

        /// <summary>
        /// 更新各槽位的解锁需求类型：荣誉点解锁 或 钻石解锁
        /// </summary>
        internal void UpdateSlotOpenType()
        {
            // Walks the slots in groups of three starting at 0, 3, 6 and 9. A group's first slot,
            // if not open, gets HonorToOpen when its requirement equals MinHonorToOpen and
            // MoneyToOpen otherwise. Inside the group, the slot after an open one gets the same
            // choice, and the slot after a locked one gets NoOpen. Example: states Open, Lock,
            // Lock make slot 1 Honor or Money and slot 2 NoOpen.
            int slotStartIdx = 0;
            int end = 0;
            for (; slotStartIdx < mSlotStateInfoArray.Length; slotStartIdx += 3)
            {
                end = slotStartIdx;
                //按每3个槽位为一组，检查第一个槽位解锁类型
                if (mSlotStateInfoArray[slotStartIdx].state != GemPageSlotStateInfo.SlotState.Open)
                {
                    if (mSlotStateInfoArray[slotStartIdx].honorToOpen == MinHonorToOpen())
                    {
                        mSlotStateInfoArray[slotStartIdx].openType = GemPageSlotStateInfo.OpenType.HonorToOpen;
                    }
                    else
                    {
                        mSlotStateInfoArray[slotStartIdx].openType = GemPageSlotStateInfo.OpenType.MoneyToOpen;
                    }
                }

                //按每3个槽位为一组，检查后面两个槽位是否解锁
                for (; end < slotStartIdx + 3; end++)
                {
                    // Stops at slot 9 in the last group, which holds only that one slot.
                    if (end >= mSlotStateInfoArray.Length)
                    {
                        break;
                    }
                    // Any state other than Lock counts as open here. When end is slotStartIdx + 2,
                    // the slot at end + 1 is the next group's first slot, which that group's pass
                    // then recomputes by the honor rule.
                    if (mSlotStateInfoArray[end].state != GemPageSlotStateInfo.SlotState.Lock)
                    {
                        //如果后面一个槽位是锁着的
                        if (end + 1 < mSlotStateInfoArray.Length
                            && mSlotStateInfoArray[end + 1].state != GemPageSlotStateInfo.SlotState.Open)
                        {
                            if (mSlotStateInfoArray[end + 1].honorToOpen == MinHonorToOpen())
                            {
                                mSlotStateInfoArray[end + 1].openType = GemPageSlotStateInfo.OpenType.HonorToOpen;
                            }
                            else
                            {
                                mSlotStateInfoArray[end + 1].openType = GemPageSlotStateInfo.OpenType.MoneyToOpen;
                            }
                        }
                    }
                    else 
                    {
                        //后面槽位都应该是锁着的
                        if (end + 1 < mSlotStateInfoArray.Length)
                        {
                            mSlotStateInfoArray[end + 1].openType = GemPageSlotStateInfo.OpenType.NoOpen;
                        }
                    }
                }
            }
        }

		#endregion

		internal void RaiseGemPageListChanged()
		{
			if (onGemPageListChanged != null)
			{
				onGemPageListChanged();
			}
		}

		internal void RaisePageInfoChanged(int pageId)
		{
			if (onPageInfoChanged != null)
			{
				onPageInfoChanged(pageId);
			}
		}

		internal void RaiseOpenSlotOK(int pageId,int slotId)
		{
			if (onOpenSlotOK != null)
			{
				onOpenSlotOK(pageId,slotId);
			}
		}

		internal void RaiseCreateGemPageOK(int pageId)
		{
			if (onCreateGemPageOK != null)
			{
				onCreateGemPageOK(pageId);
			}
		}

		internal void RaiseModifyGemPageNameOK(int pageId)
		{
			if (onModifyGemPageNameOK != null)
			{
				onModifyGemPageNameOK(pageId);
			}
		}

		#region 请求相关

		/// <summary>
		/// 请求宝石页签列表
		/// </summary>
		public void RequestGemPageList()
		{
			TSingleton<NetManager>.GetInstance().SendToSeverMainProtcol((short)PROTOCAL.GemPageList_Req, null);
		}
		/// <summary>
		/// 收到宝石页签列表回复
		/// </summary>
		/// <param name="list"></param>
		internal void OnServeroNotifyGemPageList(List<GemPageInfo> list)
		{
			// Pages are merged by ID, and pages already held but missing from the list are kept.
			if (list == null)
			{
				return;
			}
            for (int i = 0; i < list.Count; i++)
            {
                AddPage(list[i]);
            }
			RaiseGemPageListChanged();
		}

		/// <summary>
		/// 请求开启槽位
		/// </summary>
		/// <param name="pageId"></param>
		/// <param name="slotId"></param>
		public void RequestOpenSlot(int pageId, int slotId)
		{
			// Only the slot index goes to the server, as a byte; the page ID is kept locally for
			// the reply callbacks. A second request before the reply overwrites both.
			_tempPageIdOfOpenSlot = pageId;
			_tempSlotIdOfOpenSlot = slotId;
			TSingleton<NetManager>.GetInstance().SendToSeverMainProtcol((short)PROTOCAL.GemOpenSlot_Req, new object[1] { (byte)(slotId) });
		}
		/// <summary>
		/// 开启槽位成功
		/// </summary>
		internal void OnServerNotifyOpenSlotResult()
		{
			// With -1 stored (no pending request), GetSlotStateInfo returns null and only the
			// recompute and the events run.
			GemPageSlotStateInfo state = GetSlotStateInfo(_tempSlotIdOfOpenSlot);
	      	if (state != null)
            {
                state.state = GemPageSlotStateInfo.SlotState.Open;
            }
            // Recomputes open types after the change, since opening a slot changes which neighbour
            // in its group can be opened next.
            UpdateSlotOpenType();
			RaiseOpenSlotOK(_tempPageIdOfOpenSlot, _tempSlotIdOfOpenSlot);
            RaisePageInfoChanged(_tempPageIdOfOpenSlot);

			_tempPageIdOfOpenSlot = 0;
			_tempSlotIdOfOpenSlot = -1;
		}

		/// <summary>
		/// 请求创建宝石页签
		/// </summary>
		/// <param name="pageName"></param>
		/// <param name="priceType"></param>
		public void RequestCreateGemPage(string pageName,byte priceType)
		{
			// The reply carries only the new page ID, so the name is held here until then.
			_TempGemPageNameOfCretate = pageName;
			TSingleton<NetManager>.GetInstance().SendToSeverMainProtcol((short)PROTOCAL.GemCreatePage_Req, new object[2] { pageName, priceType});
		}
		/// <summary>
		/// 创建宝石页签成功
		/// </summary>
		/// <param name="pageId"></param>
		internal void OnServerNotifyCreateGemPageResult(int pageId)
		{
			GemPageInfo pageInfo = new GemPageInfo(pageId);
			pageInfo.ModifyName(_TempGemPageNameOfCretate);
			// Builds ten empty slots, each taking its gem type and shared state from its index.
			for (int i = 0; i < pageInfo.slotArray.Length; i++)
			{
				GemPageSlotInfo slot = new GemPageSlotInfo(pageId, i);
				// The slot already starts at 0, so this assignment leaves the instance bookkeeping
				// untouched.
				slot.equipInstanceID = 0;
				pageInfo.slotArray[i] = slot;
			}
			AddPage(pageInfo);
			_TempGemPageNameOfCretate = string.Empty;
			RaiseCreateGemPageOK(pageId);
			RaiseGemPageListChanged();
		}

		/// <summary>
		/// 请求修改宝石页签名
		/// </summary>
		/// <param name="pageId"></param>
		/// <param name="newName"></param>
		public void RequestModifyGemPageName(int pageId, string newName)
		{
			if (_TempGemPageNameDict.ContainsKey(pageId))
			{
				_TempGemPageNameDict[pageId] = newName;
			}
			else
			{
				_TempGemPageNameDict.Add(pageId, newName);
			}
			TSingleton<NetManager>.GetInstance().SendToSeverMainProtcol((short)PROTOCAL.GemModifyPageName_Req, new object[2] { pageId, newName });
		}
		/// <summary>
		/// 修改宝石页签名成功
		/// </summary>
		/// <param name="pageId"></param>
		internal void OnServerNotifyModifyGemPageNameResult(int pageId)
		{
			GemPageInfo page = GetPage(pageId);
			// The callback is raised even when no pending name exists or the page is unknown.
			if (page != null && _TempGemPageNameDict.ContainsKey(pageId))
			{
				page.ModifyName(_TempGemPageNameDict[pageId]);
				_TempGemPageNameDict.Remove(pageId);
			}
            
			RaiseModifyGemPageNameOK(pageId);
	    }

		/// <summary>
		/// 请求选择宝石页
		/// </summary>
		public void ChoosePage(int PageID)
		{
            // The selection is recorded locally at send time without waiting for a reply, and it
            // goes over the combat protocol instead of the main one.
            chooseGemPage = PageID;
			TSingleton<NetManager>.GetInstance().SendToServerCombatProtcol((short)CombatProtocal.ChooseGemPageReq, new object[1] { PageID });
		}
		#endregion

		public void Dispose()
		{
			// Drops the pages and the list-changed, create, rename and open-slot listeners, then
			// resets autoOpenSlot to -1.
			mPageList.Clear();
			onGemPageListChanged = null;
			onCreateGemPageOK = null;
			onModifyGemPageNameOK = null;
			onOpenSlotOK = null;
            autoOpenSlot = -1;
		}
	}
}
