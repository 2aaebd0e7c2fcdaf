/*
 * Holds one league match's data: identity, times, state, a five-slot player array and its schedule
 * days. Setters and update methods are internal, so code outside the assembly can only read;
 * scheduleList is handed out read-only, while matchPlayers exposes the live array.
 */
using System;
using System.Collections.Generic;
using selneRo.GameLogic.Helper;

namespace selneRo.GameLogic.Others.LeagueSystem
{
    public class LeagueMatchInfo
    {
        public static readonly int maxMatchPlayerNum = 5;
        /// <summary>
        /// Fixed at five entries; UpdateMatchPlayers overwrites slots in place and never resizes
        /// the array.
        /// </summary>
        private int[] mMatchPlayers = new int[maxMatchPlayerNum];
        private List<LeagueMatchScheduleInfo> mScheduleList = new List<LeagueMatchScheduleInfo>();
        public LeagueMatchInfo()
        {

        }

        /// <summary>
        /// 比赛ID
        /// </summary>
        public int matchID
        {
            get;
            internal set;
        }
        /// <summary>
        /// 比赛名称
        /// </summary>
        public string name
        {
            get;
            internal set;
        }
        /// <summary>
        /// 比赛描述
        /// </summary>
        public string description
        {
            get;
            internal set;
        }
        /// <summary>
        /// 比赛开始时间
        /// </summary>
        public DateTime matchStartTime
        {
            get;
            internal set;
        }
        /// <summary>
        /// 比赛结束时间
        /// </summary>
        public DateTime matchEndTime
        {
            get;
            internal set;
        }
        /// <summary>
        /// 当前军团押注信息
        /// </summary>
        public int curCorpsCheck
        {
            get;
            internal set;
        }
        /// <summary>
        /// 比赛状态
        /// </summary>
        public MatchState matchState
        {
            get;
            internal set;
        }
        /// <summary>
        /// 比赛LOGO的URL
        /// </summary>
        public string logoUrl
        {
            get;
            internal set;
        }
        /// <summary>
        /// 军团赛比赛玩家信息
        /// </summary>
        public int[] matchPlayers
        {
            get { return mMatchPlayers; }
        }
        /// <summary>
        ///  比赛日程
        /// </summary>
        public IList<LeagueMatchScheduleInfo> scheduleList
        {
            get { return mScheduleList.AsReadOnly(); }
        }

        /// <summary>
        /// Returns the schedule whose date lies soonest after dateTime, or null when none does.
        /// TimeSpan.Zero can mark "nothing found" because only positive spans are kept, so a
        /// schedule exactly at dateTime is skipped. With schedules 2 and 5 days ahead, the 2-day
        /// one is returned; on a tie the earlier list entry stays.
        /// </summary>
        public LeagueMatchScheduleInfo GetScheduleInfoByDataTime(DateTime dateTime)
        {
            LeagueMatchScheduleInfo resultInfo = null;
            TimeSpan leastTimeSpan = TimeSpan.Zero;
            for (int i = 0, count = mScheduleList.Count; i < count; i++)
            {
                TimeSpan temp = mScheduleList[i].date - dateTime;
                if (temp.Ticks > 0)
                {
                    if (leastTimeSpan == TimeSpan.Zero || temp < leastTimeSpan)
                    {
                        leastTimeSpan = temp;
                        resultInfo = mScheduleList[i];
                    }
                }
            }

            return resultInfo;
        }

        /// <summary>
        /// Copies at most five entries: a longer array has its tail ignored, and a shorter one
        /// leaves the later slots holding their old values. Null changes nothing.
        /// </summary>
        internal void UpdateMatchPlayers(int[] newMatchPlayers)
        {
            if (newMatchPlayers != null)
            {
                for (int i = 0, count = newMatchPlayers.Length; i < count; i++)
                {
                    if (i < matchPlayers.Length)
                    {
                        matchPlayers[i] = newMatchPlayers[i];
                    }
                }
            }
        }

        /// <summary>
        /// Replaces the whole schedule; null keeps the current one, while an empty list clears it.
        /// </summary>
        internal void UpdateScheduleInfo(List<LeagueMatchScheduleInfo> list)
        {
            if (list != null)
            {
                mScheduleList.Clear();
                mScheduleList.AddRange(list);
            }
        }
    }
}
