/*
 * A plain data record for one stage of a match schedule, with its setters kept internal.
 */
using System;

namespace selneRo.GameLogic.Others.LeagueSystem
{
    /// <summary>
    /// SetProcessInfo in LeagueMatchScheduleInfo creates these and uses orderID as the key, so one
    /// schedule keeps at most one stage per orderID.
    /// </summary>
    public class LeagueMatchProcessInfo
    {
        public LeagueMatchProcessInfo()
        {

        }

        /// <summary>
        /// 排序ID
        /// </summary>
        public int orderID
        {
            get;
            internal set;
        }
        /// <summary>
        /// 比赛进程开始时间
        /// </summary>
        public DateTime startTime
        {
            get;
            internal set;
        }
        /// <summary>
        /// 比赛进程结束时间
        /// </summary>
        public DateTime endTime
        {
            get;
            internal set;
        }
        /// <summary>
        /// 比赛进程类型
        /// </summary>
        public MatchProcessType type
        {
            get;
            internal set;
        }
        /// <summary>
        /// 比赛进程是否已经结束了
        /// </summary>
        public bool isFinished
        {
            get;
            internal set;
        }
    }
}
