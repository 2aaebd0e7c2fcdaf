/*
 * Keeps the daily task configuration, each task's progress and claim state, and the reward lists,
 * and tells listeners when they change. InitData or UpdateDataList load config rows into
 * mDataList, rebuild one EverydayTaskItemInfo per ID in dayTaskInfo and fire the list-changed
 * callback. Server notifications then set progress and claim flags per task, fire the per-task
 * callback and recompute onCanGetEverydayTaskAwardNotifier. Score and weekly rewards arrive as
 * ConfigManager configs after RequestEverydayTaskAwardConfig and are merged into TaskAwardList and
 * TaskWeekAwardList. ReInit runs Dispose, AddListener and InitData in that order.
 */
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using selneRo.DataManager.Others;
using selneRo.GameLogic.ConfigFile;
using selneRo.GameLogic.Others.Config;
using static selneRo.GameLogic.Others.Config.ConfigDefine;
using selneRo.Project.Assets.Scripts.DataManager;
using selneRo.Project.Assets.Scripts.RemoteScript;
using xGameUtility;


namespace selneRo.GameLogic.Others.PackageSystem
{
    public class EverydayTaskMgr : IDisposable
    {
        /// <summary>
        /// Config rows for the current task set; GetDataByID, and through it each item's data
        /// property, searches this list.
        /// </summary>
        private List<EverydayTaskData> mDataList = new List<EverydayTaskData>();
        private EverydayTaskInfo mDayTaskInfo = new EverydayTaskInfo();
        /// <summary>
        /// Holds the same rows as mDataList after ProcessDataList and is passed to
        /// RemoveInvalidConfig to prune the local config file.
        /// </summary>
        private List<EverydayTaskData> mValidEverydayTaskList = new List<EverydayTaskData>();
        /// <summary>
        /// Score rewards, one entry per ItemID; an update replaces the matching entry in place and
        /// a new ItemID is appended.
        /// </summary>
        public List<TaskAwardData> TaskAwardList = new List<TaskAwardData>();
        public List<WeekTaskAwardData> TaskWeekAwardList =new List<WeekTaskAwardData>();
        /// <summary>
        /// Items from the latest weekly reward claim only; each claim notification replaces the
        /// whole list.
        /// </summary>
        public List<WeekTaskAwardItemData> GainTaskWeekAwardList = new List<WeekTaskAwardItemData>();
        /// <summary>
        /// Starts at 100 and becomes the first entry's needScore once a non-empty EverydayTaskAward
        /// config arrives.
        /// </summary>
        public int NeedScoreGainAward = 100;

        public EverydayTaskInfo dayTaskInfo
        {
            get { return mDayTaskInfo; }
        }

        public void ReInit()
        {
            // Dispose clears the list-changed and info-changed callbacks, so the notification
            // fired by InitData reaches only listeners added after that. Dispose's RemoveListener
            // also resets the flag that AddListener checks, which is what lets it subscribe again.
            Dispose();
            AddListener();
            InitData();
        }
        
        /// <summary>
        /// Set by UpdateEverydayTaskCanGetState to whether any task can be claimed now.
        /// </summary>
        public TSimpleNotifier<bool> onCanGetEverydayTaskAwardNotifier = new TSimpleNotifier<bool>(false);
        private UnityAction mEverydayTaskListChangedCallback;

        private UnityAction<int> mGainEverydayWeekTaskAwardCallback;
        private UnityAction mGainEverydayTaskAwardCallback;


        private UnityAction<int> mEverydayTaskInfoChangedCallback;
        /// <summary>
        /// Public field invoked with the task ID when a claim succeeds, before the per-task changed
        /// callback.
        /// </summary>
        public UnityAction<int> onGetEverydayTaskAward; //UI listen

        private bool mAddListener;
        /// <summary>
        /// Bit masks for weekly reward entries: entry i counts as claimed when bit i of
        /// UserData.WeekAwardFlag is set, so the weekly config can have at most eight entries.
        /// </summary>
        int[] byteFlag = new int[]{1,2,4,8,16,32,64,128};

        internal void AddListener()
        {
            // Subscribes once; the flag is reset only by RemoveListener, not when the weekly
            // config handler unsubscribes itself.
            if (mAddListener == false)
            {
                TSingleton<ConfigManager>.GetInstance().onReceive += OnNotifyReceiveConfig;
                mAddListener = true;
            }
        }

 

        internal void InitData()
        {
            // Reloads from the client-side config and rebuilds the items, losing any progress held
            // on them, then empties TaskAwardList; the list-changed callback fires inside
            // ProcessDataList.
            mDataList.Clear();
            mDataList.AddRange(TSingleton<ServerConfigFileManager>.GetInstance().everydayTaskConfigMgr.dataList);
            ProcessDataList(mDataList);
            UpdateConfigFile();
            TaskAwardList.Clear();
        }

        public void RequestEverydayTaskAwardConfig()
        {
            // Both replies come back through OnNotifyReceiveConfig, so AddListener must have run
            // first.
            TSingleton<ConfigManager>.GetInstance().RequestConfig(ConfigType.EverydayTaskAward, false);
            TSingleton<ConfigManager>.GetInstance().RequestConfig(ConfigType.EverydayTaskWeekAward, false);
        }


        //根据活跃度配置 处理活跃度信息
        private void ProcessDataList(List<EverydayTaskData> list)
        {
            // Each call replaces all items with new ones, so finishNum, isGotAward and isCanGet go
            // back to defaults until the server reports them again, and duplicate IDs yield a
            // single item. A null list leaves the items as they are but still fires the
            // list-changed callback.
            if (list != null)
            {
                mValidEverydayTaskList.Clear();
                dayTaskInfo.everydayTaskItemList.Clear();
                int count = list.Count;
                for (int i = 0; i < count; i++)
                {
                    mValidEverydayTaskList.Add(list[i]);
                
                    dayTaskInfo.AddItemInfo(list[i].ID);
               
                }

            }

            OnNotifyEverydayTaskListChanged();
        }

        internal void UpdateDataList(List<EverydayTaskData> list)
        {
            // A null list changes nothing and fires no callback; otherwise the rows replace
            // mDataList and the items are rebuilt as in InitData, without touching TaskAwardList.
            if (list == null)
            {
                return;
            }
            mDataList.Clear();
            int count = list.Count;
            for (int i = 0; i < count; i++)
            {
                EverydayTaskData data = list[i];
                mDataList.Add(data);
            }
            ProcessDataList(mDataList);       
            UpdateConfigFile();
        }

        //更新 客户端 本地 配置
        private void UpdateConfigFile()
        {
            if (mValidEverydayTaskList == null)
            {
                return;
            }
            // Hands the current valid rows to everydayTaskConfigMgr.RemoveInvalidConfig so the
            // local config file follows the rows now in use.
            TSingleton<ServerConfigFileManager>.GetInstance().everydayTaskConfigMgr.RemoveInvalidConfig(mValidEverydayTaskList);
        }

        //请求这只 活动 状态
        public void RequestUpdateTaskState()
        {
            // Asks the server for the day task state, sending no arguments.
            TSingleton<NetManager>.GetInstance().SendToServerActivityProtcol((int)SActivityOperation.RequestDayNightTask, null);
        }

        //通知活动状态 改变
        internal void OnServerNotifyUpdateActivityState(int activityId, int finishCount, byte state)
        {

            // An ID with no item is ignored and no callback fires.
            var info = GetItemInfoByID(activityId);
            if (info != null)
            {
                
                info.finishNum = finishCount;

                // State 1 marks the reward as claimed. Any other value makes the task claimable
                // once finishCount reaches the row's conditionCount: with conditionCount 3,
                // finishCount 3 gives isCanGet true and finishCount 2 gives false. This branch
                // reads info.data, so the task's row must be in mDataList.
                if(state == 1)
                {
                    info.isGotAward = true;
                    info.isCanGet = false;
                }
                else
                {
                    info.isGotAward = false;
                    info.isCanGet = finishCount >= info.data.conditionCount;
                }

                // The per-task callback runs before the aggregate flag is recomputed.
                OnNotifyEverydayTaskInfoChanged(activityId);

                //处理 完成 可领取
                UpdateEverydayTaskCanGetState();
            }
        }

        internal void OnServerNotifyTaskAwardList(List<TaskAwardData> list)
        {
            if (list == null)
            {
                return;
            }
            int count = list.Count;
            for (int i = 0; i < count; i++)
            {
                var data = list[i];

                // Keyed by ItemID; if the incoming list repeats an ItemID, the later entry wins.
                int id = TaskAwardList.FindIndex(x => x.ItemID == data.ItemID);
                if (id >= 0)
                {
                    TaskAwardList[id] = data;
                }
                else
                {
                    TaskAwardList.Add(data);
                }
            }
        }
        

        internal void OnServerNotifyWeekTaskAwardList(List<WeekTaskAwardData> list)
        {
            if (list == null)
            {
                return;
            }
            int count = list.Count;

            for (int i = 0; i < count; i++)
            {
                var data = list[i];

                // Same merge as the score rewards, keyed by ID instead of ItemID.
                int id = TaskWeekAwardList.FindIndex(x => x.ID == data.ID);
                if(id >= 0)
                {
                    TaskWeekAwardList[id] = data;
                }
                else
                {
                    TaskWeekAwardList.Add(data);
                }
            }
        }

        internal void OnServerNotifyGainWeekTaskAwardList(List<WeekTaskAwardItemData> list,int ID)
        {
            if (list == null)
            {
                return;
            }
            // The claimed items replace the previous claim's items completely.
            GainTaskWeekAwardList.Clear();
            int count = list.Count;

            for (int i = 0; i < count; i++)
            {
                var data = list[i];
                GainTaskWeekAwardList.Add(data);
            }
            //处理领取过的奖励状态
            for(int i = 0; i < TaskWeekAwardList.Count; i ++)
            {
                if (TaskWeekAwardList[i].ID == ID)
                {
                    // Copying the entry out, setting getState and storing it back updates the list
                    // even if WeekTaskAwardData is a struct, whose list indexer returns a copy.
                    var data=TaskWeekAwardList[i];
                    data.getState = true;
                    TaskWeekAwardList[i] = data;

                }
            }
            // Listeners receive the claimed weekly reward ID after both lists are updated.
            if(mGainEverydayWeekTaskAwardCallback != null)
            {
                mGainEverydayWeekTaskAwardCallback(ID);
            }
        }

        //响应配置回调
        private void OnNotifyReceiveConfig(ConfigType type)
        {
            if (type == ConfigType.EverydayTaskAward)
            {
                // The score list is built fresh from the config and then merged into
                // TaskAwardList.
                List<TaskAwardData> list = new List<TaskAwardData>();
                list.Clear();
                var configList = TSingleton<ConfigManager>.GetInstance().GetConfig(type);
                for(int i = 0; i < configList.Count; i++)
                {
                    TaskAwardData data = (TaskAwardData)configList[i];
                    list.Add(data);
                    // After entry 0, NeedScoreGainAward always equals list[0].needScore. With the
                    // default 100 and needScores 50 and 80, entry 0 sets it to 50; entry 1 differs
                    // from 50, so it is set to list[0] again, leaving 50.
                    if(NeedScoreGainAward != list[i].needScore)
                    {
                        NeedScoreGainAward = list[0].needScore;
                    }
                }
                OnServerNotifyTaskAwardList(list);
            }
            if (type == ConfigType.EverydayTaskWeekAward)
            {
                List<WeekTaskAwardData> list = new List<WeekTaskAwardData>();
                list.Clear();
                // The weekly reply ends the subscription, so configs of either type received
                // afterwards are ignored until RemoveListener and AddListener run again, as ReInit
                // does.
                TSingleton<ConfigManager>.GetInstance().onReceive -= OnNotifyReceiveConfig;
                var configList = TSingleton<ConfigManager>.GetInstance().GetConfig(type);
                for (int i = 0; i < configList.Count; i++)
                {
                    WeekTaskAwardData data = (WeekTaskAwardData)configList[i];

                    // Example: WeekAwardFlag 5, binary 101, marks entries 0 and 2 as claimed and
                    // entry 1 as not.
                    int result = TSingleton<UserData>.GetInstance().WeekAwardFlag & byteFlag[i];
                    data.getState = (result==0?false:true);
                    list.Add(data);
                }
                OnServerNotifyWeekTaskAwardList(list);
            }
        }

        public void RequestGetAward(int Id)
        {
            // Sends the ID with RequestGetWeekTaskAward; RequestGetWeekAward below differs only in
            // using RequestGetWeekAwardExtra.
            TSingleton<NetManager>.GetInstance().SendToServerActivityProtcol((int)SActivityOperation.RequestGetWeekTaskAward, new object[] { Id });
        }

        public void RequestGetWeekAward(int Id)
        {           
            TSingleton<NetManager>.GetInstance().SendToServerActivityProtcol((int)SActivityOperation.RequestGetWeekAwardExtra, new object[] { Id });
        }



        //请求领取 奖励
        public void RequestGetEverydayTaskAward(int activityId)
        {           
            // Only sends the claim request; no item flags change here.
            TSingleton<NetManager>.GetInstance().SendToServerActivityProtcol((int)SActivityOperation.RequestGetEverydayTaskAward, new object[] { activityId });
        }

        //领取 奖励 结果
        internal void OnServerNotifyGetAwardResult(int id)
        {
            // An unknown ID is ignored. Otherwise the task becomes claimed and not claimable, then
            // onGetEverydayTaskAward, the per-task callback and the aggregate update run in that
            // order.
            var info = GetItemInfoByID(id);
            if (info != null)
            {
                info.isGotAward = true;
                info.isCanGet = false;
                if (onGetEverydayTaskAward != null)
                {
                    onGetEverydayTaskAward(id);
                }

                OnNotifyEverydayTaskInfoChanged(id);

                //处理 完成 可领取
                UpdateEverydayTaskCanGetState();
            }
        }

        //判断 是否 有 可领取 活动 
        private void UpdateEverydayTaskCanGetState()
        {
            // False when there are no items; true as soon as one item has isCanGet set.
            bool canGet = false;
            if (mDayTaskInfo != null)
            {
                List<EverydayTaskItemInfo> list = mDayTaskInfo.everydayTaskItemList;
                if (list != null)
                {
                    int count = list.Count;
                    for (int i = 0; i < count; i++)
                    {
                        if (list[i].isCanGet)
                        {
                            canGet = true;
                            break;
                        }
                    }
                }
            }

            onCanGetEverydayTaskAwardNotifier.Value = canGet;
        }


        public EverydayTaskData GetDataByID(int id)
        {
            if (mDataList != null)
            {
                // List.Find gives null when no row has the ID, which EverydayTaskItemInfo.data
                // treats as no row.
                return mDataList.Find((EverydayTaskData data) =>
                {
                    return data.ID == id;
                });
            }
            return null;
        }

        public EverydayTaskItemInfo GetItemInfoByID(int id)
        {
            if (mDayTaskInfo != null)
            {
                List<EverydayTaskItemInfo> list = mDayTaskInfo.everydayTaskItemList;
                if (list != null)
                {
                    int count = list.Count;
                    for (int i = 0; i < count; i++)
                    {
                        // Linear scan returning the first item with the ID; AddItemInfo keeps IDs
                        // unique.
                        if (list[i].ID == id)
                        {
                            return list[i];
                        }
                    }
                }
            }
            return null;
        }
        //添加 每日任务首相改变监听
        public void AddEverydayTaskListChangedListener(UnityAction callback)
        {
            // Listeners accumulate; adding the same one twice makes it run twice.
            if (mEverydayTaskListChangedCallback == null)
            {
                mEverydayTaskListChangedCallback = callback;
            }
            else
            {
                mEverydayTaskListChangedCallback = Delegate.Combine(mEverydayTaskListChangedCallback, callback) as UnityAction;
            }
        }

        //移除 每日任务列表首相改变监听
        public void RemoveEverydayTaskListChangedCallback(UnityAction callback)
        {
            if (mEverydayTaskListChangedCallback != null)
            {
                // Delegate.Remove drops the last matching occurrence and leaves null once no
                // listener remains.
                mEverydayTaskListChangedCallback = Delegate.Remove(mEverydayTaskListChangedCallback, callback) as UnityAction;
            }
        }

        //回调 每日任务列表首相改变监听
        private void OnNotifyEverydayTaskListChanged()
        {
            // Fired by ProcessDataList each time the item list is rebuilt.
            if (mEverydayTaskListChangedCallback != null)
            {
                mEverydayTaskListChangedCallback();
            }
        }

        //添加 每日任务 的 消息改变监听
        public void AddEverydayTaskInfoChangedListener(UnityAction<int> callback)
        {
            if (mEverydayTaskInfoChangedCallback == null)
            {
                mEverydayTaskInfoChangedCallback = callback;
            }
            else
            {
                mEverydayTaskInfoChangedCallback = Delegate.Combine(mEverydayTaskInfoChangedCallback, callback) as UnityAction<int>;
            }
        }

        //移除 每日 任务信息 改变监听
        public void RemoveEverydayTaskInfoChangedListener(UnityAction<int> callback)
        {
            if (mEverydayTaskInfoChangedCallback != null)
            {
                mEverydayTaskInfoChangedCallback = Delegate.Remove(mEverydayTaskInfoChangedCallback, callback) as UnityAction<int>;
            }
        }

        //回调每日任务 id 信息 改变
        internal void OnNotifyEverydayTaskInfoChanged(int id)
        {
            // Fired with a task ID after that task's progress or claim flags change.
            if (mEverydayTaskInfoChangedCallback != null)
            {
                mEverydayTaskInfoChangedCallback(id);
            }
        }

        public void AddGainEverydayTaskAwardListener(UnityAction callback)
        {
            if (mGainEverydayTaskAwardCallback == null)
            {
                mGainEverydayTaskAwardCallback = callback;
            }
            else
            {
                mGainEverydayTaskAwardCallback = Delegate.Combine(mGainEverydayTaskAwardCallback, callback) as UnityAction;
            }
        }

        public void RemoveGainEverydayTaskAwardListener(UnityAction callback)
        {
            if (mGainEverydayTaskAwardCallback != null)
            {
                mGainEverydayTaskAwardCallback = Delegate.Remove(mGainEverydayTaskAwardCallback, callback) as UnityAction;
            }
        }
        //添加监听
        public void AddGainEverydayWeekTaskAwardListener(UnityAction<int> callback)
        {
            // These weekly claim listeners run from OnServerNotifyGainWeekTaskAwardList with the
            // claimed ID.
            if (mGainEverydayWeekTaskAwardCallback == null)
            {
                mGainEverydayWeekTaskAwardCallback = callback;
            }
            else
            {
                mGainEverydayWeekTaskAwardCallback = Delegate.Combine(mGainEverydayWeekTaskAwardCallback, callback) as UnityAction<int>;
            }
        }

        public void RemoveGainEverydayWeekTaskAwardListener(UnityAction<int> callback)
        {
            if (mGainEverydayWeekTaskAwardCallback != null)
            {
                mGainEverydayWeekTaskAwardCallback = Delegate.Remove(mGainEverydayWeekTaskAwardCallback, callback) as UnityAction<int>;
            }
        }

        //回调监听
        internal void OnNotifyGainEverydayTaskAward()
        {
            // Runs the listeners added with AddGainEverydayTaskAwardListener.
            if (mGainEverydayTaskAwardCallback != null)
            {
                mGainEverydayTaskAwardCallback();
            }
        }

       


        public void Dispose()
        {
            // Only the list-changed and info-changed callbacks, mDataList and TaskAwardList are
            // cleared. The claim and weekly callbacks, onGetEverydayTaskAward, the weekly lists
            // and the existing items keep their values.
            mEverydayTaskListChangedCallback = null;
            mEverydayTaskInfoChangedCallback = null;           
            mDataList.Clear();
            TaskAwardList.Clear();
          
            RemoveListener();
        }

        private void RemoveListener()
        {
            // Unsubscribes and resets the flag so that AddListener subscribes again.
            TSingleton<ConfigManager>.GetInstance().onReceive -= OnNotifyReceiveConfig;
            mAddListener = false;
        }

        public delegate bool EverydayTaskFilter(EverydayTaskInfo info);
    }
}
