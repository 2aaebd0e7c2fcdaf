/*
 * Fires callbacks at given server-clock times. AddClockListener combines listeners per time in
 * mEventDict and records each time once in mClockList. FixUpdate must be called repeatedly; about
 * once per second of Unity time it advances a second counter and runs CheckClock. CheckClock picks
 * the earliest clock not yet past and polls it every 3600, 60 or 1 seconds, depending on how far
 * away it is. A poll that lands on the target, or up to three seconds after it, runs that time's
 * listeners and drops the time from the clock list; adding or removing a clock makes the target be
 * chosen again.
 */
using System;
using System.Collections.Generic;
using selneRo.GameLogic.Helper;
using selneRo.GameLogic.GameStrategy;
using xGameUtility;
using selneRo.Project.Assets.Scripts.DataManager;
using UnityEngine.Events;

namespace selneRo.GameLogic.Clock
{
    public class HallClockSystem : TSingleton<HallClockSystem>, IDisposable
    {
        private Dictionary<DateTime, UnityAction<DateTime>> mEventDict = new Dictionary<DateTime, UnityAction<DateTime>>();        
        private List<DateTime> mClockList = new List<DateTime>();    

        /// <summary>
        /// Seconds counted by FixUpdate; it is the base for poll intervals.
        /// </summary>
        private int mTimer = 0;
        /// <summary>
        /// Time.time at the last counted second.
        /// </summary>
        private float mDeltaTime = 0;
        readonly int secondPerHour = 3600;
        readonly int secondPerMinute = 60;

        /// <summary>
        /// Current poll interval in seconds; 0 means the target and interval must be recomputed.
        /// </summary>
        private int mCheckDeltaTime = 0;
        /// <summary>
        /// Value of mTimer at the last poll.
        /// </summary>
        private float mCheckClockTime = 0;

        //误差3秒内均认为可以通知
        readonly int lateSecond = 3;

        /// <summary>
        /// Earliest pending clock; the default DateTime means none was found.
        /// </summary>
        private DateTime mMinTime = new DateTime();

        public void AddClockListener(DateTime time, UnityAction<DateTime> listener)
        {
            if (mEventDict.ContainsKey(time))
            {
                mEventDict[time] = (UnityAction<DateTime>)Delegate.Combine(mEventDict[time], listener);
            }
            else
            {
                mEventDict.Add(time, listener);
            }

            AddClock(time);
        }

        public void RemoveClockListener(DateTime time, UnityAction<DateTime> listener)
        {
            if (mEventDict.ContainsKey(time))
            {
                mEventDict[time] = (UnityAction<DateTime>)Delegate.Remove(mEventDict[time], listener);
            }

            // The clock is removed only when no listeners remain for that time.
            if (!mEventDict.ContainsKey(time) || mEventDict[time] == null)
            {
                RemoveClock(time);
            }
        }

        private void RaiseClockListener(DateTime time)
        {
            if (mEventDict.ContainsKey(time) && (mEventDict[time] != null))
            {
                mEventDict[time](time);
            }
        }

        /// <summary>
        /// 添加定时器
        /// </summary>
        /// <param name="time"></param>
        private void AddClock(DateTime time)
        {
            if(mClockList.Contains(time))
            {
                return;
            }
            
            mClockList.Add(time);
            // Resetting the interval makes the next tick recompute the target, so a new clock
            // earlier than the current one is not missed during a long interval.
            mCheckDeltaTime = 0;
        }

        /// <summary>
        /// 移除定时器
        /// </summary>
        /// <param name="time"></param>
        private void RemoveClock(DateTime time)
        {
            mClockList.Remove(time);
            // The removed time may have been the target, so the target and the interval are both
            // cleared.
            mMinTime = new DateTime();
            mCheckDeltaTime = 0;
        }

        public void FixUpdate()
        {           
            // Time.time is Unity's scaled time, so this counter slows or stops with
            // Time.timeScale.
            if ((UnityEngine.Time.time - mDeltaTime) >= 1)
            {
                mDeltaTime = UnityEngine.Time.time;
                mTimer++;              

                CheckClock();
            }
        }

        private void CheckClock()
        {
            // Nothing is polled before a character ID is set; pending clocks simply wait.
            if (UserData.GetInstance().charId <= 0)
            {
                return;
            }

            if (mCheckDeltaTime == 0 && mClockList.Count > 0)
            {
                //找到离当前时间最近的时钟
                UpdateMinTime(true);
                mCheckDeltaTime = GetCheckDeltaTime(mMinTime, ServerTime.CurServerTime);
            }

            if (mCheckDeltaTime > 0)
            {
                // E.g. interval 60 with the last poll at mTimer 120 gives the next poll at 180.
                if (mTimer - mCheckClockTime >= mCheckDeltaTime)
                {
                    mCheckClockTime = mTimer;
                    // Fires on an exact match or up to lateSecond (3) seconds late, e.g. a
                    // 10:00:00 clock polled at 10:00:02 fires, but one polled at 10:00:04 does
                    // not.
                    if (ServerTime.CurServerTime == mMinTime || 
                        ( ServerTime.CurServerTime > mMinTime && (ServerTime.CurServerTime - mMinTime).TotalSeconds <= lateSecond))
                    {
                        RaiseClockListener(mMinTime);
                        RemoveClock(mMinTime);
                        mCheckDeltaTime = 0;
                    }
                    else if (mCheckDeltaTime > 1)
                    {
                        // A coarse check that was not on time recalculates the interval, e.g. from
                        // 3600 down to 60 once under an hour remains; at the one-second rate it
                        // keeps polling until the time has passed.
                        mCheckDeltaTime = 0;
                    }
                    else if (ServerTime.CurServerTime > mMinTime)
                    {
                        // More than three seconds past at one-second polling: the target is picked
                        // again, and UpdateMinTime(true) then skips this past time.
                        mCheckDeltaTime = 0;
                    }
                }            
            }
        }

        private void UpdateMinTime(bool bValide)
        {
            mMinTime = new DateTime();
            for (int i = 0, count = mClockList.Count; i < count; ++i)
            {
                DateTime time = mClockList[i];
                // With bValide, times earlier than now are skipped; if every clock is past,
                // mMinTime stays the default DateTime.
                if (bValide && System.DateTime.Compare(time, ServerTime.CurServerTime) < 0)
                {
                    continue;
                }

                if (mMinTime == new DateTime())
                {
                    mMinTime = time;
                    continue;
                }

                mMinTime = TimeHelper.MinDateTime(mMinTime, time);
            }
        }

        private int GetCheckDeltaTime(DateTime goalTime, DateTime curTime)
        {
            // A goal already past gives 0, so CheckClock tries again on the next tick.
            if (DateTime.Compare(curTime, goalTime) > 0)
            {
                return 0;
            }

            TimeSpan delta = goalTime - curTime;
            // Uses the Hours and Minutes components, not totals: e.g. 1h20m gives 3600, 45m10s
            // gives 60, 20s gives 1.
            if (delta.Hours > 0)
            {
                return secondPerHour;
            }

            if (delta.Minutes > 0)
            {
                return secondPerMinute;
            }

            return 1;
        }

        #region implement IDisposable

        public void Dispose()
        {
            mEventDict.Clear();

            mClockList.Clear();

            mTimer = 0;
            mCheckDeltaTime = 0;
            mMinTime = new DateTime();
            mCheckClockTime = 0;
            mDeltaTime = 0;
        }

        #endregion
    }
}
