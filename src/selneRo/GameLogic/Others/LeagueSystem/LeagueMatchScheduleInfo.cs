/*
 * Describes one day of a match schedule as a list of stages keyed by orderID. SetProcessInfo is
 * the only method here that adds or replaces a stage. The start and end properties and the lookups
 * scan the list in insertion order, which follows the order of updates rather than of times.
 */
using System;
using System.Collections.Generic;
using selneRo.GameLogic.Helper;

namespace selneRo.GameLogic.Others.LeagueSystem
{
    public class LeagueMatchScheduleInfo
    {
        private List<LeagueMatchProcessInfo> mProcessList = new List<LeagueMatchProcessInfo>();
        private DateTime mStartDateTime = new DateTime();
        public LeagueMatchScheduleInfo()
        {

        }

        /// <summary>
        /// 比赛日程的名称
        /// </summary>
        public string title
        {
            get;
            internal set;
        }
        /// <summary>
        /// 比赛举行的日期（只包含年月日）
        /// </summary>
        public DateTime date
        {
            get;
            internal set;
        }
        /// <summary>
        /// 比赛开始的时间
        /// </summary>
        public DateTime startTime
        {
            // Computed lazily and cached. Because of the >= comparison the loop keeps the earliest
            // start among the processes. A default DateTime means "not computed
            // yet", so it is recomputed until some process exists.
            get
            {
                // If any stage's start time is the default value, the scan ends on that value, so
                // the property returns it and rescans on every read.
                if (mStartDateTime == new DateTime())
                {
                    for (int i = 0, count = mProcessList.Count; i < count; i++)
                    {
                        if (mStartDateTime >= mProcessList[i].startTime || mStartDateTime == new DateTime())
                        {
                            mStartDateTime = mProcessList[i].startTime;
                        }
                    }
                }
                return mStartDateTime;
            }
        }
        /// <summary>
        /// 比赛结束时间
        /// </summary>
        public DateTime endTime
        {
            get
            {
                // Returns the latest end among the processes, or the date itself when there are none.
                DateTime end = new DateTime();
                for (int i = 0, count = mProcessList.Count; i < count; i++)
                {
                    if (end < mProcessList[i].endTime)
                    {
                        end = mProcessList[i].endTime;
                    }
                }
                // Also falls back to date when every stage's end time is the default value.
                return end == new DateTime() ? date : end;
            }
        }
        /// <summary>
        ///  客户端需要显示的状态
        /// </summary>
        public IList<LeagueMatchProcessInfo> processList
        {
            get { return mProcessList.AsReadOnly(); }

        }

        /// <summary>
        /// Returns the first stage in list order whose window contains time according to
        /// TimeHelper.IsInTime, or null; when windows overlap, the stage set earlier wins.
        /// </summary>
        public LeagueMatchProcessInfo GetProcessInfoByDateTime(DateTime time)
        {
            for (int i = 0; i < mProcessList.Count; i++)
            {
                if (TimeHelper.IsInTime(time, mProcessList[i].startTime, mProcessList[i].endTime))
                {
                    return mProcessList[i];
                }
            }
            return null;
        }

        /// <summary>
        /// Returns the stage with that orderID, or null; SetProcessInfo keeps at most one stage per
        /// orderID.
        /// </summary>
        public LeagueMatchProcessInfo GetProcessInfoByOrderID(int orderId)
        {
            return mProcessList.Find(info => info.orderID == orderId);
        }

        /// <summary>
        /// Replaces by key: an existing stage with this orderId is removed and a new one is
        /// appended at the end, so updating stage 2 of stages 1, 2 and 3 leaves the order 1, 3, 2.
        /// </summary>
        internal void SetProcessInfo(int orderId, DateTime startTime, DateTime endTime, MatchProcessType type, bool bFinished)
        {
            int index = mProcessList.FindIndex(data => data.orderID == orderId);
            if (index >= 0)
            {
                mProcessList.RemoveAt(index);
            }

            LeagueMatchProcessInfo info = new LeagueMatchProcessInfo();
            info.orderID = orderId;
            info.startTime = startTime;
            info.endTime = endTime;
            info.type = type;
            info.isFinished = bFinished;
            mProcessList.Add(info);
        }

    }
}
