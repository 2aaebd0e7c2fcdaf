/*
 * Builds the client's view of operator activities from the server config and keeps their award
 * state in step with server notifications. InitData copies the config list into mDataList, and
 * ProcessDataList filters it by player tag and show window. The kept entries are grouped into one
 * OperatorActivityInfo per activityPage, and UpdateConfigFile then passes the still-shown list
 * back to the config manager. The OnServerNotify* handlers update item counters, keep
 * mCanGetAwardActivityList and the per-page notifiers consistent, and ask PackageSystem to
 * recompute its combined flag. Dispose clears all state and unsubscribes, so every rebuild runs
 * Dispose, then InitData, then AddListener.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UnityEngine.Events;
using xGameUtility;
using selneRo.GameLogic.ConfigFile;
using selneRo.GameLogic.GameStrategy;
using selneRo.GameLogic.Helper;
using selneRo.GameLogic.UILogic;
using selneRo.Project.Assets.Scripts.DataManager;
using selneRo.Project.Assets.Scripts.RemoteScript;

namespace selneRo.GameLogic.Others.PackageSystem
{
    /// <summary>
    /// 运营活动管理器
    /// </summary>
    public class OperatorActivityMgr : IDisposable
    {
        // 运营活动数据列表，从OperatorActivityConfig读取
        private List<DataManager.Others.OperatorActivityData> mDataList = new List<DataManager.Others.OperatorActivityData>();

        // 所有的运营活动列表
        private Dictionary<int, OperatorActivityInfo> mActivityDic = new Dictionary<int, OperatorActivityInfo>();

        // 符合时间、等级的活动列表
        private Dictionary<int, OperatorActivityInfo> mValidActivityDic = new Dictionary<int, OperatorActivityInfo>();

        // 仍在显示期内的活动数据列表
        private List<DataManager.Others.OperatorActivityData> mValidActivityList = new List<DataManager.Others.OperatorActivityData>();

        // 可领取奖励的活动列表
        private List<int> mCanGetAwardActivityList = new List<int>();

        // 类型：领取奖励红点状态
        private Dictionary<int, TSimpleNotifier<bool>> mGetAwardWarnDic = new Dictionary<int, TSimpleNotifier<bool>>();

        // 系统界面的红点
        private TSimpleNotifier<bool> mHasNewAcitivity = new TSimpleNotifier<bool>(false);

        // 创建角色时间--用来计算新春冲刺
        private int mCreateCharTime = 0;

        // 活动list改变回调
        private event UnityAction mActivityListChangedCallback = null;
        // 活动数据改变回调
        private event UnityAction<int> mActivityInfoChangedCallback = null;

        // 新鲜事判定的时间
        public static string newActivityDateTimeKey = "NewOperationActivityDateTime";
        // 新鲜事红点持续时间
        private DateTime mNewActivityDateTime = DateTime.MinValue;

        // 新春冲刺param
        private int mNewPlayerHonorValidTimeParam = 0;
        // StarLevel领取奖励类型
        public int intradayChargeActivityType = 9;

        /// <summary>
        /// Predicate for GetActivityInfoByFunc; the first page info for which it returns true is
        /// the result.
        /// </summary>
        public delegate bool ActivityInfoFilter(OperatorActivityInfo info);

        /// <summary>
        /// 所有活动列表
        /// </summary>
        public IDictionary<int, OperatorActivityInfo> activityDic
        {
            get
            {
                // Exposes the live dictionary keyed by activityPage, not a copy, so callers see
                // each rebuild in place.
                return mActivityDic;
            }
        }

        /// <summary>
        /// 可领取奖励的活动列表
        /// </summary>
        public IList<int> canGetAwardActivityList
        {
            get
            {
                // AsReadOnly wraps the list without copying, so the view follows later adds and
                // removes but cannot make them.
                return mCanGetAwardActivityList.AsReadOnly();
            }
        }

        /// <summary>
        /// 表示每个类型可领取奖励的提示状态
        /// </summary>
        public IDictionary<int, TSimpleNotifier<bool>> couldGetAwardWarn
        {
            get
            {
                // Live dictionary keyed by activityPage; entries are only created in
                // ProcessDataList and only cleared by Dispose, so a page's notifier outlives
                // rebuilds that drop the page.
                return mGetAwardWarnDic;
            }
        }

        /// <summary>
        /// 得到角色创建的时间
        /// </summary>
        public int createActorTime
        {
            get
            {
                // Zero or less means not loaded: the value is read from UserData and cached until
                // Dispose resets it; while UserData still reports zero, every access reads it
                // again.
                if (mCreateCharTime <= 0)
                {
                    mCreateCharTime = TSingleton<UserData>.GetInstance().charCreateTime;
                }
                return mCreateCharTime;
            }
        }

        /// <summary>
        /// 玩家荣耀归来有效时间参数--用来计算新春冲刺活动
        /// </summary>
        public int newPlayerHonorValidTime
        {
            get
            {
                // Cached the same way as createActorTime and reset to zero by Dispose, so the
                // param is fetched again after each rebuild.
                if (mNewPlayerHonorValidTimeParam <= 0)
                {
                    // 此Parame暂时为 7天
                    mNewPlayerHonorValidTimeParam = TSingleton<CommonLuaManager>.GetInstance().GetParam(CommonLuaManager.Param_NewPlayerSprint, 604800);
                }
                return mNewPlayerHonorValidTimeParam;
            }
        }

        /// <summary>
        /// 得到活动是否可领取奖励的通知器
        /// </summary>
        public TSimpleNotifier<bool> GetActivityGetAwardNotifier(int type)
        {
            // Returns null for a page that has had no valid entry since the last Dispose, so
            // callers must check for null.
            if (mGetAwardWarnDic.ContainsKey(type))
            {
                return mGetAwardWarnDic[type];
            }
            return null;
        }

        /// <summary>
        /// 是否有新活动
        /// </summary>
        public TSimpleNotifier<bool> hasNewActivity
        {
            get
            {
                return mHasNewAcitivity;
            }
        }

        /// <summary>
        /// 最新活动产生的时间
        /// </summary>
        public DateTime newActivityDateTime
        {
            private set
            {
                // Stored as DateTime.ToString text in the current culture; the getter parses it
                // back with TryParse under the same culture.
                PlayerPrefs.SetString(newActivityDateTimeKey, value.ToString());
            }

            get
            {
                string time;
                // A missing key yields the text of DateTime.MinValue, and a failed parse makes
                // TryParse set the field to MinValue, so either case reads as never.
                time = PlayerPrefs.GetString(newActivityDateTimeKey, DateTime.MinValue.ToString());
                DateTime.TryParse(time, out mNewActivityDateTime);
                return mNewActivityDateTime;
            }
        }

        /// <summary>
        /// 限时活动管理器，随着上面列表的更新会自动刷新，出于代码结构的考虑，由OperatorActiviryMgr包裹
        /// </summary>
        private ClockActivityMgr mClockMgr = null;
        public ClockActivityMgr clockActivityMgr
        {
            get
            {
                // Created on first access and then kept; Dispose only calls its Dispose, so
                // InitData reuses the same instance.
                if (mClockMgr == null)
                {
                    mClockMgr = new ClockActivityMgr();
                }
                return mClockMgr;
            }
        }

        // 外部逻辑

        /// <summary>
        /// 重新整理所有数据
        /// </summary>
        public void ReInit()
        {
            // Dispose also removes the event listeners, so they are added back after the rebuild.
            Dispose();
            InitData();
            AddListener();
        }

        internal void AddListener()
        {
            // mAddListener stops double subscription; RemoveListener resets it, so each Dispose
            // then AddListener pair leaves one subscription to each source.
            if (mAddListener == false)
            {
                TSingleton<UILogicManager>.GetInstance().AddEventListener(UILogicEventDefine.EUILogicEvent.UILogicEvent_NotifyOffsetTimeZoneChanged, OnOffsetTimeZoneChanged);
                TSingleton<UserTagSystem>.GetInstance().onFresh += OnFreshTagList;

                mAddListener = true;
            }
        }

        /// <summary>
        /// 初始化数据管
        /// </summary>
        internal void InitData()
        {
            // Works on its own list filled from the config manager's list; later UpdateDataList
            // merges go into this list, not into the config.
            mDataList.Clear();
            mDataList.AddRange(TSingleton<ServerConfigFileManager>.GetInstance().activityConfigMgr.dataList);
            ProcessDataList(mDataList);

            // Must follow ProcessDataList, which fills mValidActivityList, the list this hands to
            // RemoveInvalidConfig.
            UpdateConfigFile();

            if (clockActivityMgr != null)
            {
                clockActivityMgr.InitData();
            }
        }

        /// <summary>
        /// Rebuilds the page dictionary and the still-shown list from scratch; a null list leaves
        /// both untouched but still recomputes the new-activity flag.
        /// </summary>
        private void ProcessDataList(List<DataManager.Others.OperatorActivityData> list)
        {
            if (list != null)
            {
                mActivityDic.Clear();
                mValidActivityList.Clear();

                for (int i = 0, count = list.Count; i < count; i++)
                {
                    if (list[i] == null)
                    {
                        continue;
                    }

                    // 检查特殊条件
                    if (!IsValidNewPlayerHonor(list[i]))
                    {
                        continue;
                    }
                    // Both tag checks pass any entry without their tag, so only NewPlayerHonor and
                    // BackPlayer entries can be dropped here, and dropped entries are kept out of
                    // mValidActivityList too.
                    if (!IsValidOfComeBack(list[i]))
                    {
                        continue;
                    }

                    // Entries inside their show window go into both collections; other entries are
                    // kept only in mValidActivityList while their show end is unset or not yet
                    // past.
                    if (IsValidActivityItem(list[i]))
                    {
                        mValidActivityList.Add(list[i]);

                        int type = list[i].activityPage;
                        // 类型存在活动则添加，否则重新创建一个新的
                        if (mActivityDic.ContainsKey(type))
                        {
                            mActivityDic[type].AddItemInfo(list[i].ID);
                        }
                        else
                        {
                            // The first entry of a page also creates that page's award notifier;
                            // InitWarnNotifier keeps an existing one, so a page reuses its
                            // notifier across rebuilds.
                            mActivityDic.Add(type, new OperatorActivityInfo());
                            mActivityDic[type].AddItemInfo(list[i].ID);

                            InitWarnNotifier(type);
                        }
                    }
                    else if (list[i].showEndTime.Ticks == 0 || DateTime.Compare(list[i].showEndTime, ServerTime.CurServerTime) >= 0)
                    {
                        // Example: show begin tomorrow and show end next week fails
                        // IsValidActivityItem but lands here, so its config is kept while the page
                        // stays hidden.
                        mValidActivityList.Add(list[i]);
                    }
                }
            }

            // Runs after the dictionary is rebuilt, because it reads pages through
            // GetValidActivityDic.
            InitNewActivityState();
        }

        /// <summary>
        /// 创建类型：领取奖励红点状态
        /// </summary>
        private void InitWarnNotifier(int type)
        {
            if (!mGetAwardWarnDic.ContainsKey(type))
            {
                mGetAwardWarnDic.Add(type, new TSimpleNotifier<bool>(false));
            }
        }
        /// <summary>
        /// 计算并初始化是否当天有新活动
        /// </summary>
        internal void InitNewActivityState()
        {
            DateTime dt = ServerTime.CurServerTime;

            // The check is once per server day: when the date saved in PlayerPrefs is today, it
            // stops here.
            if (TimeHelper.IsSameDay(dt, newActivityDateTime))
            {
                hasNewActivity.Value = false;
                return;
            }

            Dictionary<int, OperatorActivityInfo> dic = GetValidActivityDic();
            if (dic != null)
            {
                foreach (var info in dic.Values)
                {//找到一个符合当前日期的活动
                    // Only the day of a valid page's beginTime matters, not the hour; the first
                    // match saves today and sets the ActiveProfileWarn setting.
                    if (info != null && TimeHelper.IsSameDay(dt, info.beginTime))
                    {
                        newActivityDateTime = dt;
                        hasNewActivity.Value = true;

                        // 打开活动界面，在tab的第一个活动上面显示活动更新
                        OpenActiveProfileWarn();
                        break;
                    }
                }
            }
            hasNewActivity.Value = false;
        }

        /// <summary>
        /// 活动的时间发生变化的通知
        /// </summary>
        /// <param name="param"></param>
        private void OnOffsetTimeZoneChanged(System.Object param)
        {
            // A time-zone change moves every show window, so all date filtering is rebuilt from
            // the config; the UI's callbacks are kept.
            UnityAction listChanged = mActivityListChangedCallback;
            UnityAction<int> infoChanged = mActivityInfoChangedCallback;
            Dispose();
            mActivityListChangedCallback = listChanged;
            mActivityInfoChangedCallback = infoChanged;
            InitData();
            // Dispose also unsubscribes this handler, so this AddListener is what keeps time-zone
            // events arriving after the rebuild.
            AddListener();
        }

        private void OnFreshTagList()
        {
            // Player tags decide NewPlayerHonor and BackPlayer eligibility, so the lists are
            // rebuilt when tags change; the UI's callbacks are kept.
            UnityAction listChanged = mActivityListChangedCallback;
            UnityAction<int> infoChanged = mActivityInfoChangedCallback;
            Dispose();
            mActivityListChangedCallback = listChanged;
            mActivityInfoChangedCallback = infoChanged;
            InitData();
            // Same sequence as the time-zone handler; without the final AddListener, later tag
            // refreshes would not reach this instance.
            AddListener();
        }

        public void OpenActiveProfileWarn()
        {
            // Stores 1 under ActiveProfileWarn; this class only ever sets it.
            TSingleton<SystemSettingManager>.GetInstance().SaveSetting(SettingDefine.ActiveProfileWarn, 1f);
        }

        /// <summary>
        /// 得到一个新的活动列表，将原先的替换
        /// </summary>
        internal void UpdateDataList(List<DataManager.Others.OperatorActivityData> list)
        {
            // Merges by ID: a known ID replaces its entry in place, a new one is appended, and IDs
            // absent from list keep their old data. Example: IDs 1,2 merged with 2,3 give 1, the
            // new 2, and 3.
            if (list == null)
            {
                return;
            }

            for (int i = 0, count = list.Count; i < count; i++)
            {
                var tmpData = list[i];
                int findIndex = mDataList.FindIndex(x => x.ID == tmpData.ID);
                if (findIndex >= 0)
                {
                    mDataList[findIndex] = tmpData;
                }
                else
                {
                    mDataList.Add(tmpData);
                }
            }

            // One rebuild after all merges; award IDs and page notifiers are kept, and unlike
            // InitData this neither calls UpdateConfigFile nor InitData on the clock manager.
            ProcessDataList(mDataList);
            clockActivityMgr.ReInitData();
        }

        private void UpdateConfigFile()
        {
            if (mValidActivityList == null)
            {
                return;
            }

            // Hands over the entries still inside or before their show window; what gets removed
            // is decided by the config manager.
            TSingleton<ServerConfigFileManager>.GetInstance().activityConfigMgr.RemoveInvalidConfig(mValidActivityList);
        }

        // 数据变化系列接口


        /// <summary>
        /// 向上级请求一次活动状态的更新
        /// </summary>
        public void RequestUpdateActivityState()
        {
            // Sends the sync opcode with a null payload and, in the same call, asks the clock
            // manager to recheck its state.
            TSingleton<NetManager>.GetInstance().SendToServerActivityProtcol((byte)ActivityProtocolOpcode.ActivityOpcode_Req_SyncInfo, null);
            clockActivityMgr.CheckActivityState();
        }

        /// <summary>
        /// 向上级请求领取物品
        /// </summary>
        public void RequestGetAward(int Id)
        {
            // Changes no local state; the item is marked got only by OnServerNotifyGetAwardResult
            // on success.
            TSingleton<NetManager>.GetInstance().SendToServerActivityProtcol((byte)ActivityProtocolOpcode.ActivityOpcode_Req_GetAward, Id);
        }

        internal void OnServerNotifyUpdateActivityState(int activityId, int finishCount, OperatorActivityState state)
        {
            // IDs not present in any built page, such as filtered-out entries, are ignored along
            // with their finish count.
            OperatorActivityItemInfo info = GetItemInfoByID(activityId);
            if (info != null)
            {
                info.finishNum = finishCount;

                if (state == OperatorActivityState.Got)
                {
                    info.isGotAward = true;
                    info.isCanGet = false;
                    // 将可领取的活动的ID从中删除
                    UpdateGetAwardActivityList(activityId, info.isCanGet);
                }
                else
                {
                    // 是否完成判定：用户完成数大于等于促成数即为完成
                    info.isGotAward = false;
                    // Example: conditionCount 5 with finishCount 3 is not claimable; finishCount 5
                    // or 6 is.
                    info.isCanGet = finishCount >= info.data.conditionCount;

                    // 将可领取的活动的ID加入到集合中
                    UpdateGetAwardActivityList(activityId, info.isCanGet);
                }

                // Fires for every known ID, even when the claimable state did not change.
                OnNotifyActivityInfoChanged(activityId);
            }
        }

        /// <summary>
        /// 处理领取现充活动奖励
        /// </summary>
        internal void OnServerNotifyIntradayChargeActivityState(bool bGot, int gotDays, int finishCount)
        {
            // Items on this page are consecutive days with day n at indexOfSameType n-1. Days up
            // to gotDays are marked got; only the next day, and only when bGot is false, takes
            // finishCount. Example: gotDays 2, bGot false, finishCount 30, conditionCount 30:
            // indices 0 and 1 are got, index 2 becomes claimable, and later ones are just marked
            // not got.
            var list = GetItemInfoListByPage(intradayChargeActivityType);
            if (list != null)
            {
                for (int i = 0, count = list.Count; i < count; i++)
                {
                    var info = list[i];
                    if (info != null)
                    {
                        if (info.data.indexOfSameType +1 <= gotDays)
                        {
                            info.isGotAward = true;
                            info.isCanGet = false;
                            UpdateGetAwardActivityList(info.ID, false);
                        }
                        else 
                        {
                            info.isGotAward = false;
                            // The equation reduces to indexOfSameType == gotDays, the first day
                            // not yet got.
                            if (!bGot && info.data.indexOfSameType + 1 == gotDays + 1)
                            {
                                info.finishNum = finishCount;
                                info.isCanGet = info.finishNum >= info.data.conditionCount;
                                UpdateGetAwardActivityList(info.ID,info.finishNum >= info.data.conditionCount);
                            }
                        }
                        // Every non-null item on the page raises a change notification, changed or
                        // not.
                        OnNotifyActivityInfoChanged(info.ID);
                    }
                }
            }
        }

        internal void OnServerNotifyGetAwardResult(int result, int id)
        {
            if (result == (int)OperatorResult.OR_Successed)
            {
                OperatorActivityItemInfo info = GetItemInfoByID(id);
                if (info != null)
                {
                    info.isGotAward = true;
                    info.isCanGet = false;
                    // The prop notice and list update happen only when the ID matches a built
                    // item.
                    TSingleton<UILogicManager>.GetInstance().NotifyAcquireProp();

                    // 将可领取的活动的ID从中删除
                    UpdateGetAwardActivityList(id, false);
                    OnNotifyActivityInfoChanged(id);
                }
            }
            else
            {
                // Any other result only shows the error for that code; item state stays as it was.
                TSingleton<UILogicManager>.GetInstance().ShowErrorMessage(result);
            }
        }

        /// <summary>
        /// 请求打开剧情活动页面
        /// </summary>
        public void RequestOpenStoryUrl()
        {
            TSingleton<NetManager>.GetInstance().SendToServerActivityProtcol((byte)ActivityProtocolOpcode.ActivityOpcode_Req_OperationBtnClicked, null);
        }

        internal void OnServerNotifyOpenStoryUrlResult(int result)
        {
            if (result == (int)OperatorResult.OR_Successed)
            {
                // 点击成功之后需要更新活动状态
                RequestUpdateActivityState();
            }
        }

        /// <summary>
        /// 更新表示可领取的活动的集合
        /// </summary>
        internal void UpdateGetAwardActivityList(int activityId, bool bCanGet)
        {
            // IDs with no config data in mDataList are ignored entirely, including the
            // PackageSystem refresh.
            DataManager.Others.OperatorActivityData data = GetDataByID(activityId);
            if (data != null)
            {
                // The list holds no duplicates: an ID is added only when absent and removed only
                // when present.
                int index = mCanGetAwardActivityList.FindIndex((find) =>
                {
                    return find == activityId;
                });

                if (bCanGet)
                {
                    if (index < 0)
                    {
                        mCanGetAwardActivityList.Add(activityId);
                        int type = data.activityPage;
                        if (mGetAwardWarnDic.ContainsKey(type))
                        {
                            // A page's flag goes true as soon as one of its IDs becomes claimable.
                            mGetAwardWarnDic[type].Value = true;
                        }
                    }
                }
                else
                {
                    if (index >= 0)
                    {
                        mCanGetAwardActivityList.RemoveAt(index);
                        int type = data.activityPage;
                        // Clearing needs every ID of that page gone, so the list is rescanned
                        // after the removal. Example: page 3 with IDs 10 and 11 claimable keeps
                        // its flag when 10 is removed and clears it when 11 is removed too.
                        if (mGetAwardWarnDic.ContainsKey(type) && HasGetAwardActivity(type) == false)
                        {
                            mGetAwardWarnDic[type].Value = false;
                        }
                    }
                }
                // Runs for every known ID, changed or not, so PackageSystem recomputes hasGotWarn
                // from the page flags.
                TSingleton<PackageSystem>.GetInstance().UpdateWarn();
            }
        }

        /// <summary>
        /// 是否存在的showId指向的画面产生的可领取奖励
        /// </summary>
        public bool HasGetAwardActivity(int page)
        {
            if (mCanGetAwardActivityList == null || mCanGetAwardActivityList.Count <= 0)
            {
                return false;
            }

            // Each listed ID needs a config lookup, so the cost is the list length times the
            // mDataList length.
            for (int i = 0, count = mCanGetAwardActivityList.Count; i < count; i++)
            {
                DataManager.Others.OperatorActivityData data = GetDataByID(mCanGetAwardActivityList[i]);
                if (data != null && page == data.activityPage)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// 得到运营活动的配置文件
        /// </summary>
        public DataManager.Others.OperatorActivityData GetDataByID(int id)
        {
            if (mDataList != null)
            {
                // Searches mDataList, which still holds entries that were filtered out of the page
                // dictionary.
                return mDataList.Find((data) => 
                {
                    return data.ID == id;
                });
            }
            
            return null;
        }

        /// <summary>
        /// 通过ID得到具体的活动子项
        /// 运营活动十分的随意，即使ID相同其内容也可能不相同
        /// 为了避免令人困惑的情况，必须先通过类型找到一个类型队列，再从中找到真正的活动
        /// </summary>
        public OperatorActivityItemInfo GetItemInfoByID(int id)
        {
            // Scans pages in dictionary order and returns the first item with the ID; an ID
            // filtered out in ProcessDataList gives null.
            if (mActivityDic != null)
            {
                foreach (var info in mActivityDic.Values)
                {
                    if (info != null)
                    {
                        var list = info.activityItemList;
                        if (list != null)
                        {
                            for (int i = 0, count = list.Count; i < count; i++)
                            {
                                if (list[i].ID == id)
                                {
                                    return list[i];
                                }
                            }
                        }
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// 通过类型得到活动的子活动列表
        /// </summary>
        public List<OperatorActivityItemInfo> GetItemInfoListByPage(int page)
        {
            // Returns the page's own list, not a copy; null when the page has no valid entries.
            if (mActivityDic.ContainsKey(page))
            {
                return mActivityDic[page].activityItemList;
            }

            return null;
        }

        public List<OperatorActivityItemInfo> GetItemInfoListByType(int type)
        {
            // Matches data.activityType across all pages, so one type can gather items from
            // several pages; always returns a new list, empty when nothing matches.
            List<OperatorActivityItemInfo> list = new List<OperatorActivityItemInfo>();

            System.Collections.IEnumerator it = mActivityDic.Values.GetEnumerator();
            while (it.MoveNext())
            {
                OperatorActivityInfo info = it.Current as OperatorActivityInfo;
                if (info != null)
                {
                    List<OperatorActivityItemInfo> child = info.activityItemList;
                    if (child != null)
                    {
                        for (int j = 0, count = child.Count; j < count; ++j)
                        {
                            if (child[j].data != null && child[j].data.activityType == type)
                            {
                                list.Add(child[j]);
                            }
                        }
                    }
                }
            }

            return list;
        }

        /// <summary>
        /// 验证所有的属于运营活动
        /// </summary>
        public Dictionary<int, OperatorActivityInfo> GetValidActivityDic()
        {
            // The same dictionary instance is cleared and refilled on every call, so an earlier
            // result changes under the caller holding it.
            mValidActivityDic.Clear();
            if (mActivityDic != null)
            {
                foreach (var info in mActivityDic.Values)
                {
                    if (info != null && info.isValid)
                    {
                        int key = info.activityPage;
                        mValidActivityDic.Add(key, info);
                    }
                }
            }

            return mValidActivityDic;
        }

        /// <summary>
        /// 检测当前日期是否适合显示活动
        /// </summary>
        public bool IsValidActivityItem(DataManager.Others.OperatorActivityData data)
        {
            // Decides by show times only; zero Ticks means no bound. Example: begin zero is shown
            // whatever the end; begin yesterday with no end is shown; begin yesterday, end
            // tomorrow is shown; begin tomorrow is hidden.
            DateTime showBeginTime = data.showBeginTime;

            // 如果showBeginTime为0，则显示时间为无限
            if (showBeginTime.Ticks == 0)
            {
                return true;
            }

            // 如果没有显示结束时间并且显示开始时间小于当前时间则为显示时间无限
            if (data.showEndTime.Ticks == 0 && DateTime.Compare(data.showBeginTime, ServerTime.CurServerTime) < 0)
            {
                return true;
            }

            // 如果显示开始时间大于当前时间小于显示结束时间则为符合显示的时间
            if (DateTime.Compare(data.showBeginTime, ServerTime.CurServerTime) < 0 &&
                DateTime.Compare(data.showEndTime, ServerTime.CurServerTime) > 0)
            {
                // Both bounds are strict, so at the exact begin or end instant the item is hidden.
                return true;
            }

            return false;
        }

        /// <summary>
        /// 检测当前等级是否符合-->是否符合新春冲刺，新虫冲刺只对玩家荣耀归来有效
        /// </summary>
        public bool IsValidNewPlayerHonor(DataManager.Others.OperatorActivityData data)
        {
            // NewPlayerHonor entries need the player's tag, server time inside the entry's begin
            // and end (zero means open), and server time between character creation and creation
            // plus newPlayerHonorValidTime seconds. Example: created at T with 604800 gives T to
            // T+604800s inclusive.
            if (data.tag == (int)DataManager.Others.OperatorActivityData.OperActTag.NewPlayerHonor)
            {
                if (TSingleton<UserTagSystem>.GetInstance().HaveTag(data.tag))
                {
                    DateTime curTime = ServerTime.CurServerTime;
                    DateTime btime = TimeHelper.GetTimeFromSeconds(createActorTime);
                    DateTime entime = btime.AddSeconds(newPlayerHonorValidTime);
                    if ((data.beginTime.Ticks == 0 || curTime.CompareTo(data.beginTime) >= 0) && (data.endTime.Ticks == 0 || curTime.CompareTo(data.endTime) <= 0)
                        && curTime.CompareTo(btime) >= 0 && curTime.CompareTo(entime) <= 0)
                    {
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                }
                else
                {
                    return false;
                }
            }
            // Entries with any other tag pass.
            return true;
        }

        /// <summary>
        /// 检测是否符合回归活动
        /// </summary>
        public bool IsValidOfComeBack(DataManager.Others.OperatorActivityData data)
        {
            // BackPlayer entries pass only when UserData.IsBackPlayer is true; other tags pass.
            if (data.tag == (int)DataManager.Others.OperatorActivityData.OperActTag.BackPlayer)
            {
                if (TSingleton<selneRo.Project.Assets.Scripts.DataManager.UserData>.GetInstance().IsBackPlayer())
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            return true;
        }


        /// <summary>
        /// 通过过滤条件来得到对应的活动
        /// </summary>
        public OperatorActivityInfo GetActivityInfoByFunc(ActivityInfoFilter filter)
        {
            if (filter == null)
            {
                return null;
            }

            // Null filters give null; when several pages pass, dictionary enumeration order
            // decides which is returned.
            foreach (var info in mActivityDic.Values)
            {
                if (filter(info) == true)
                {
                    return info;
                }
            }

            return null;
        }

        /// <summary>
        /// 查询是否已经开启某个类型的活动，不判定当前时间是否在开始和结束时间之间，由具体的页面自己判断
        /// </summary>
        public bool HaveActivityByType(DataManager.Others.ActivityType type)
        {
            // Checks page existence only, with no time test; any page whose types contain the
            // value counts.
            var found = GetActivityInfoByFunc(info =>
            {
                return info.types.Contains((int)type);
            });
            return found != null;
        }

        /// <summary>
        /// 注册和反注册操作
        /// </summary>
        /// <param name="callback"></param>
        public void AddActivityListChangedListener(UnityAction callback)
        {
            // Assigning first and combining afterwards matches += on a null field; removing a
            // callback never added leaves the field unchanged.
            if (mActivityListChangedCallback == null)
            {
                mActivityListChangedCallback = callback;
            }
            else
            {
                mActivityListChangedCallback += callback;
            }
        }

        public void RemoveActivityListChangedCallback(UnityAction callback)
        {
            if (mActivityListChangedCallback != null)
            {
                mActivityListChangedCallback -= callback;
            }
        }

        private void OnNotifyActivityListChanged()
        {
            if (mActivityListChangedCallback != null)
            {
                mActivityListChangedCallback();
            }
        }

        public void AddActivityInfoChangedListener(UnityAction<int> callback)
        {
            if (mActivityInfoChangedCallback == null)
            {
                mActivityInfoChangedCallback = callback;
            }
            else
            {
                mActivityInfoChangedCallback += callback;
            }
        }

        public void RemoveActivityInfoChangedListener(UnityAction<int> callback)
        {
            if (mActivityInfoChangedCallback != null)
            {
                mActivityInfoChangedCallback -= callback;
            }
        }

        internal void OnNotifyActivityInfoChanged(int id)
        {
            if (mActivityInfoChangedCallback != null)
            {
                // Invoked synchronously with the item ID by the server update, intraday update and
                // award result handlers.
                mActivityInfoChangedCallback(id);
            }
        }

        public bool IsActivityInPreheat(int activityType)
        {
            // The int is used as a page key into activityDic; a missing page counts as not in
            // preheat.
            if (activityDic.ContainsKey(activityType))
            {
                OperatorActivityInfo info = activityDic[activityType];
                return IsActivityInPreheat(info);
            }
            return false;
        }

        public bool IsActivityInPreheat(OperatorActivityInfo activityInfo)
        {
            if (activityInfo == null)
            {
                return false;
            }

            DateTime curTime = ServerTime.CurServerTime;
            DateTime time = activityInfo.beginTime;
            // Preheat means server time is still before the page's beginTime; at or after it the
            // result is false.
            if (curTime < time)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// 使用完后必须调用的释放函数，出于以后的需求放在公共接口
        /// </summary>
        public void Dispose()
        {
            // Clears every collection and cached value and cascades to the clock manager, but
            // keeps the clock manager instance and the hasNewActivity notifier object.
            mActivityDic.Clear();
            mValidActivityDic.Clear();
            mCanGetAwardActivityList.Clear();

            // Subscribers are dropped here, so UI must register again after ReInit; the time-zone
            // and tag refresh handlers keep them.
            mActivityListChangedCallback = null;
            mActivityInfoChangedCallback = null;

            // Old page notifiers leave the dictionary with any listeners still on them; the next
            // ProcessDataList creates new objects.
            mGetAwardWarnDic.Clear();

            // Listeners on hasNewActivity are removed, so UI that observed it must subscribe again
            // after a rebuild.
            mHasNewAcitivity.RemoveAllListener();
            mHasNewAcitivity.Clear();

            // Zeroing these makes the next access reload the creation time and the sprint param.
            mCreateCharTime = 0;
            mNewPlayerHonorValidTimeParam = 0;

            mDataList.Clear();

            if (mClockMgr != null)
            {
                mClockMgr.Dispose();
            }
            // Dispose unsubscribes; ReInit and the time-zone and tag refresh handlers subscribe
            // again after rebuilding.
            RemoveListener();
        }

        /// <summary>
        /// True while subscribed to the time-zone event and the tag refresh.
        /// </summary>
        bool mAddListener = false;
        private void RemoveListener()
        {
            mAddListener = false;
            TSingleton<UILogicManager>.GetInstance().RemoveEventListener(
                UILogicEventDefine.EUILogicEvent.UILogicEvent_NotifyOffsetTimeZoneChanged,
                OnOffsetTimeZoneChanged);
            TSingleton<UserTagSystem>.GetInstance().onFresh -= OnFreshTagList;
        }
    }

    /// <summary>
    /// 活动系统代管类
    /// </summary>
    public class PackageSystem : TSingleton<PackageSystem>, IDisposable
    {
        /// <summary>
        /// Sign-in kinds of a sign-in award state. Nothing is done with either kind, and no server
        /// value is known for them.
        /// </summary>
        public enum Type
        {
            Sgin = 1,
            CarnivalSgin = 2,
        }

        /// <summary>
        /// 运营活动管理器
        /// </summary>
        private OperatorActivityMgr mOperatorActivityMgr = null;
        public OperatorActivityMgr operatorActivityMgr
        {
            get
            {
                // Built on first access with AddListener then InitData, so readers always get an
                // initialised manager.
                if (mOperatorActivityMgr == null)
                {
                    mOperatorActivityMgr = new OperatorActivityMgr();
                    mOperatorActivityMgr.AddListener();
                    mOperatorActivityMgr.InitData();
                }

                return mOperatorActivityMgr;
            }
        }

        /// <summary>
        /// 每日任务管理器
        /// </summary>
        private EverydayTaskMgr mEveryDayTaskMgr = null;
        public EverydayTaskMgr everydayTaskMgr
        {
            get
            {
                if (mEveryDayTaskMgr == null)
                {
                    mEveryDayTaskMgr = new EverydayTaskMgr();
                    mEveryDayTaskMgr.AddListener();
                    mEveryDayTaskMgr.InitData();
                }

                return mEveryDayTaskMgr;
            }
        }

        /// <summary>
        /// 签到管理器
        /// </summary>
        private SignActivityMgr mSignActivityMgr = null;
        public SignActivityMgr signMgr
        {
            get
            {
                if (mSignActivityMgr == null)
                {
                    mSignActivityMgr = new SignActivityMgr();
                }

                return mSignActivityMgr;
            }
        }

        /// <summary>
        /// 国王管理器
        /// </summary>
        private KingsActivityMgr mKingsActivityMgr = null;
        public KingsActivityMgr kingsMgr
        {
            get
            {
                if (mKingsActivityMgr == null)
                {
                    mKingsActivityMgr = new KingsActivityMgr();
                    mKingsActivityMgr.InitData();
                }

                return mKingsActivityMgr;
            }
        }

        /// <summary>
        /// 首冲管理器
        /// </summary>
        private ChargeActivityMgr mChargeMgr = null;
        public ChargeActivityMgr chargeMgr
        {
            get
            {
                if (mChargeMgr == null)
                {
                    mChargeMgr = new ChargeActivityMgr();
                    mChargeMgr.Init();
                }

                return mChargeMgr;
            }
        }

        /// <summary>
        /// 警示标记
        /// </summary>
        private ActivityWarnMgr mWarnMgr = null;
        public ActivityWarnMgr warnMgr
        {
            get
            {
                if (mWarnMgr == null)
                {
                    mWarnMgr = new ActivityWarnMgr();
                }

                return mWarnMgr;
            }
        }

        /// <summary>
        /// 双倍管理器
        /// </summary>
        private DoubleActivityMgr mDoubleMgr = null;
        public DoubleActivityMgr doubleMgr
        {
            get
            {
                if (mDoubleMgr == null)
                {
                    mDoubleMgr = new DoubleActivityMgr();
                    mDoubleMgr.Init();
                }

                return mDoubleMgr;
            }
        }

        /// <summary>
        /// 剧情活动URL
        /// </summary>
        public string storyUrl { get; internal set; }

        /// <summary>
        /// 表示是否有奖励可领取
        /// </summary>
        private TSimpleNotifier<bool> mHasGotWarn = new TSimpleNotifier<bool>(false);
        public TSimpleNotifier<bool> hasGotWarn
        {
            get
            {
                return mHasGotWarn;
            }
        }

        public void Dispose()
        {
            // Each manager is read through its lazy property, so one not yet created is built and
            // initialised before its Dispose runs.
            if (operatorActivityMgr != null)
            {
                operatorActivityMgr.Dispose();
            }
            if (signMgr != null)
            {
                signMgr.Dispose();
            }
            if (kingsMgr != null)
            {
                kingsMgr.Dispose();
            }
            if (chargeMgr != null)
            {
                chargeMgr.Dispose();
            }

            if (warnMgr != null)
            {
                warnMgr.Dispose();
            }

            if (doubleMgr != null)
            {
                doubleMgr.Dispose();
            }

            if (everydayTaskMgr != null)
            {
                everydayTaskMgr.Dispose();
            }
        }

        internal void UpdateWarn()
        {
            // Combines sign, operator and charge flags; a change in any source shows only after
            // UpdateWarn is called, as UpdateGetAwardActivityList does.
            bool signBool = signMgr.monthSignAwardCanGet.Value || signMgr.AccumulateAwardCanGet.Value;
            bool operateBool = GetOperatorActivityAwardWarnState();
            bool chargeBool = chargeMgr.ChargeAwardCanGet.Value;

            mHasGotWarn.Value = signBool || operateBool || chargeBool ? true : false;
        }

        private bool GetOperatorActivityAwardWarnState()
        {
            if (operatorActivityMgr != null)
            {
                // True if any page flag is set; after Dispose the dictionary is empty and this
                // gives false.
                foreach (var tmp in operatorActivityMgr.couldGetAwardWarn.Values)
                {
                    if (tmp.Value == true)
                    {
                        return true;
                    }
                }
            }

            return false;
        }
    }
}
