/*
 * Keeps the recruit task list in step with the server through the activity protocol. Config
 * arrives as a list through UpdateDataList, which orders it by task type and rebuilds one empty
 * progress entry per task. Server state and claim results then update those entries, the claimable
 * id set and the CanGetAwardTask notifier, and each changed task id goes to the info listeners.
 * Config must therefore be loaded before state updates arrive, because both the progress lookup
 * and the config lookup must find the task id.
 */
using System.Collections.Generic;
using xGameUtility;
using UnityEngine.Events;
using selneRo.Project.Assets.Scripts.RemoteScript;
using selneRo.GameLogic.Others.PackageSystem;
using selneRo.DataManager.Others;
using selneRo.GameLogic.UILogic;

namespace selneRo.GameLogic.Others.RecruitTaskSystem
{
    /// <summary>
    /// Holds the recruit task config and the per-task progress, plus a notifier that is true while
    /// any task has an unclaimed award.
    /// </summary>
    public class RecruitTaskMgr : System.IDisposable
    {
        public delegate bool RecruitTaskFilter(RecruitTaskInfo info);
        UnityAction mTaskListChangedCallback;
        UnityAction<int> mTaskInfoChangedCallback;
        /// <summary>
        /// Config entries in the order UpdateDataList builds. GetDataByID searches this list, and
        /// ProcessDataList creates progress entries in this same order.
        /// </summary>
        List<RecruitTaskData> mDataList = new List<RecruitTaskData>();
        /// <summary>
        /// Holds one progress entry per config id. ProcessDataList clears and refills it, and
        /// server updates modify entries in place.
        /// </summary>
        RecruitTaskInfo mDayTaskInfo = new RecruitTaskInfo();
        public TSimpleNotifier<bool> CanGetAwardTask = new TSimpleNotifier<bool>(false);
        /// <summary>
        /// Ids whose award can be claimed now. UpdateGetAwardTaskList keeps it free of duplicates
        /// and sets CanGetAwardTask from whether it is empty.
        /// </summary>
        List<int> mCanGetAwardTaskList = new List<int>();
        /// <summary>
        /// These three buckets are filled only while UpdateDataList runs, so that each type's
        /// entries stay together and keep their input order.
        /// </summary>
        List<RecruitTaskData> everydayTaskItemList = new List<RecruitTaskData>();
        List<RecruitTaskData> weekdayTaskItemList = new List<RecruitTaskData>();
        List<RecruitTaskData> permanentTaskItemList = new List<RecruitTaskData>();

        public RecruitTaskInfo dayTaskInfo
        {
            get
            {
                return mDayTaskInfo;
            }
        }
        /// <summary>
        /// Registered listeners are dropped by Dispose, so any view must add its listeners again
        /// after this call.
        /// </summary>
        public void ReInit()
        {
            Dispose();
            InitData();
        }
        internal void InitData()
        {
            mDataList.Clear();
        }
        void ProcessDataList(List<RecruitTaskData> list)
        {

            // A null list skips the reset, but list listeners are still notified.
            if (list != null)
            {
                // The progress entries are recreated empty here. Earlier finish counts and award
                // flags are lost until the server sends them again.
                dayTaskInfo.TaskItemList.Clear();
                mCanGetAwardTaskList.Clear();
                // The claimable set was just emptied, so the notifier is set false to keep it
                // matching the set.
                CanGetAwardTask.Value = false;
                for (int i = 0, imax = list.Count; i < imax; ++i)
                {
                    // Each config id gets a default progress entry, so progress order follows the
                    // grouped config order. Duplicate ids give duplicate entries, and
                    // GetItemInfoByID returns only the first.
                    dayTaskInfo.AddItemInfo(list[i].ID);
                }
            }
            OnNotifyTaskListChanged();
        }
        /// <summary>
        /// Rebuilds the config list grouped by type. Unknown types come first, then daily, then
        /// weekly, then permanent. The progress list is then rebuilt from that order, which resets
        /// all progress to its defaults.
        /// </summary>
        internal void UpdateDataList(List<RecruitTaskData> list)
        {
            // A null list leaves config and progress unchanged and fires no event.
            if (list == null)
            {
                return;
            }

            weekdayTaskItemList.Clear();
            everydayTaskItemList.Clear();
            permanentTaskItemList.Clear();
            // Tasks of unknown type are added straight to mDataList inside the loop, so they come
            // before the three typed groups appended after it.
            mDataList.Clear();
            for (int i = 0, imax = list.Count; i < imax; ++i)
            {
                RecruitTaskData data = list[i];
                switch ((RecruitTaskType)data.taskType)
                {
                    case RecruitTaskType.everydayRefresh:
                        everydayTaskItemList.Add(data);
                        break;
                    case RecruitTaskType.weekdayRefresh:
                        weekdayTaskItemList.Add(data);
                        break;
                    case RecruitTaskType.permanent:
                        permanentTaskItemList.Add(data);
                        break;
                    default:
                        mDataList.Add(data);
                        break;
                }
            }
            for (int i = 0; i < everydayTaskItemList.Count; i++)
            {
                mDataList.Add(everydayTaskItemList[i]);
            }
            for (int j = 0; j < weekdayTaskItemList.Count; j++)
            {
                mDataList.Add(weekdayTaskItemList[j]);
            }
            for (int k = 0; k < permanentTaskItemList.Count; k++)
            {
                mDataList.Add(permanentTaskItemList[k]);
            }
            // The reset and the list-changed event happen once per config update.
            ProcessDataList(mDataList);
        }

        public void RequestUpdateTaskState()
        {
            // Asks the server for the current task states. The message carries no payload.
            NetManager.GetInstance().SendToServerActivityProtcol((int)OperatorActivityProtocol.CS_OPEN_ACTIVITY, null);
        }

        public void RequestUpdateTaskConfig()
        {
            NetManager.GetInstance().SendToServerActivityProtcol((int)OperatorActivityProtocol.CS_GET_ACTIVE_TYPE, null);
        }
        public void RequestGetAward(int Id)
        {
            // The task id is the only payload of the claim request. State changes only when a
            // result comes back.
            NetManager.GetInstance().SendToServerActivityProtcol((int)OperatorActivityProtocol.CH_AEARD_REQ, Id);
        }

        /// <summary>
        /// Updates for task ids missing from the progress list are ignored. A task becomes
        /// claimable once its finish count reaches the config's condition count, for example 3 of
        /// 3.
        /// </summary>
        internal void OnServerNotifyUpdateTaskState(int TaskId , int finishCount , OperatorActivityState state)
        {
            RecruitTaskItemInfo data = GetItemInfoByID(TaskId);
            if (data != null)
            {
                data.finishNum = finishCount;
                // A task in the Got state leaves the claimable set whatever its finish count is.
                if (state == OperatorActivityState.Got)
                {
                    data.isGotAward = true;
                    data.isCanGet = false;
                    UpdateGetAwardTaskList(TaskId, data.isCanGet);
                }
                else
                {
                    data.isGotAward = false;
                    // data.data must resolve to a config entry here, otherwise this line throws.
                    data.isCanGet = finishCount >= data.data.conditionCount;
                    UpdateGetAwardTaskList(TaskId, data.isCanGet);
                }
                // The entry's own config object is written back into every config slot with this
                // id.
                UpdateNewDataList(TaskId, data.data);
                // The entry is stored in the progress list first, so listeners that receive the id
                // read the updated values.
                dayTaskInfo.UpdateItemInfo(TaskId, data);
                OnNotifyTaskInfoChanged(TaskId);
            }
        }

        /// <summary>
        /// Keeps a set of claimable task ids with no duplicates. CanGetAwardTask is true exactly
        /// while that set is not empty. Ids that are not in the config are ignored.
        /// </summary>
        internal void UpdateGetAwardTaskList(int taskId, bool bCanGet)
        {
            // Ids missing from the config list return here before the claimable set or the
            // notifier is touched.
            RecruitTaskData data = GetDataByID(taskId);
            if (data != null)
            {
                // FindIndex gives -1 when the id is not in the set. Adding only at -1 and removing
                // only at 0 or above prevents duplicates.
                int index = mCanGetAwardTaskList.FindIndex(find => find == taskId);
                if (bCanGet)
                {
                    if (index < 0)
                    {
                        mCanGetAwardTaskList.Add(taskId);
                    }
                }
                else
                {
                    if (index >= 0)
                    {
                        mCanGetAwardTaskList.RemoveAt(index);
                    }
                }

                // The notifier is assigned on every call, even when the set did not change.
                if (mCanGetAwardTaskList.Count > 0)
                {
                    CanGetAwardTask.Value = true;
                }
                else
                {
                    CanGetAwardTask.Value = false;
                }
            }
        }

        /// <summary>
        /// A result of 0 means success and marks the award as taken. Any other value is treated as
        /// an error code and shown to the user.
        /// </summary>
        internal void OnServerNotifyGetAwardResult(int result, int id)
        {
            if (result == 0)
            {
                // A success for an id with no progress entry changes nothing and fires no event.
                RecruitTaskItemInfo info = GetItemInfoByID(id);
                if (info != null)
                {
                    info.isGotAward = true;
                    info.isCanGet = false;
                    // If this was the last claimable task, CanGetAwardTask turns false here.
                    UpdateGetAwardTaskList(id, false);
                    dayTaskInfo.UpdateItemInfo(id, info);
                    OnNotifyTaskInfoChanged(id);
                }
            }
            else
            {
                // The nonzero result code is passed unchanged to the error display, and the task's
                // entry is left as it was.
                TSingleton<UILogicManager>.GetInstance().ShowErrorMessage(result);
            }
        }

        public RecruitTaskData GetDataByID(int id)
        {
            if (mDataList != null)
            {
                // Find returns the first entry with this id, or null when none matches.
                return mDataList.Find(data => data.ID == id);
            }
            return null;
        }
        /// <summary>
        /// A linear scan that returns the first matching entry, or null when the id is missing or
        /// the list is empty.
        /// </summary>
        public RecruitTaskItemInfo GetItemInfoByID(int id)
        {
            if (mDayTaskInfo != null)
            {
                List<RecruitTaskItemInfo> list = mDayTaskInfo.TaskItemList;
                if (list != null)
                {
                    for (int i = 0, imax = list.Count; i < imax; ++i)
                    {
                        if (list[i].ID == id)
                        {
                            return list[i];
                        }
                    }
                }
            }
            return null;
        }
        /// <summary>
        /// Every slot with a matching id is replaced, duplicates included. No slot is added when
        /// the id is absent.
        /// </summary>
        void UpdateNewDataList(int id, RecruitTaskData newData)
        {
            for (int i = 0; i < mDataList.Count; i++)
            {
                if (mDataList[i].ID == id)
                {
                    mDataList[i] = newData;
                }
            }
        }
        #region Event
        /// <summary>
        /// Combine does not check for duplicates, so a callback added twice runs twice per event.
        /// </summary>
        public void AddTaskListChangedListener(UnityAction callback)
        {
            if (mTaskListChangedCallback == null)
            {
                mTaskListChangedCallback = callback;
            }
            else
            {
                mTaskListChangedCallback = (UnityAction)System.Delegate.Combine(mTaskListChangedCallback, callback);
            }
        }
        public void RemoveTaskListChangedListener(UnityAction callback)
        {
            if (mTaskListChangedCallback != null)
            {
                // Remove takes out the last matching registration. The field becomes null when the
                // last callback is removed.
                mTaskListChangedCallback = (UnityAction)System.Delegate.Remove(mTaskListChangedCallback, callback);
            }
        }
        /// <summary>
        /// Listeners are called synchronously on the calling thread, after the progress list has
        /// been rebuilt.
        /// </summary>
        void OnNotifyTaskListChanged()
        {
            if (mTaskListChangedCallback != null)
            {
                mTaskListChangedCallback();
            }
        }
        public void AddTaskInfoChangedListener(UnityAction<int> callback)
        {
            if (mTaskInfoChangedCallback == null)
            {
                mTaskInfoChangedCallback = callback;
            }
            else
            {
                mTaskInfoChangedCallback = (UnityAction<int>)System.Delegate.Combine(mTaskInfoChangedCallback, callback);
            }
        }
        public void RemoveTaskInfoChangedListener(UnityAction<int> callback)
        {
            if (mTaskInfoChangedCallback != null)
            {
                mTaskInfoChangedCallback = (UnityAction<int>)System.Delegate.Remove(mTaskInfoChangedCallback, callback);
            }
        }
        /// <summary>
        /// Listeners receive only the task id and must read the entry through GetItemInfoByID.
        /// </summary>
        internal void OnNotifyTaskInfoChanged(int id)
        {
            if (mTaskInfoChangedCallback != null)
            {
                mTaskInfoChangedCallback(id);
            }
        }
        #endregion

        /// <summary>
        /// Leaves the progress list and claimable set as they are. Only listeners and config are
        /// cleared.
        /// </summary>
        public void Dispose()
        {
            mTaskListChangedCallback = null;
            mTaskInfoChangedCallback = null;

            // Config lookups fail after this call, so OnServerNotifyUpdateTaskState throws for a
            // still-listed entry that is not claimed whose config entry is not held in data.data,
            // and claimable updates are skipped until UpdateDataList runs again.
            mDataList.Clear();
        }
    }

}
