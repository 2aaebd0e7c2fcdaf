/*
 * Tracks clock-type operator activities and asks the server to refresh activity state when one of
 * them begins. InitData copies the ClockActivity items from PackageSystem's operatorActivityMgr.
 * It then registers a HallClockSystem callback at each future begin time, and that callback only
 * forwards to operatorActivityMgr.RequestUpdateActivityState. CheckActivityState marks which
 * unclaimed items fall inside their time window and notifies operatorActivityMgr item by item.
 * Dispose removes the clock callbacks and forgets the list, so ReInitData must run Dispose before
 * InitData.
 */
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using selneRo.GameLogic.ConfigFile;
using selneRo.GameLogic.Clock;
using selneRo.GameLogic.GameStrategy;
using selneRo.GameLogic.Helper;
using xGameUtility;

namespace selneRo.GameLogic.Others.PackageSystem
{
    public class ClockActivityMgr : IDisposable
    {
        /// <summary>
        /// Snapshot of the ClockActivity items taken by InitData; CheckActivityState uses only
        /// their IDs and looks each item up again.
        /// </summary>
        private List<OperatorActivityItemInfo> mActivityList = new List<OperatorActivityItemInfo>();
        private bool mHas;
        private bool mIsValid;
        private OperatorActivityInfo activity;
        /// <summary>
        /// Guards AddListener so clock callbacks are registered once per list; only Dispose resets
        /// it.
        /// </summary>
        private bool mAddListener;
        public ClockActivityMgr()
        {

        }

        public void InitData()
        {
            mActivityList.Clear();
            mActivityList.AddRange(TSingleton<PackageSystem>.GetInstance().operatorActivityMgr.GetItemInfoListByType((int)ActiveInfoType.ClockActivity));
            AddListener();
        }

        /// <summary>
        /// Dispose has to run first: it drops the callbacks for the old list and resets
        /// mAddListener, without which InitData would skip registering callbacks for the new list.
        /// </summary>
        public void ReInitData()
        {
            Dispose();       
            InitData();
        }

        //添加监听 开始时间
        private void AddListener()
        {
            if (mAddListener == false)
            {
                int count = mActivityList.Count;
                for (int i = 0; i < count; i++)
                {
                    OperatorActivityItemInfo info = mActivityList[i];
                    if(info != null && info.data != null)
                    {
                        // Only begin times strictly later than the current server time get a
                        // callback; activities that have already started get none.
                        if (DateTime.Compare(info.data.beginTime, ServerTime.CurServerTime) > 0)
                        {
                            TSingleton<HallClockSystem>.GetInstance().AddClockListener(info.data.beginTime, OnClockActivity);
                        }
                    }                   
                }
                mAddListener = true;
            }
        }
        //移除监听
        private void RemoveListener()
        {
            // Tries removal for every item with data, whatever its begin time, using the same
            // begin time and handler pair that AddListener registers.
            int count = mActivityList.Count;
            for(int i = 0; i < count; i++)
            {
                OperatorActivityItemInfo info = mActivityList[i];
                if (info != null && info.data != null)
                {
                    TSingleton<HallClockSystem>.GetInstance().RemoveClockListener(info.data.beginTime, OnClockActivity);
                }
            }      
        }
        
        //活动开始
        private void OnClockActivity(DateTime time)
        {
            // The fired time is not used; any begin time triggers the same full state request.
            RequestUpdateActivityState();
        }


        //请求更新活动状态
        private void RequestUpdateActivityState()
        {
            TSingleton<PackageSystem>.GetInstance().operatorActivityMgr.RequestUpdateActivityState();
        }

        //判断活动状态 是否在时间段内
        internal void CheckActivityState()
        {
            int count = mActivityList.Count;
            for (int i = 0; i < count; i++)
            {
                // Looks each item up by ID in operatorActivityMgr rather than using the snapshot
                // entry; an unknown ID or an item without data is skipped.
                OperatorActivityItemInfo info = TSingleton<PackageSystem>.GetInstance().operatorActivityMgr.GetItemInfoByID(mActivityList[i].ID);
                if(info != null && info.data != null)
                {
                    // Already-claimed items keep their state and send no notification.
                    if(info.isGotAward)
                    {
                        continue;
                    }
                    bool isIn = TimeHelper.IsInTime(ServerTime.CurServerTime, info.data.beginTime, info.data.endTime);
                    info.isGotAward = false;
                    info.isCanGet = isIn;
                    // The award list update and the changed notification run for every unclaimed
                    // item, whether or not its state changed.
                    TSingleton<PackageSystem>.GetInstance().operatorActivityMgr.UpdateGetAwardActivityList(info.ID, isIn);
                    TSingleton<PackageSystem>.GetInstance().operatorActivityMgr.OnNotifyActivityInfoChanged(info.ID);
                }
            }
        }

        public void Dispose()
        {
            // Listener removal must run before the list is cleared, since it walks the list to
            // find the begin times.
            RemoveListener();
            mActivityList.Clear();
            mAddListener = false;
        }
    }
}
