/*
 * Keeps the client's copy of the player's gem inventory, grouped by subclass, along with the list
 * of gem pages and two scratch areas: a staging list for fusion or polish, and a 10-slot copy of
 * one page's equipped instance IDs. Request methods send protocols through NetManager, and the
 * server's answers arrive through the internal OnServerNotify methods, which update the state and
 * fire the registered listeners. A page edit works in steps: the temp-equip methods lazily copy
 * the page's setting into the scratch array, ConfirmInscriptionPageModify sends it, and a zero
 * equip result applies it and drops the scratch array; cancelling restores the temp-page marks on
 * the gems and drops it too. Staging works the same way: items are taken out of the owned
 * dictionary when staged, are put back on cancel, and are dropped when a fusion or polish result
 * arrives. A Lua state loaded in the constructor supplies costs, an effect ID and a maximum level,
 * with fixed fallback values when it is missing or throws.
 */
using System;
using System.Collections.Generic;
using selneRo.Project.Assets.Scripts.Prop.GameProp.ConcreteProp;
using xGameUtility;
using UnityEngine.Events;
using selneRo.Project.Assets.Scripts.RemoteScript;
using UnityEngine;
using selneRo.GameLogic.UILogic;
using xGameUtility.UniluaManager;
using xGameUtility.Unilua;
using selneRo.GameLogic.Others.InscriptionSystem;

//遗物
namespace selneRo.GameLogic.Others.InscriptionSystem
{
    /// <summary>
    /// A process-wide instance from TSingleton; all state below lives as long as that instance, and
    /// Dispose only clears it.
    /// </summary>
    public class InscriptionSystem : TSingleton<InscriptionSystem>, IDisposable
    {
        #region 静态参数
        /// <summary>
        /// Package path of the Lua script; the next four strings are the global names looked up in
        /// the state that this path loads.
        /// </summary>
        private static string LUA_FILE_PATH = "Inscription/Inscription";
        private static string LUA_FUN_POLISHCOST = "PolishCostInClient";
        private static string LUA_FUN_INS_EFFECT = "GetSpellEffect";
        private static string LUA_FUN_NEW_GEM_PAGE = "OpenSpellPageCost";
        private static string Lua_Fun_GetInscriptionMaxLevel = "GetInscriptionMaxLevel";
        /// <summary>
        /// Staging capacity checked by IsAddToTempConsumeInFusion; a list at this length still
        /// accepts an item if one entry has been freed to InstanceID 0.
        /// </summary>
        public const int FUSION_INSCRIPTION_COUNT = 5;
        /// <summary>
        /// Staging capacity checked by IsAddToTempConsumeInPolish, with the same freed-entry rule
        /// as the fusion count.
        /// </summary>
        public const int POLISH_INSCRIPTION_COUNT = 1;
        public const int MAX_GEM_LEVEL = 5;
        #endregion
        #region 变量
        /// <summary>
        /// Set by ChooseInscriptionPage as soon as the switch is requested, before any server
        /// reply, so it holds the requested page rather than a confirmed one.
        /// </summary>
        public int ChooseInscriptionPageID;               //选择的遗物页ID
        /// <summary>
        /// Written by ConfirmInscriptionPageModify and read by
        /// OnServerNotifyEquipInscriptionResult, because the equip reply carries only a result code
        /// and not the page ID.
        /// </summary>
        private int CurrentInscriptionPageID;               //当前遗物页ID
        /// <summary>
        /// Kept from ReqNewInscriptionPage until OnServerNotifyNewInscriptionPage builds the page;
        /// a second request sent before the reply overwrites it.
        /// </summary>
        private bool mIsLeague;
        /// <summary>
        /// The pending name for a bought page, applied when the reply with the new page ID arrives;
        /// only one pending purchase is remembered.
        /// </summary>
        private string strNewPageName = string.Empty;       //准备的新遗物夜名称
        /// <summary>
        /// The pending rename, applied by OnServerNotifyModifyInscriptionPageName to whichever page
        /// ID the reply names.
        /// </summary>
        private string strModifyPageName;       //准备修改的名称
        /// <summary>临时消耗的遗物物品槽</summary>
        private List<InscriptionItem> mListTempConsumeInscription = new List<InscriptionItem>();
        /// <summary>遗物页列表</summary>
        private List<InscriptionPage> mListInscriptionPage = new List<InscriptionPage>();
        /// <summary>同种遗物表象</summary>
        private List<SameInscriptionItem> mListSameInscriptionItem = new List<SameInscriptionItem>();
        /// <summary>分类遗物列表</summary>
        private Dictionary<int, List<InscriptionItem>> mInscriptionListOfSubclass = new Dictionary<int, List<InscriptionItem>>();
        /// <summary>遗物实例ID列表</summary>
        private List<int> mListInstanceID = new List<int>();
        /// <summary>玩家拥有的遗物（按子类分组）</summary>
        private Dictionary<int, List<InscriptionItem>> mDicPlayerOwnInscription = new Dictionary<int, List<InscriptionItem>>();
        /// <summary>
        /// Multicast listeners; the bool passed is true when items were added to the owned
        /// dictionary and false when one was moved out into staging.
        /// </summary>
        private UnityAction<bool> m_ActionOwnInscriptionListCallBack;    //消息回调
        /// <summary>
        /// Fired once for each matching item when an owned item's data or duration is overwritten
        /// in place.
        /// </summary>
        private UnityAction m_ActionOwnInscrptionInfoCallBack;
        /// <summary>
        /// Receives a read-only view of the page list whenever pages are replaced, added or
        /// renamed.
        /// </summary>
        private Action<IList<InscriptionPage>> m_ActionInscriptionPageChangedCallBack;
        /// <summary>缓存玩家装备的遗物</summary>
        private int[] mTempEquipInscriptionArray;
        /// <summary>
        /// Created on first use through the leagueGemMgr getter, which also calls Init on it once.
        /// </summary>
        private LeagueGemMgr mLeagueGemMgr;
        #endregion

        #region lua
        /// <summary>
        /// Set once in the constructor; null when the script could not be loaded, and every
        /// Lua-backed method checks for that and returns its fallback value.
        /// </summary>
        private xGameLuaMgr mLuaState;
        #endregion

        #region 访问属性
        /// <summary>
        /// 参选遗物列表
        /// </summary>
        public List<InscriptionItem> ConsumeTempList
        {
            // Returns the live staging list rather than a copy, so changes made by callers act
            // directly on the staging state.
            get { return mListTempConsumeInscription; }
        }

        /// <summary>
        /// 遗物页列表
        /// </summary>
        public List<InscriptionPage> InscriptionPageList
        {
            // The live page list; OnServerNotifyPlayerOwnInscriptionPage clears and refills this
            // same instance, so held references still see current pages.
            get { return mListInscriptionPage; }
        }

        /// <summary>
        /// Temp Equip Inscription Array
        /// </summary>
        public int[] TempEquipInscriptionArray
        {
            // Null outside a page edit; the temp-equip methods and GetIndexTypeOfTempEquipArray
            // create it on demand.
            get { return mTempEquipInscriptionArray; }
        }

        /// <summary>
        /// 缓存固定遗物参数
        /// </summary>
        public FixedGemParam FixedGemInfo { get; internal set; }

        /// <summary>
        /// 玩家拥有的遗物
        /// </summary>
        public Dictionary<int, List<InscriptionItem>> ownGemDict
        {
            // The live owned dictionary keyed by subclass; level 0 of GetInscriptionListByLevel
            // hands out these same inner lists.
            get { return mDicPlayerOwnInscription; }
        }

        /// <summary>
        /// 宝石联盟
        /// </summary>
        public LeagueGemMgr leagueGemMgr
        {
            get
            {
                // Lazy creation, so Init runs only on first access, and Dispose acts on the
                // manager only if it was created.
                if (mLeagueGemMgr == null)
                {
                    mLeagueGemMgr = new LeagueGemMgr();
                    mLeagueGemMgr.Init();
                }

                return mLeagueGemMgr;
            }
        }
        #endregion

        #region 构造方法
        /// <summary>
        /// 构造
        /// </summary>
        public InscriptionSystem()
        {
            // load lua script and initialize
            mLuaState = UniluaManager.GetInstance().GetStateFromPackage(LUA_FILE_PATH);
            // On failure the constructor only logs; the instance still works, and the Lua methods
            // return their defaults (cost 999, effect 0, max level 5).
            if (mLuaState == null)
            {
                DevDebug.LogError(string.Format("加载脚本{0}失败，未找到脚本", LUA_FILE_PATH));
                return;
            }
        }

        #endregion

        #region 请求协议
        /// <summary>
        /// 请求用户遗物背包
        /// </summary>
        public void RequestUserInscription()
        {
            // Sends no payload; the answer arrives later through
            // OnServerNotifyGetUserInscriptionList.
            NetManager.GetInstance().SendToSeverMainProtcol((short)EClientToServerMainId.ReqPlayerInscriptionList, null);
        }

        /// <summary>
        /// 更新玩家装备中的遗物信息（调整）
        /// </summary>
        /// <param name="EquipInsList">遗物列表</param>
        public void UpdateEquipInscriptionSetting(int InsPageID, int[] EquipInsList)
        {
            // The slot count goes out as a short ahead of the array, so a full scratch array sends
            // 10 followed by its 10 IDs.
            int slotCount = EquipInsList.Length;
            NetManager.GetInstance().SendToSeverMainProtcol((short)EClientToServerMainId.ReqEquipInscription, new object[] { InsPageID, (short)slotCount, EquipInsList });
        }

        /// <summary>
        /// 请求遗物融合
        /// </summary>
        /// <param name="consumeIDList">消耗的遗物列表</param>
        public void ReqFusionInscription(List<int> consumeIDList)
        {
            // The count is sent as a short before the IDs; the staged items themselves stay in the
            // staging list until the fusion result clears it.
            int consumeCount = consumeIDList.Count;
            NetManager.GetInstance().SendToSeverMainProtcol((short)EClientToServerMainId.ReqInscriptionFusion, new object[] { (short)consumeCount, consumeIDList });
        }

        /// <summary>
        /// 请求遗物打磨（1经验，2符印）
        /// </summary>
        /// <param name="polishType"></param>
        /// <param name="InsID"></param>
        public void ReqPolishInscription(int polishType, int InsID)
        {
            // Only the mode is narrowed to a short; the instance ID is sent as an int.
            NetManager.GetInstance().SendToSeverMainProtcol((short)EClientToServerMainId.ReqInscriptionPolish, new object[] {(short)polishType, InsID });
        }

        /// <summary>
        /// 请求自动修复遗物
        /// </summary>
        /// <param name="repairList"></param>
        public void ReqRepairInscriptions(List<int> repairList)
        {
            int repairCount = repairList.Count;
            // The count is sent as a short before the IDs; the durations are restored locally only
            // when the reply result is 0.
            NetManager.GetInstance().SendToSeverMainProtcol((short)EClientToServerMainId.ReqReduceInscriptionDuration, new object[] { (short)repairCount, repairList });
        }

        /// <summary>
        /// 请求遗物页列表信息
        /// </summary>
        public void ReqPlayerInscriptionPage()
        {
            NetManager.GetInstance().SendToSeverMainProtcol((short)EClientToServerMainId.ReqPlayerInscriptionPage, null);
        }

        /// <summary>
        /// 选择使用的遗物页（快捷设置）
        /// </summary>
        /// <param name="pageID"></param>
        public void ChooseInscriptionPage(int PageID)
        {
            // The local choice is recorded at once, and the request goes over the combat channel
            // rather than the main one, with two trailing zero arguments.
            ChooseInscriptionPageID = PageID;
            NetManager.GetInstance().SendToServerCombatProtcol((short)EClientToCombatMsgID.ReqSwitchSkillPage, new object[] { PageID}, 0, 0);
        }

        /// <summary>
        /// 请求新的技能页
        /// </summary>
        /// <param name="newPageName">技能页名称</param>
        /// <param name="priceType">价格类型 0不加锁 1锁</param>
        /// <param name="byteIsLeague">false 技能值 true宝石值</param>
        public void ReqNewInscriptionPage(string newPageName, int priceType = 0,byte byteIsLeague = 0)
        {
            // Any nonzero byte counts as league; the name and flag are kept because the reply
            // carries only the new page ID.
            strNewPageName = newPageName;
            mIsLeague = byteIsLeague==0 ? false : true;
            NetManager.GetInstance().SendToSeverMainProtcol((short)EClientToServerMainId.ReqBuySpellPage, new object[] { newPageName, (byte)priceType, byteIsLeague });
        }

        /// <summary>
        /// 修改技能页名计划
        /// </summary>
        /// <param name="PageID"></param>
        /// <param name="newName"></param>
        public void ReqModifyInscriptionPageName(int PageID, string newName)
        {
            // Only the name is kept locally; the page ID is trusted from the reply, so overlapping
            // renames would all use the latest name.
            strModifyPageName = newName;
            NetManager.GetInstance().SendToSeverMainProtcol((short)EClientToServerMainId.ReqChangeSpellPageName, new object[] { PageID, newName });
        }
        #endregion

        #region 消息响应
        /// <summary>
        /// 增加玩家遗物列表信息改变监听
        /// </summary>
        /// <param name="callback"></param>
        public void AddPlayerOwnInscriptionListChangedListener(UnityAction<bool> callback)
        {
            // Both branches give the same delegate, since combining with null yields the callback
            // itself; adding the same callback twice makes it fire twice.
            if (m_ActionOwnInscriptionListCallBack == null)
            {
                m_ActionOwnInscriptionListCallBack = callback;
            }
            else
            {
                m_ActionOwnInscriptionListCallBack += callback;
            }
        }
        /// <summary>
        /// 移除消息
        /// </summary>
        /// <param name="callback"></param>
        public void RemovePlayerOwnInscriptionListChangedListener(UnityAction<bool> callback)
        {
            // Removal takes out the last matching registration; a callback that was never added
            // leaves the delegate unchanged.
            if (m_ActionOwnInscriptionListCallBack != null)
            {
                m_ActionOwnInscriptionListCallBack -= callback;
            }
        }
        /// <summary>
        /// Called internally after staging moves, cancels, bulk loads and server results; with no
        /// listeners it does nothing.
        /// </summary>
        internal void _OnNotifyPlayerOwnInscriptionChanged(bool isAdded)
        {
            if (m_ActionOwnInscriptionListCallBack != null)
            {
                m_ActionOwnInscriptionListCallBack(isAdded);
            }
        }

        /// <summary>
        /// 增加遗物信息改变监听
        /// </summary>
        /// <param name="callback"></param>
        public void AddPlayerOwnInscriptionInfoChangedListener(UnityAction callback)
        {
            // Same registration rules as the list listener: duplicates fire once per registration.
            if (m_ActionOwnInscrptionInfoCallBack == null)
            {
                m_ActionOwnInscrptionInfoCallBack = callback;
            }
            else
            {
                m_ActionOwnInscrptionInfoCallBack += callback;
            }
        }

        /// <summary>
        /// Removes one registration of the callback, if any.
        /// </summary>
        public void RemovePlayerOwnInscriptionInfoChangedListener(UnityAction callback)
        {
            if (m_ActionOwnInscrptionInfoCallBack != null)
            {
                m_ActionOwnInscrptionInfoCallBack -= callback;
            }
        }
        /// <summary>
        /// Private, so only the two Modify methods below fire this event.
        /// </summary>
        private void _OnNotifyPlayerOwnInscriptionInfoChanged()
        {
            if (m_ActionOwnInscrptionInfoCallBack != null)
            {
                m_ActionOwnInscrptionInfoCallBack();
            }
        }

        /// <summary>
        /// 增加遗物列表改变监听
        /// </summary>
        /// <param name="callback"></param>
        public void AddInscriptionPageListChangedCallBack(Action<IList<InscriptionPage>> callback)
        {
            // Same registration rules as the other listeners.
            if (m_ActionInscriptionPageChangedCallBack == null)
            {
                m_ActionInscriptionPageChangedCallBack = callback;
            }
            else
            {
                m_ActionInscriptionPageChangedCallBack += callback;
            }
        }

        /// <summary>
        /// Removes one registration of the callback, if any.
        /// </summary>
        public void RemoveInscriptionPageListChangedCallBack(Action<IList<InscriptionPage>> callback)
        {
            if (m_ActionInscriptionPageChangedCallBack != null)
            {
                m_ActionInscriptionPageChangedCallBack -= callback;
            }
        }

        /// <summary>
        /// Called after the page list is replaced, a page is added, or a page is renamed.
        /// </summary>
        private void _NotifyInscriptionPageListChanged()
        {
            if (m_ActionInscriptionPageChangedCallBack != null)
            {
                // AsReadOnly wraps the live list without copying, so listeners cannot add or
                // remove pages through it but see later changes.
                IList<InscriptionPage> list = mListInscriptionPage.AsReadOnly();
                // Each target in the invocation list is invoked in turn with the same wrapper,
                // which matches invoking the multicast delegate once.
                Delegate[] invocationList = m_ActionInscriptionPageChangedCallBack.GetInvocationList();
                foreach (Delegate dele in invocationList)
                {
                    (dele as Action<IList<InscriptionPage>>)(list);
                }
            }
        }
        #endregion

        #region 功能函数

        /// <summary>
        /// 临时移除遗物（用于融合消耗，直到融合协议回应的时候调用<see cref="OnServerNotifyFusionInscription"/>），如果取消，则加回去
        /// </summary>
        /// <param name="item"></param>
        public void TempConsumeInscription(int InsInstanceID)
        {
            // Searches every subclass list for the instance ID; a match is staged only when its
            // Duration equals the prop's DurationLimited, so a worn item stays in the owned
            // dictionary.
            foreach (int SubClassKey in mDicPlayerOwnInscription.Keys)
            {
                List<InscriptionItem> dataList = mDicPlayerOwnInscription[SubClassKey];
                for (int i = 0; i < dataList.Count;i++)
                {
                    if(dataList[i].InstanceID == InsInstanceID)
                    {
                        BattleProp itemInfo = dataList[i].PropItem;
                        if(itemInfo!=null && dataList[i].Duration == itemInfo.DurationLimited)
                        {//当前可以打磨修理的才能提交
                            // While scanning staging, a matching InstanceID ends the loop early,
                            // so j below Count means the item is already staged and nothing
                            // changes.
                            int j = 0;
                            int emptyItemIndex = -1;
                            bool bGetEmptyIndex = false;
                            for (; j < mListTempConsumeInscription.Count;++j)
                            {
                                if (mListTempConsumeInscription[j] != null)
                                {
                                    if (mListTempConsumeInscription[j].InstanceID == InsInstanceID)
                                        break;
                                    // A slot with InstanceID 0 was freed by
                                    // CancelOneTempConsumeInscription; only the first such slot is
                                    // remembered, and null entries are skipped.
                                    if (mListTempConsumeInscription[j].InstanceID == 0 && !bGetEmptyIndex)
                                    {
                                        emptyItemIndex = j;
                                        bGetEmptyIndex = true;
                                    }
                                }
                            }
                            // Example: staging holds [id 7, id 0, id 9] and id 12 is staged, so
                            // the loop runs to the end with emptyItemIndex 1, and the entry at
                            // index 1 receives id 12's data.
                            if (j >= mListTempConsumeInscription.Count)
                            {
                                if(emptyItemIndex >= 0)
                                {
                                    // The freed slot object is kept at its index and overwritten
                                    // with the owned item's data; with no freed slot the owned
                                    // object itself is appended.
                                    mListTempConsumeInscription[emptyItemIndex].CopyNewInscriptionItem(mDicPlayerOwnInscription[SubClassKey][i]);
                                }
                                else
                                {
                                    mListTempConsumeInscription.Add(mDicPlayerOwnInscription[SubClassKey][i]);
                                }
                                // The owned entry is removed by reference; the break just below
                                // stops the inner loop right after, so the shifted indices are not
                                // read again.
                                mDicPlayerOwnInscription[SubClassKey].Remove(mDicPlayerOwnInscription[SubClassKey][i]);
                                _OnNotifyPlayerOwnInscriptionChanged(false);
                            }
                            // This exits only the inner item loop; the outer loop still visits the
                            // remaining subclasses, where the same instance ID is compared again.
                            break;
                        }
                    }
                }
            }
        }
        
        /// <summary>
        /// 取消临时消耗的物品
        /// </summary>
        public void CancelTempConsumeInscription()
        {
            // Each staged entry that is not freed is returned to its subclass, taken here from
            // PropItem.SubClass; freed entries with InstanceID 0 are skipped.
            for (int i = 0; i < mListTempConsumeInscription.Count; i++)
            {
                if (mListTempConsumeInscription[i].InstanceID == 0)
                    continue;

                int subClass = mListTempConsumeInscription[i].PropItem.SubClass;
                int instanceid = mListTempConsumeInscription[i].InstanceID;
                if (mDicPlayerOwnInscription.ContainsKey(subClass))
                {
                    // The search covers all subclasses, so an item already back in the owned
                    // dictionary is not added a second time.
                    InscriptionItem prevItem = GetInscriptionItemByInstanceID(instanceid);
                    if (prevItem == null)
                    {
                        int instance = mListTempConsumeInscription[i].InstanceID;
                        int id = mListTempConsumeInscription[i].ID;
                        // When the subclass list exists, a new item is built from only the
                        // instance and item IDs; any other fields come from that constructor and
                        // not from the staged entry.
                        InscriptionItem newItem = new InscriptionItem(instance, id);
                        mDicPlayerOwnInscription[subClass].Add(newItem);
                    }
                }
                else
                {
                    // With no list for the subclass, the staged object itself is placed in a new
                    // list.
                    mDicPlayerOwnInscription.Add(subClass, new List<InscriptionItem>());
                    mDicPlayerOwnInscription[subClass].Add(mListTempConsumeInscription[i]);
                }
            }

            // Staging is emptied and listeners are told once that items were added, even when
            // every entry was freed and nothing moved.
            mListTempConsumeInscription.Clear();
            _OnNotifyPlayerOwnInscriptionChanged(true);
        }

        /// <summary>
        /// 取消一个已经被拖到侧面的遗物，放回原本的列表里面
        /// </summary>
        /// <param name="Index"></param>
        public void CancelOneTempConsumeInscription(int Index)
        {
            // Only an index at or past the end returns early; the entry at Index is later freed in
            // place rather than removed.
            if (mListTempConsumeInscription == null || Index >= mListTempConsumeInscription.Count)
                return;
            InscriptionItem curitem = mListTempConsumeInscription[Index];
            if (curitem != null)
	        {
		        int instanceID = curitem.InstanceID;
                // Freed entries (InstanceID 0) and entries whose item ID BattlePropManager does
                // not know are left untouched, and no event fires for them.
                if (instanceID > 0)
                {
                    // Here the subclass comes from a BattlePropManager lookup by item ID, not from
                    // the entry's PropItem as in CancelTempConsumeInscription.
                    BattleProp itemInfo = BattlePropManager.GetInstance().GetData(curitem.ID);
                    if (itemInfo != null)
                    {
                        int subClass = itemInfo.SubClass;
                        if (mDicPlayerOwnInscription.ContainsKey(subClass))
                        {
                            InscriptionItem prevItem = GetInscriptionItemByInstanceID(instanceID);
                            if (prevItem == null)
                            {
                                int instance = curitem.InstanceID;
                                int id = curitem.ID;
                                InscriptionItem newItem = new InscriptionItem(instance, id);
                                mDicPlayerOwnInscription[subClass].Add(newItem);
                            }
                        }
                        else
                        {
                            mDicPlayerOwnInscription.Add(subClass, new List<InscriptionItem>());
                            mDicPlayerOwnInscription[subClass].Add(mListTempConsumeInscription[Index]);
                        }
                        // The entry is freed by zeroing its InstanceID instead of being removed,
                        // so the other entries keep their positions; TempConsumeInscription
                        // refills it and the capacity checks count it as empty.
                        mListTempConsumeInscription[Index].InstanceID = 0;
                        _OnNotifyPlayerOwnInscriptionChanged(true);
                    }
                }
                
	        }
        }

        /// <summary>
        /// 把遗物临时装备到指定类型的第一个空位
        /// </summary>
        /// <param name="PageID"></param>
        /// <param name="type"></param>
        /// <param name="InstanceID"></param>
        public void SetTempEquipInscription(int PageID, int type, int InstanceID, bool bLeague = false)
        {
            // Lazy setup shared by the edit methods: 10 zeroed slots, then the page's saved IDs
            // copied in; an unknown page leaves all 10 slots empty.
            if (mTempEquipInscriptionArray == null)
            {
                mTempEquipInscriptionArray = new int[10];
                InscriptionPage curPage = GetInscriptionPageByID(PageID);
                if (curPage != null)
                {
                    int[] tempArray = curPage.EquipInscriptions;
                    for (int i = 0; i < tempArray.Length; i++)
                    {
                        mTempEquipInscriptionArray[i] = tempArray[i];
                    }
                }
            }
            if (mTempEquipInscriptionArray != null)
            {
                // Types are 1-based with three slots each. Example: type 2 gives fromIndex 3, and
                // with slots [5,0,0,7,0,8,0,0,0,0] and InstanceID 9, slot 4 is the first empty one
                // and receives 9.
                int fromIndex = (type - 1) * 3;
                int j = fromIndex;
                int emptyItemIndex = 0;
                bool bGetEmptyIndex = false;
                // The scan runs to the end of the array, not just to the end of this type's slots.
                // Only an empty slot within this type's three slots is taken, and nothing is
                // placed when none of them is empty.
                for (; j < mTempEquipInscriptionArray.Length; ++j)
                {
                    if (mTempEquipInscriptionArray[j] == InstanceID)
                        break;
                    if (mTempEquipInscriptionArray[j] == 0 && !bGetEmptyIndex && j < fromIndex + 3)
                    {
                        emptyItemIndex = j;
                        bGetEmptyIndex = true;
                    }
                }
                // An ID found anywhere in the array, even in another type's slots, stops the loop
                // early and blocks placement, so one instance fills at most one slot.
                if(j >= mTempEquipInscriptionArray.Length && bGetEmptyIndex)
                {
                    mTempEquipInscriptionArray[emptyItemIndex] = InstanceID;
                    InscriptionItem item = null;
                    // League pages look the item up in LeagueGemMgr and others in the owned
                    // dictionary; the item records this page as temp-equipped, which
                    // GetSameInscriptionItemList filters on.
                    if (bLeague)
                    {
                        item = leagueGemMgr.GetOwnGemItem(InstanceID);
                    }
                    else
                    {
                        item = GetInscriptionItemByInstanceID(InstanceID);

                    }
                    if (item != null)
                    {
                        item.AddTempEquipPage(PageID);
                    }
                }
            }
        }

        /// <summary>
        /// 临时拖动查看能装备到指定位置的遗物
        /// </summary>
        /// <param name="PageID"></param>
        /// <param name="Index"></param>
        /// <param name="InstanceID"></param>
        public void TempEquipInscription(int PageID,int Index,int InstanceID)
        {
            // Unlike SetTempEquipInscription, this writes the slot directly: there is no duplicate
            // or type check and no temp-page mark is added or removed for either ID.
            if (mTempEquipInscriptionArray == null)
            {
                mTempEquipInscriptionArray = new int[10];
                InscriptionPage curPage = GetInscriptionPageByID(PageID);
                if (curPage != null)
                {
                    int[] tempArray = curPage.EquipInscriptions;
                    for (int i = 0; i < tempArray.Length; i++)
                    {
                        mTempEquipInscriptionArray[i] = tempArray[i];
                    }
                }
            }
            // An index past slot 9 is ignored, leaving the array as it was.
            if(Index < mTempEquipInscriptionArray.Length)
            {
                mTempEquipInscriptionArray[Index] = InstanceID;
            }
        }
        /// <summary>
        /// 按页id查找指定遗物页对象
        /// </summary>
        /// <param name="pageID"></param>
        /// <returns></returns>
        public InscriptionPage GetInscriptionPageByID(int pageID)
        {
            // Linear search by PageID that returns the first match, or null when no page has that
            // ID.
            InscriptionPage page = null;
            for (int i = 0; i < mListInscriptionPage.Count; i++)
            {
                if (mListInscriptionPage[i].PageID == pageID)
                {
                    page = mListInscriptionPage[i];
                    break;
                }
            }
            return page;
        }
        public void EquipInscriptionPage(int pageID, int[] newSetting)
        {
            // Copies the new setting into the matching page; an unknown page ID does nothing.
            var page = mListInscriptionPage.Find(data => { return (data.PageID == pageID); });
            if (page != null)
            {
                page.CopyInscriptionPageSetting(newSetting);
            }
        }

        /// <summary>
        /// 临时移除遗物页里的指定遗物ID
        /// </summary>
        /// <param name="PageID"></param>
        /// <param name="Index"></param>
        public void TempRemoveOneInscriptionInPage(int PageID, int Index, bool bLeague = false)
        {
            // Builds the scratch array from the page first if needed, so removing from an
            // untouched page starts from its saved setting.
            if (mTempEquipInscriptionArray == null)
            {
                mTempEquipInscriptionArray = new int[10];
                InscriptionPage curPage = GetInscriptionPageByID(PageID);
                if (curPage != null)
                {
                    int[] tempArray = curPage.EquipInscriptions;
                    for (int i = 0; i < tempArray.Length; i++)
                    {
                        mTempEquipInscriptionArray[i] = tempArray[i];
                    }
                }
            }
            if (mTempEquipInscriptionArray != null && Index < mTempEquipInscriptionArray.Length)
            {
                // The ID leaving the slot is looked up in the league manager or in the owned
                // dictionary, and its temp mark for this page is dropped before the slot is
                // zeroed.
                InscriptionItem item = null;
                if (bLeague)
                {
                    item = InscriptionSystem.GetInstance().leagueGemMgr.GetOwnGemItem(mTempEquipInscriptionArray[Index]);
                }
                else
                {
                    item = GetInscriptionItemByInstanceID(mTempEquipInscriptionArray[Index]);
                }
                if (item != null)
                {
                    item.RemoveTempEquipPage(PageID);
                }
                mTempEquipInscriptionArray[Index] = 0;
            }
        }

        /// <summary>
        /// 取消遗物页的修改
        /// </summary>
        /// <param name="pageID"></param>
        public void CancelInscriptionPageModify(int pageID, bool bLeague = false)
        {
            // Undo works in two passes and then discards the scratch array. Example: saved
            // [4,5,0,...] and scratch [4,0,6,...]: 6 loses its mark for this page, 5 regains it,
            // and 4 is left alone.
            InscriptionPage curPage = GetInscriptionPageByID(pageID);
            // An unknown page returns early, and the scratch array is kept.
            if (curPage == null)
            {
                return;
            }
            int[] pageSetting = curPage.EquipInscriptions;
            if (mTempEquipInscriptionArray != null)
            {
                for (int i = 0; i < mTempEquipInscriptionArray.Length; i++)
                {
                    int instanceID = mTempEquipInscriptionArray[i];
                    int j = 0;
                    // An ID still present in the saved setting, including 0 when both have empty
                    // slots, was not added during the edit and keeps its mark.
                    for (; j < pageSetting.Length; j++)
                    {
                        if (pageSetting[j] == instanceID)
                        {
                            break;
                        }
                    }
                    if (j < pageSetting.Length)
                    {
                        continue;
                    }
                    //已经是之前没有的，则取消修改，放回包里。
                    InscriptionItem sourceItem = null;
                    if (bLeague)
                    {
                        sourceItem = InscriptionSystem.GetInstance().leagueGemMgr.GetOwnGemItem(mTempEquipInscriptionArray[i]);
                    }
                    else
                    {
                        sourceItem = GetInscriptionItemByInstanceID(mTempEquipInscriptionArray[i]);
                    }
                    if (sourceItem != null)
                    {
                        sourceItem.RemoveTempEquipPage(pageID);
                    }
                }
            }

            if (pageSetting != null && mTempEquipInscriptionArray != null)
            {
                // The second pass finds IDs that were in the saved setting but were removed during
                // the edit, and re-adds this page to their temp list.
                for (int i = 0; i < pageSetting.Length; i++)
                {
                    //pageSetting[i]是原来的，mTempEquipInscriptionArray是修改后的
                    var prevInstanceID = pageSetting[i];

                    var j = 0;
                    for (; j < mTempEquipInscriptionArray.Length; j++)
                    {
                        if (prevInstanceID == mTempEquipInscriptionArray[j])
                        {
                            break;
                        }
                    }

                    if (j < mTempEquipInscriptionArray.Length)
                    {
                        continue;
                    }

                    InscriptionItem curItem = null;
                    if (bLeague)
                    {
                        curItem = InscriptionSystem.GetInstance().leagueGemMgr.GetOwnGemItem(prevInstanceID);
                    }
                    else
                    {
                        curItem = GetInscriptionItemByInstanceID(prevInstanceID);
                    }
                    if (curItem != null)
                        curItem.AddTempEquipPage(pageID);
                }
            }
            // Dropping the array makes the next edit call copy the saved setting again.
            mTempEquipInscriptionArray = null;
        }

        /// <summary>
        /// 确认遗物页的修改
        /// </summary>
        /// <param name="PageID"></param>
        public void ConfirmInscriptionPageModify(int PageID, bool bLeague = false)
        {
            // Nothing is sent when the page is unknown or no edit has started; otherwise the page
            // ID is stored for the reply and the scratch array is kept until the equip result
            // arrives.
            var item = GetInscriptionPageByID(PageID);
            if (item != null)
            {
                CurrentInscriptionPageID = PageID;
                if (mTempEquipInscriptionArray != null)
                {
                    if (bLeague)
                    {
                        // League pages go through LeagueGemMgr's own update, and non-league pages
                        // through this class's main-protocol request.
                        leagueGemMgr.UpdateEquipInscriptionSetting(PageID, mTempEquipInscriptionArray);
                    }
                    else
                    {
                        UpdateEquipInscriptionSetting(PageID, mTempEquipInscriptionArray);
                    }
                }
            }
        }
        #endregion

        #region 协议响应
        /// <summary>
        /// 响应用户的遗物背包列表响应
        /// </summary>
        internal void OnServerNotifyGetUserInscriptionList(List<InscriptionItem> list)
        {
            // A null list returns without notifying; otherwise every non-null item is merged, and
            // listeners are told once after the loop.
            if (list == null)
            {
                return;
            }
            for (int i = 0; i < list.Count; i++)
            {
                InscriptionItem newItem = list[i];
                if (newItem != null)
                {
                    // Merging skips an instance ID already present in its subclass list, so
                    // reloading the same list adds no duplicates.
                    _AddNewInscriptionToPlayer(newItem);
                }
            }

            _OnNotifyPlayerOwnInscriptionChanged(true);
        }
        /// <summary>
        /// 遗物融合结果
        /// </summary>
        /// <param name="newInstanceID">新的遗物实例ID</param>
        /// <param name="newItemID">新的遗物物品ID</param>
        internal void OnServerNotifyFusionInscription(int newInstanceID, int newItemID)
        {
            // The result is applied only when the new item ID is known; the staged inputs were
            // already taken out of the owned dictionary when staged, so clearing staging drops
            // them for good.
            BattleProp newItem = BattlePropManager.GetInstance().GetData(newItemID);
            if (newItem != null)
            {
                InscriptionItem Item = new InscriptionItem(newInstanceID, newItemID);

                _AddNewInscriptionToPlayer(Item);
                _OnNotifyPlayerOwnInscriptionChanged(true);
                _ClearConsumeTempInscription();
            }
        }

        /// <summary>
        /// 遗物打磨结果
        /// </summary>
        /// <param name="newInstanceID">新的遗物实例ID</param>
        /// <param name="newItemID">新的遗物物品ID</param>
        internal void OnServerNotifyPolishInscription(int newInstanceID, int newItemID)
        {
            // The polish counter goes up before the item lookup, so it also counts results whose
            // item ID is unknown.
            polishMgr.polishCount += 1;
            BattleProp newItem = BattlePropManager.GetInstance().GetData(newItemID);
            if (newItem != null)
            {
                InscriptionItem Item = new InscriptionItem(newInstanceID, newItemID);

                _AddNewInscriptionToPlayer(Item);
                _OnNotifyPlayerOwnInscriptionChanged(true);
                _ClearConsumeTempInscription();

                // The UI event carries the new item ID and is raised only after the item has been
                // added and staging cleared.
                UILogicManager.GetInstance().RaiseUIEvent(UILogicEventDefine.EUILogicEvent.UILogicEvent_NotifyPolishInscriptionSuccess, newItemID);
            }
        }

        /// <summary>
        /// 请求购买新的遗物字段
        /// </summary>
        /// <param name="list">新购买的遗物列表</param>
        internal void OnServerNotifyBuyNewInscriptions(List<InscriptionItem> list)
        {
            if (list == null)
            {
                return;
            }
            // Listeners fire once per purchased item rather than once per batch, so three items
            // trigger three calls.
            for (int i = 0; i < list.Count; i++)
            {
                _AddNewInscriptionToPlayer(list[i]);
                _OnNotifyPlayerOwnInscriptionChanged(true);
            }
        }

        /// <summary>
        /// 背包中遗物装备结果
        /// </summary>
        /// <param name="result">结果，0为成功</param>
        internal void OnServerNotifyEquipInscriptionResult(int result)
        {
            // A nonzero result changes nothing, and the scratch array and pending page ID stay as
            // they are for a retry or cancel.
            if (result == 0)
            {
                InscriptionPage prevPage = GetInscriptionPageByID(CurrentInscriptionPageID);
                if(prevPage!=null)
                    prevPage.DisbandEquipGemBind();
                EquipInscriptionPage(CurrentInscriptionPageID, mTempEquipInscriptionArray);
                // Ending the edit state makes the next edit start from the newly saved setting.
                mTempEquipInscriptionArray = null;
                UILogicManager.GetInstance().RaiseUIEvent(UILogicEventDefine.EUILogicEvent.UILogicEvent_NotifyEquipInscriptionSuccess, null);
            }
        }

        /// <summary>
        /// 用户技能页
        /// </summary>
        /// <param name="list">遗物页列表</param>
        internal void OnServerNotifyPlayerOwnInscriptionPage(List<InscriptionPage> list)
        {
            if (list == null)
            {
                return;
            }
            // The same list instance is emptied and refilled; listeners are notified only when the
            // new list has pages, so an empty reply clears the list without an event.
            mListInscriptionPage.Clear();
            mListInscriptionPage.AddRange(list);
            if (list.Count > 0)
            {
                _NotifyInscriptionPageListChanged();
            }
        }

        /// <summary>
        /// 遗物修复
        /// </summary>
        /// <param name="result"></param>
        internal void OnServerNotifyRepairInscriptions(int result, List<int> repaitList)
        {
            // Durations are restored only when the result is 0, using the IDs the server returned
            // rather than the ones sent.
            if (result == 0)
            {
                RepairPlayerInscriptions(repaitList);
            }
        }

        /// <summary>
        /// 玩家拥有的新技能慈祥
        /// </summary>
        /// <param name="pageID"></param>
        internal void OnServerNotifyNewInscriptionPage(int pageID)
        {
            // The page is built from the name and league flag stored by ReqNewInscriptionPage and
            // appended without checking for an existing page ID.
            InscriptionPage newItem = new InscriptionPage(pageID);
            newItem.Name = strNewPageName;
            newItem.isLeague = mIsLeague;
            mListInscriptionPage.Add(newItem);
            _NotifyInscriptionPageListChanged();
        }

        /// <summary>
        /// 修改遗物页名称
        /// </summary>
        /// <param name="pageID"></param>
        internal void OnServerNotifyModifyInscriptionPageName(int pageID)
        {
            InscriptionPage prevPage = GetInscriptionPageByID(pageID);
            if (prevPage != null)
            {
                // An unknown page ID leaves the stored name unused and fires no event.
                prevPage.ModifyInscriptionPageName(strModifyPageName);
                _NotifyInscriptionPageListChanged();
            }
        }

        /// <summary>
        /// 清空融合栏里的遗物
        /// </summary>
        internal void _ClearConsumeTempInscription()
        {
            // Clears the staging list without putting anything back into the owned dictionary.
            mListTempConsumeInscription.Clear();
        }

        /// <summary>
        /// 修复背包里的遗物耐久
        /// </summary>
        /// <param name="list"></param>
        private void RepairPlayerInscriptions(List<int> list)
        {
            // Each owned item found gets its duration reset to its prop's DurationLimited; unknown
            // IDs are skipped, and no listener is notified.
            if (list == null)
            {
                return;
            }
            for (int i = 0; i < list.Count; i++)
            {
                InscriptionItem item = GetInscriptionItemByInstanceID(list[i]);
                if (item != null)
                {
                    int id = item.ID;
                    BattleProp battleProp = BattlePropManager.GetInstance().GetData(id);
                    if (battleProp != null)
                    {
                        item.Duration = battleProp.DurationLimited;
                    }
                }
            }
        }
        #endregion

        #region 业务逻辑
        /// <summary>
        /// 获取一个当前遗物页空余的下一个类型
        /// </summary>
        /// <param name="PageID"></param>
        /// <returns></returns>
        public int GetIndexTypeOfTempEquipArray(int PageID)
        {
            // Returns the 1-based type of the first empty slot, or 0 when all 10 are filled.
            // Example: slots 0 to 5 filled and slot 6 empty gives 6/3+1 = 3; only slot 9 empty
            // gives 4.
            int t = 0;
            if (mTempEquipInscriptionArray == null)
            {
                mTempEquipInscriptionArray = new int[10];
                InscriptionPage curPage = GetInscriptionPageByID(PageID);
                if (curPage != null)
                {
                    int[] tempArray = curPage.EquipInscriptions;
                    for (int i = 0; i < tempArray.Length; i++)
                    {
                        mTempEquipInscriptionArray[i] = tempArray[i];
                    }
                }
            }
            for (int i = 0; i < mTempEquipInscriptionArray.Length; i++)
            {
                if (mTempEquipInscriptionArray[i] == 0)
                {
                    t = i / 3 + 1;
                    break;
                }
            }
            return t;
        }
        /// <summary>
        /// 判断当前遗物页指定类型是否有空余
        /// </summary>
        /// <param name="PageID"></param>
        /// <param name="Type"></param>
        /// <returns></returns>
        public bool IsEquipInscriptionOfType(int PageID, int Type)
        {
            bool r = false;
            // As a side effect, this starts an edit session if none is open.
            _InitmTempEquipInscriptionArray(PageID);
            int fromIndex = (Type - 1) * 3;//每个种类索引开始范围
            // The end index is capped at 9. Example: type 2 checks slots 3 to 5; type 4 checks
            // only slot 9; type 5 or higher starts past 9, so the loop does not run and false is
            // returned.
            int toIndex = Type * 3 - 1 <= 9 ? Type * 3 - 1 : 9; //每个种类索引结束范围
            int i = fromIndex;
            for (; i <= toIndex; i++)
            {
                if (mTempEquipInscriptionArray[i] == 0)
                {
                    r = true;
                    break;
                }

            }
            if (i > toIndex)
            {
                r = false;
            }
            return r;
        }

        /// <summary>
        /// 获取融合栏中宝石的等级
        /// </summary>
        /// <returns></returns>
        public int GetLevelFromTempConsumeByType()
        {
            // Returns the spell level of the first staged entry that is not freed, or 0 when
            // staging is empty or holds only freed entries.
            int level = 0;
            if (mListTempConsumeInscription != null && mListTempConsumeInscription.Count > 0)
            {
                for (int i = 0; i < mListTempConsumeInscription.Count; i++)
                {
                    if (mListTempConsumeInscription[i].InstanceID > 0)
                    {
                        level = mListTempConsumeInscription[i].PropItem.SpellLevel;
                        break;
                    }
                }

            }
            return level;
        }

        /// <summary>
        /// 通过遗物实例id获取遗物对象
        /// </summary>
        /// <param name="instanceID"></param>
        /// <returns></returns>
        public InscriptionItem GetInscriptionItemByInstanceID(int instanceID)
        {
            // The break leaves only the inner loop; the remaining subclasses are still scanned, so
            // a later match would replace the earlier one. Returns null when nothing matches.
            InscriptionItem rItem = null;
            foreach (int intKey in mDicPlayerOwnInscription.Keys)
            {
                var itemList = mDicPlayerOwnInscription[intKey];
                for (int i = 0; i < itemList.Count; i++)
                {
                    if (itemList[i].InstanceID == instanceID)
                    {
                        rItem = itemList[i];
                        break;
                    }
                }
            }

            return rItem;
        }
        /// <summary>
        /// 判断融合栏是否还可以继续添加 融合栏是否为空
        /// </summary>
        /// <returns></returns>
        public bool IsAddToTempConsumeInFusion()
        {
            // True when fewer than 5 entries exist, or when any entry is freed. Example: 5 entries
            // with one at InstanceID 0 gives true; 5 entries all in use gives false.
            bool isAdd = false;
            if (mListTempConsumeInscription.Count < FUSION_INSCRIPTION_COUNT)
            {
                isAdd = true;
            }
            else
            {
                int i = 0;
                for (; i < mListTempConsumeInscription.Count; i++)
                {
                    if (mListTempConsumeInscription[i].InstanceID == 0)
                    {
                        isAdd = true;
                        break;
                    }
                }
                if (i >= mListTempConsumeInscription.Count)
                {
                    isAdd = false;
                }
            }
            return isAdd;
        }
        /// <summary>
        /// 判断融合栏是否还可以继续添加，拖入该位置，是否为空
        /// </summary>
        /// <returns></returns>
        public bool IsAddToTempConsumeInPolish()
        {
            // The same rule with a capacity of 1: an empty list or a single freed entry accepts an
            // item.
            bool isAdd = false;
            if (mListTempConsumeInscription.Count < POLISH_INSCRIPTION_COUNT)
            {
                isAdd = true;
            }
            else
            {
                int i = 0;
                for (; i < mListTempConsumeInscription.Count; i++)
                {
                    if (mListTempConsumeInscription[i].InstanceID == 0)
                    {
                        isAdd = true;
                        break;
                    }
                }
                if (i >= mListTempConsumeInscription.Count)
                {
                    isAdd = false;
                }
            }
            return isAdd;
        }
        /// <summary>
        /// 如果 赋值缓存数组
        /// </summary>
        /// <param name="PageID"></param>
        void _InitmTempEquipInscriptionArray(int PageID)
        {
            // Shared lazy setup for IsEquipInscriptionOfType; the other edit methods repeat the
            // same steps inline.
            if (mTempEquipInscriptionArray == null)
            {
                mTempEquipInscriptionArray = new int[10];
                InscriptionPage curPage = GetInscriptionPageByID(PageID);
                if (curPage != null)
                {
                    int[] tempArray = curPage.EquipInscriptions;
                    for (int i = 0; i < tempArray.Length; i++)
                    {
                        mTempEquipInscriptionArray[i] = tempArray[i];
                    }
                }
            }
        }

        /// <summary>
        /// 获取同种类型的遗物列表
        /// </summary>
        /// <param name="list"></param>
        /// <param name="bSift">bool 是否过滤已装备的 True:过滤已装备 False:不过滤已装备的</param>
        /// <param name="PageID">int 页签ID 为-1表示不过滤</param>
        /// <returns></returns>
        public List<SameInscriptionItem> GetSameInscriptionItemList(List<InscriptionItem> list,bool bSift,int PageID = -1)
        {
            // Groups items by item ID and Duration into a reused list, so the result is
            // overwritten by the next call. Example: ID 100 with durations 10, 10 and 7 makes two
            // groups, (100,10) with two items and (100,7) with one.
            if (list == null)
            {
                return null;
            }
            mListSameInscriptionItem.Clear();
            for (int i = 0; i < list.Count; i++)
            {
                InscriptionItem curItem = list[i];
                if (curItem != null)
                {
                    // bSift drops items equipped on any saved page, while a PageID of 0 or more
                    // drops items temp-marked for that page during an edit.
                    if (bSift && curItem.EquipCount > 0)//过滤装备状态的遗物
                        continue;
                    if (PageID >= 0 && curItem.TempEquipPageIDList.Contains(PageID))//过滤临时装备页面的遗物
                        continue;
                    if (mListSameInscriptionItem.Count > 0)
                    {
                        int j = 0;
                        for (; j < mListSameInscriptionItem.Count; j++)
                        {
                            if (mListSameInscriptionItem[j].ItemID == curItem.ID && mListSameInscriptionItem[j].Duration == curItem.Duration)
                            {
                                mListSameInscriptionItem[j].SameItemList.Add(curItem);
                                break;
                            }
                        }
                        // With no matching group found, a new group is started with this item; the
                        // else branch below does the same for the first item.
                        if (j >= mListSameInscriptionItem.Count)
                        {
                            SameInscriptionItem newSameItem = new SameInscriptionItem(curItem.ID,curItem.Duration);
                            newSameItem.AddItem(curItem);
                            mListSameInscriptionItem.Add(newSameItem);
                        }
                    }
                    else
                    {
                        SameInscriptionItem newSameItem = new SameInscriptionItem(curItem.ID, curItem.Duration);
                        newSameItem.AddItem(curItem);
                        mListSameInscriptionItem.Add(newSameItem);
                    }
                }
            }
            return mListSameInscriptionItem;
        }

        /// <summary>
        /// 获取列表中遗物的等级
        /// </summary>
        /// <returns></returns>
        public int GetMaxLevelOfOwnInscriptions()
        {
            // The highest SpellLevel among owned items, or 0 when none are owned.
            int level = 0;
            foreach (int intKey in  mDicPlayerOwnInscription.Keys)
            {
                var itemList = mDicPlayerOwnInscription[intKey];
                for (int i = 0; i < itemList.Count; i++)
                {
                    if (itemList[i].PropItem.SpellLevel > level)
                    {
                        level = itemList[i].PropItem.SpellLevel;
                    }
                }
            }
            return level;
        }
    

        /// <summary>
        /// 获取同一等级的遗物列表
        /// </summary>
        /// <param name="level"></param>
        /// <returns></returns>
        public Dictionary<int, List<InscriptionItem>> GetInscriptionListByLevel(int level)
        {
            // The result dictionary is reused and cleared on every call. Level 0 maps each key to
            // the owned dictionary's own lists, so changes made through them change the owned
            // data.
            mInscriptionListOfSubclass.Clear();
            if (level == 0)
            {
                foreach (int intKey in mDicPlayerOwnInscription.Keys)
                {
                    mInscriptionListOfSubclass.Add(intKey, mDicPlayerOwnInscription[intKey]);
                }
            }
            else
            {
                foreach (int subClassKey in mDicPlayerOwnInscription.Keys)
                {
                    List<InscriptionItem> itemList = mDicPlayerOwnInscription[subClassKey];
                    for (int i = 0; i < itemList.Count; i++)
                    {
                        // For other levels the items are regrouped into new lists by the subclass
                        // from BattlePropManager; items with unknown IDs or a different level are
                        // skipped.
                        BattleProp itemInfo = BattlePropManager.GetInstance().GetData(itemList[i].ID);
                        if (itemInfo != null && itemInfo.SpellLevel == level)
                        {
                            int itemSubClass = itemInfo.SubClass;
                            if (mInscriptionListOfSubclass.ContainsKey(itemSubClass))
                            {
                                mInscriptionListOfSubclass[itemSubClass].Add(itemList[i]);
                            }
                            else
                            {
                                mInscriptionListOfSubclass.Add(itemSubClass,new List<InscriptionItem>());
                                mInscriptionListOfSubclass[itemSubClass].Add(itemList[i]);
                            }
                        }
                    }
                }
            }
            return mInscriptionListOfSubclass;
        }

        /// <summary>
        /// 将遗物实例ID列表翻译过来
        /// </summary>
        /// <returns></returns>
        public List<int> GetInscriptionInstanceIDInInscriptionItemList(List<InscriptionItem> list)
        {
            // Returns a reused list, so a caller that keeps the result sees it replaced by the
            // next call; the order follows the input.
            mListInstanceID.Clear();
            for (int i = 0; i < list.Count; i++)
            {
                mListInstanceID.Add(list[i].InstanceID);
            }
            return mListInstanceID;
        }
        /// <summary>
        /// 获取固定等级的技能列表
        /// </summary>
        /// <param name="level"></param>1-5等级表示相应的，0表示空有的遗物
        /// <returns></returns>
        public List<InscriptionItem> GetGemListByLevel(int level, bool bIncludeEquip)
        {
            // Builds a new list on each call, empty when nothing matches. Level 0 takes every
            // item, other levels match ItemData.SpellLevel, and bIncludeEquip false skips items
            // with EquipCount above 0.
            List<InscriptionItem> gemList = null;
            if (mDicPlayerOwnInscription != null)
            {
                gemList = new List<InscriptionItem>();
                foreach (var itemList in mDicPlayerOwnInscription.Values)
                {
                    for (int i = 0; i < itemList.Count; i++)
                    {
                        if(!bIncludeEquip && itemList[i].EquipCount>0)
                            continue;
                        if (level == 0)
                        {
                            gemList.Add(itemList[i]);
                        }
                        else
                        {
                            BattleProp itemInfo = itemList[i].ItemData;
                            if(itemInfo!=null && itemInfo.SpellLevel == level)
                                gemList.Add(itemList[i]);
                        }
                    }
                }
            }
            return gemList;
        }
        /// <summary>
        /// 更新玩家背包或合成栏中的某个遗物数据
        /// </summary>
        /// <param name="InstanceID"></param>
        /// <param name="newItem"></param>
        public void ModifyPlayerOwnInscriptionInfo(int InstanceID, InscriptionItem newItem)
        {
            // Every item with this instance ID is overwritten in place, and the info listeners
            // fire once per match.
            foreach (int intKey in mDicPlayerOwnInscription.Keys)
            {
                var itemList = mDicPlayerOwnInscription[intKey];
                for (int i = 0; i < itemList.Count; i++)
                {
                    if (itemList[i].InstanceID == InstanceID)
                    {
                        mDicPlayerOwnInscription[intKey][i].CopyNewInscriptionItem(newItem);
                        _OnNotifyPlayerOwnInscriptionInfoChanged();
                    }
                }
            }
        }
        /// <summary>
        /// 更新修复完成的遗物
        /// </summary>
        /// <param name="InstanceID"></param>
        /// <param name="Duration"></param>
        public void ModifyPlayerOwnInscriptionDuration(int InstanceID, int Duration)
        {
            // Same search as above, applying ModifyDuration and notifying once per match.
            foreach (int intKey in mDicPlayerOwnInscription.Keys)
            {
                var itemList = mDicPlayerOwnInscription[intKey];
                for (int i = 0; i < itemList.Count; i++)
                {
                    if (itemList[i].InstanceID == InstanceID)
                    {
                        mDicPlayerOwnInscription[intKey][i].ModifyDuration(Duration);
                        _OnNotifyPlayerOwnInscriptionInfoChanged();
                    }
                }
            }
        }

        /// <summary>
        /// Items are keyed by PropItem.SubClass; an instance ID already in that subclass list is
        /// ignored, and a missing subclass gets a new list.
        /// </summary>
        internal void _AddNewInscriptionToPlayer(InscriptionItem newItem)
        {
            if (newItem != null)
            {
                if (mDicPlayerOwnInscription.ContainsKey(newItem.PropItem.SubClass))
                {
                    InscriptionItem prevItem = mDicPlayerOwnInscription[newItem.PropItem.SubClass].Find(data => { return (data.InstanceID == newItem.InstanceID); });
                    if (prevItem == null)
                    {
                        mDicPlayerOwnInscription[newItem.PropItem.SubClass].Add(newItem);
                    }
                }
                else
                {
                    mDicPlayerOwnInscription.Add(newItem.PropItem.SubClass, new List<InscriptionItem>());
                    mDicPlayerOwnInscription[newItem.PropItem.SubClass].Add(newItem);
                }
            }
        }

        /// <summary>
        /// Removes by instance ID within the item's subclass only; a null item or an unknown
        /// subclass does nothing, and no listener is notified.
        /// </summary>
        internal void _RemoveInscriptionFromPlayer(InscriptionItem Item)
        {
            if (Item != null && mDicPlayerOwnInscription.ContainsKey(Item.PropItem.SubClass))
            {
                var curItem = mDicPlayerOwnInscription[Item.PropItem.SubClass].Find(data => { return (data.InstanceID == Item.InstanceID); });
                if (curItem != null)
                {
                    mDicPlayerOwnInscription[Item.PropItem.SubClass].Remove(curItem);
                }
            }
        }
        #endregion

        #region 释放
        /// <summary>
        /// 释放
        /// </summary>
        public void Dispose()
        {
            // Clears the owned, staging, grouped and page collections, drops the list and info
            // listeners, then disposes the helper managers.
            mDicPlayerOwnInscription.Clear();
            mListTempConsumeInscription.Clear();
            mInscriptionListOfSubclass.Clear();
            mListInscriptionPage.Clear();
            m_ActionOwnInscriptionListCallBack = null;
            m_ActionOwnInscrptionInfoCallBack = null;

            if (polishMgr != null)
            {
                polishMgr.Dispose();
            }
            if (fusionMgr != null)
            {
                fusionMgr.Dispose();
            }
            if (mLeagueGemMgr != null)
            {
                mLeagueGemMgr.Dispose();
            }
        }
        #endregion

        #region GemPolishMgr
        /// <summary>
        /// 打磨管理工具
        /// </summary>
        private GemPolishMgr mPolishMgr;

        /// <summary>
        /// 宝石打磨管理器
        /// </summary>
        public GemPolishMgr polishMgr
        {
            // Lazy creation without an Init call, unlike leagueGemMgr;
            // OnServerNotifyPolishInscription increments its polish counter.
            get
            {
                if (mPolishMgr == null)
                {
                    mPolishMgr = new GemPolishMgr();
                }

                return mPolishMgr;
            }
        }
        #endregion

        #region GemFusionMgr
        /// <summary>
        /// 融合管理器
        /// </summary>
        private GemFusionMgr mFusionMgr;

        /// <summary>
        /// 宝石融合管理器
        /// </summary>
        public GemFusionMgr fusionMgr
        {
            get
            {
                if (mFusionMgr == null)
                {
                    // Lazy creation on first access, with no Init call.
                    mFusionMgr = new GemFusionMgr();
                }

                return mFusionMgr;
            }
        }
        #endregion


        #region Lua
        /// <summary>
        /// 客户端获取遗物打磨需要的消耗
        /// </summary>
        /// <param name="level"></param>
        /// <param name="coinNum"></param>
        /// <param name="diamondNum"></param>
        public void GetPolishCostInClient(int level,out int coinNum,out int diamondNum)
        {
            // The Lua cost is computed first as the default; a single-mode price entry for this
            // gem level, when present, replaces both values.
            _GetPolishCost(level, out coinNum, out diamondNum);
            // the server's price table (polishMgr, GemPolishPrice2030) holds the price once it has come
            GemPolishModeInfo mode = polishMgr.GetPolishModeInfo(GemPolishMgr.PolishMode.One, false);
            // A missing mode or a missing level entry leaves the Lua or fallback values in place.
            GemPolishPriceInfo price = mode == null ? null : mode.GetPriceInfoByGemLevel(level);
            if (price != null)
            {
                coinNum = price.coinPrice;
                diamondNum = price.diamondPrice;
            }
        }

        /// <summary>
        /// 调用lua接口获取遗物打磨需要的
        /// </summary>
        /// <param name="level"></param>
        /// <param name="coinNum"></param>
        /// <param name="diamondNum"></param>
        void _GetPolishCost(int level, out int coinNum, out int diamondNum)
        {
            // The fallback is 0 coins and 999 diamonds, returned when the state is missing or the
            // Lua access throws.
            coinNum = 0;
            diamondNum = 999;
            if (mLuaState == null)
            {
                coinNum = 0;
                diamondNum = 999;
                return;
            }
            try
            {
                // Pushes the global and the level, reads integers at stack indices 1 and 2 as the
                // coin and diamond counts, then pops two values.
                mLuaState.GetGlobal(LUA_FUN_POLISHCOST);
                mLuaState.PushInteger(level);
                coinNum = mLuaState.ToInteger(1);
                diamondNum = mLuaState.ToInteger(2);
                // An exception is logged, and the out values keep whatever was assigned before it
                // was thrown.
                mLuaState.Pop(2);
            }
            catch (Exception ex)
            {
                DevDebug.LogError(string.Format("Invoke lua {0} function {1} failed {2}", LUA_FILE_PATH, LUA_FUN_POLISHCOST, ex));
            }

        }

        /// <summary>
        /// 调用lua接口获取遗物页的特效
        /// </summary>
        /// <param name="pageID"></param>
        /// <returns></returns>
        public int GetInscriptionPageEffectID(int pageID,int headFrameID)
        {
            // Returns 0 for an unknown page; otherwise the page's gem count and lowest gem level
            // are passed to Lua together with headFrameID.
            int effectID = 0;
            InscriptionPage page = GetInscriptionPageByID(pageID);
            if(page == null)
            {
                effectID = 0;
            }
            else
            {
                int InsNum = page.GetInscriptionNum();
                int lowestLevel = page.GetLowestLevel();
                effectID = _GetEffectID(InsNum,lowestLevel,headFrameID);
            }
            return effectID;
        }

        /// <summary>
        /// 调用lua接口获取遗物页的特效
        /// </summary>
        /// <param name="InsNum"></param>
        /// <param name="lowestLevel"></param>
        /// <returns></returns>
        private int _GetEffectID(int InsNum, int lowestLevel,int headFrameID)
        {
            // Returns 0 when the state is missing or the Lua access throws.
            int effectID = 0;
            if (mLuaState == null)
            {
                return 0;
            }
            try
            {
                mLuaState.GetGlobal(LUA_FUN_INS_EFFECT);
                mLuaState.PushInteger(InsNum);
                mLuaState.PushInteger(lowestLevel);
                mLuaState.PushInteger(headFrameID);

                // Reads the integer at stack index 1 after pushing the global and three arguments,
                // then pops one value.
                effectID = mLuaState.ToInteger(1);
                mLuaState.Pop(1);
            }
            catch (Exception ex)
            {
                DevDebug.LogError(string.Format("Invoke lua {0} function {1} failed {2}", LUA_FILE_PATH, LUA_FUN_INS_EFFECT, ex));
            }
            return effectID;
        }


        /// <summary>
        /// 获取购买新技能页所需钱数
        /// </summary>
        /// <param name="pageIndex">page</param>
        /// <param name="costType">1=diamond2/coin</param>
        public int NewGemPageCost(int pageIndex, int costType)
        {
            // The fallback cost is 999 when the state is missing; a thrown exception is logged and
            // leaves the cost at 999.
            int cost = 999;
            if (mLuaState == null)
            {
                return 999;
            }
            try
            {
                // Pushes the global, the page index and the cost type, reads the integer at stack
                // index 1, and pops one value.
                mLuaState.GetGlobal(LUA_FUN_NEW_GEM_PAGE);
                mLuaState.PushInteger(pageIndex);
                mLuaState.PushInteger(costType);
                cost = mLuaState.ToInteger(1);

                mLuaState.Pop(1);
            }
            catch (Exception ex)
            {
                DevDebug.LogError(string.Format("Invoke lua {0} function {1} failed {2}", LUA_FILE_PATH, LUA_FUN_NEW_GEM_PAGE, ex));
            }
            return cost;
        }

        public int GetMaxInscriptionLevel()
        {
            // The fallback of 5 matches MAX_GEM_LEVEL and is returned when the state is missing or
            // the Lua access throws.
            int maxLevel = 5;
            if (mLuaState == null)
            {
                return 5;
            }
            try
            {
                mLuaState.GetGlobal(Lua_Fun_GetInscriptionMaxLevel);
                // No argument is pushed; the integer at stack index 1 is read and one value is
                // popped.
                maxLevel = mLuaState.ToInteger(1);

                mLuaState.Pop(1);
            }
            catch (Exception ex)
            {
                DevDebug.LogError(string.Format("Invoke lua {0} function {1} failed {2}", LUA_FILE_PATH, Lua_Fun_GetInscriptionMaxLevel, ex));
            }
            return maxLevel;
        }
        #endregion

    }
}
