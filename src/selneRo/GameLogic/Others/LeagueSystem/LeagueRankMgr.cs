/*
 * Caches two paged league rankings for each match: the match ranking, requested with a corps
 * protocol, and the career ranking, requested with an honor protocol. Each request asks for the
 * next block of 20 ranks after the highest rank already cached. Each server reply is merged by
 * AddOrUpdateRankInfo, which replaces entries by rank and starts the list over whenever a rank-1
 * entry arrives. After a merge the manager raises the matching event so views can redraw.
 * LeagueRankInfo is the row type, and its setters are limited to this assembly so only the
 * receiving code fills it.
 */
using selneRo.GameLogic.Others.CorpsSystem;
using selneRo.GameLogic.UILogic;
using static selneRo.GameLogic.UILogic.UILogicEventDefine;
using selneRo.Project.Assets.Scripts.RemoteScript;
using xGameUtility;
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace selneRo.GameLogic.Others.LeagueSystem
{
    public class LeagueRankInfo
    {
        public int matchId
        {
            get;
            internal set;
        }

        public short count
        {
            get;
            internal set;
        }
        //战团ID
        public int corpsId
        {
            get;
            internal set;
        }
        public int corpsIcon
        {
            get;
            internal set;
        }
        public int serverId
        {
            get;
            internal set;
        }
        //战团名字
        public string corpsName
        {
            get;
            internal set;
        }

        public int integral
        {
            get;
            internal set;
        }
        //胜利次数
        public int victoryCount
        {
            get;
            internal set;
        }
        //失败次数
        public int failCount
        {
            get;
            internal set;
        }
        //排名
        public int rank
        {
            get;
            internal set;
        }
    }

    public class LeagueRankMgr : IDisposable
    {
        /// <summary>
        /// Page size. A request covers ranks rank+1 to rank+20, so the first page is 1 to 20.
        /// </summary>
        private const int LEAGUE_RANK_COUNT = 20;

        private UnityAction<int> mMatchRankListChangedCallback;
        private UnityAction<int, int> mCorpsRankInfo;
        private UnityAction<int> mCareerRankListChangedCallback;
        private UnityAction<int, int> mCorpsCareerRankChangedCallback;

        public enum RankType
        {
            Career = 0,
            Match = 1,
        }

        /// <summary>
        /// Raised once per received page of the match ranking, after every entry of that page has
        /// been merged.
        /// </summary>
        public event UnityAction<int> onMatchRankListChanged
        {
            add
            {
                mMatchRankListChangedCallback = (UnityAction<int>)Delegate.Combine(mMatchRankListChangedCallback, value);
            }
            remove
            {
                if (mMatchRankListChangedCallback != null)
                {
                    mMatchRankListChangedCallback = (UnityAction<int>)Delegate.Remove(mMatchRankListChangedCallback, value);
                }
            }
        }
        /// <summary>
        /// Raised with (matchId, corpsId) after one corps' rank info has been merged into the match
        /// ranking.
        /// </summary>
        public event UnityAction<int, int> corpsRankAction
        {
            add
            {
                mCorpsRankInfo = (UnityAction<int, int>)Delegate.Combine(mCorpsRankInfo, value);
            }
            remove
            {
                if (mCorpsRankInfo != null)
                {
                    mCorpsRankInfo = (UnityAction<int, int>)Delegate.Remove(mCorpsRankInfo, value);
                }
            }
        }
        public event UnityAction<int> onCareerRankListChanged
        {
            add
            {
                mCareerRankListChangedCallback = (UnityAction<int>)Delegate.Combine(mCareerRankListChangedCallback, value);
            }
            remove
            {
                if (mCareerRankListChangedCallback != null)
                {
                    mCareerRankListChangedCallback = (UnityAction<int>)Delegate.Remove(mCareerRankListChangedCallback, value);
                }
            }
        }

        public event UnityAction<int, int> onCorpsCareerRankChanged
        {
            add
            {
                mCorpsCareerRankChangedCallback = (UnityAction<int, int>)Delegate.Combine(mCorpsCareerRankChangedCallback, value);
            }
            remove
            {
                if (mCorpsCareerRankChangedCallback != null)
                {
                    mCorpsCareerRankChangedCallback = (UnityAction<int, int>)Delegate.Remove(mCorpsCareerRankChangedCallback, value);
                }
            }
        }

        /// <summary>
        /// Match ranking rows per match ID. Rows are kept in arrival order, not sorted by rank.
        /// </summary>
        private Dictionary<int, List<LeagueRankInfo>> mRankDic = new Dictionary<int, List<LeagueRankInfo>>();
        /// <summary>
        /// Career ranking rows per match ID, filled only from honor-protocol replies.
        /// </summary>
        private Dictionary<int, List<LeagueRankInfo>> mCareerRankDict = new Dictionary<int, List<LeagueRankInfo>>();

        #region get
        /// <summary>
        /// Never returns null. A missing match gets a stored empty list, and the live list is
        /// returned, so later merges show up in it.
        /// </summary>
        public List<LeagueRankInfo> GetMatchRankList(int matchId)
        {
            if (!mRankDic.ContainsKey(matchId))
            {
                mRankDic.Add(matchId, new List<LeagueRankInfo>());
            }
            return mRankDic[matchId];
        }

        public List<LeagueRankInfo> GetCareerRankList(int matchId)
        {
            if (!mCareerRankDict.ContainsKey(matchId))
            {
                mCareerRankDict.Add(matchId, new List<LeagueRankInfo>());
            }
            return mCareerRankDict[matchId];
        }

        #endregion

        #region service

        public void RequestLeagueRankList(int matchId, bool bReset)
        {
            int rank = 0;
            // With a reset, the request restarts at rank 1. Otherwise it continues after the
            // cached ranks; for example, cached ranks 1 to 20 give a request for 21 to 40.
            if (bReset)
            {
                rank = 0;
            }
            else
            {
                rank = GetLastRankBySeries(matchId);
            }
            TSingleton<NetManager>.GetInstance().SendToServerCorpsProtocol((short)ECorpsSubProtocol.CorpsSubProtocol_FindCorpsLeagueRank, matchId, rank + 1, rank + LEAGUE_RANK_COUNT);
        }

        internal void OnServerNotifyRankList(int matchId, List<LeagueRankInfo> list)
        {
            // A null reply is ignored and raises no event.
            if (list == null) { return; };
            for (int i = 0, max = list.Count; i < max; i++)
            {
                AddOrUpdateRankInfo(matchId, list[i], mRankDic);
            }

            OnNotifyMatchRankListChanged(matchId);
        }

        public void RequestCorpsRankInfo(int matchId, int corpsId)
        {
            TSingleton<NetManager>.GetInstance().SendToServerCorpsProtocol((short)ECorpsSubProtocol.CorpsSubProtocol_FindCorpsIdToLeagueRank, matchId, corpsId);
        }

        internal void OnServerNotifyCorpsRankInfo(LeagueRankInfo info)
        {
            if (info != null)
            {
                // Merged by the info's own matchId. If the server reports this corps at rank 1,
                // the whole cached list for that match is cleared first.
                AddOrUpdateRankInfo(info.matchId, info, mRankDic);
                OnNotifyCorpsRank(info.matchId, info.corpsId);
            }
        }



        /// <summary>
        /// 获取当前列表的数量
        /// </summary>
        private int GetRankListCount(int matchId)
        {
            if (mRankDic != null && mRankDic.ContainsKey(matchId))
            {
                return mRankDic[matchId].Count;
            }
            return 0;
        }

        /// <summary>
        /// Returns 0 when the match has no cached list, which makes the next request start at rank
        /// 1.
        /// </summary>
        private int GetLastRankBySeries(int matchId)
        {
            int rank = 0;
            if (mRankDic != null && mRankDic.ContainsKey(matchId))
            {
                List<LeagueRankInfo> list = mRankDic[matchId];
                rank = GetLastRank(matchId, list);
            }
            return rank;
        }

        /// <summary>
        /// Looks up the local player's corps by myCorpsID in the cached match ranking. It returns
        /// null until a page or rank reply containing that corps has arrived.
        /// </summary>
        public LeagueRankInfo GetMyLeagueRankInfo(int matchId)
        {
            LeagueRankInfo info = GetRankInfo(matchId, TSingleton<CorpsSystem.CorpsSystem>.GetInstance().myCorpsID);

            return info;
        }

        /// <summary>
        /// Returns the first row with the corps ID, or null.
        /// </summary>
        private LeagueRankInfo GetRankInfo(int matchId, int corpsId)
        {
            LeagueRankInfo info = null;
            if(mRankDic != null && mRankDic.ContainsKey(matchId))
            {
                info = mRankDic[matchId].Find(data =>
                {
                    return data.corpsId == corpsId;
                });
            }
            return info;
        }

        //排行榜变化
        private void OnNotifyMatchRankListChanged(int matchId)
        {
            if (mMatchRankListChangedCallback != null)
            {
                mMatchRankListChangedCallback(matchId);
            }
        }

        private void OnNotifyCorpsRank(int matchId, int corpsId)
        {
            if(mCorpsRankInfo != null)
            {
                mCorpsRankInfo(matchId, corpsId);
            }
        }

        #endregion

        #region 杰出战团
        public void RequestCareerRankList(int matchId, bool bReset)
        {
            int rank = 0;
            if (bReset)
            {
                rank = 0;
            }
            else
            {
                rank = GetCareerLastRank(matchId);
            }
            // Same paging as the match ranking, but counted against the career list and sent
            // through the honor protocol.
            TSingleton<NetManager>.GetInstance().SendToHonorProtcol((short)EHonorSubProtcol.HonorSubProtcol_LeagueRank, matchId, rank + 1, rank + LEAGUE_RANK_COUNT);
        }

        private int GetCareerLastRank(int matchId)
        {
            int rank = 0;
            if (mCareerRankDict != null && mCareerRankDict.ContainsKey(matchId))
            {
                List<LeagueRankInfo> list = mCareerRankDict[matchId];
                rank = GetLastRank(matchId, list);
            }
            return rank;
        }

        internal void OnServerNotifyCareerRankList(int matchId, List<LeagueRankInfo> list)
        {
            // A null reply is ignored and raises no event.
            if (list == null) { return; }
            for (int i = 0, max = list.Count; i < max; i++)
            {
                AddOrUpdateRankInfo(matchId, list[i],mCareerRankDict);
            }

            OnNotifyCareerRankListChanged(matchId);
        }

        private void OnNotifyCareerRankListChanged(int matchId)
        {
            if (mCareerRankListChangedCallback != null)
            {
                mCareerRankListChangedCallback(matchId);
            }
        }

        private void OnNotifyCorpsCareerRankChanged(int matchId, int corpsId)
        {
            if(mCorpsCareerRankChangedCallback != null)
            {
                mCorpsCareerRankChangedCallback(matchId, corpsId);
            }
        }

        #endregion

        /// <summary>
        /// Takes the highest rank that does not exceed the number of cached rows. For example,
        /// ranks 1 to 10 plus 25 give 11 rows: 25 is skipped and the result is 10, so the next page
        /// starts at 11.
        /// </summary>
        private int GetLastRank(int matchId, List<LeagueRankInfo> list)
        {
            int rank = 0;
            if (list != null)
            {
                int count = list.Count;
                foreach (var info in list)
                {
                    if (info != null && info.rank <= count && info.rank >= rank)
                    {
                        rank = info.rank;
                    }
                }
            }
            return rank;
        }

        /// <summary>
        /// 增改排行数据
        /// </summary>
        private void AddOrUpdateRankInfo(int matchId, LeagueRankInfo info, Dictionary<int, List<LeagueRankInfo>> dict)
        {
            if (dict != null && info != null)
            {
                if (dict.ContainsKey(matchId))
                {
                    // A rank-1 row marks a fresh first page, so stale rows are dropped before it
                    // is added.
                    if (info.rank == 1)
                    {
                        dict[matchId].Clear();
                    }
                    // A row with the same rank is replaced; otherwise the new row is appended. Two
                    // rows with the same rank in one reply leave only the later one.
                    int index = dict[matchId].FindIndex(data =>
                    {
                        return data.rank == info.rank;
                    });
                    if (index >= 0)
                    {
                        dict[matchId][index] = info;
                    }
                    else
                    {
                        dict[matchId].Add(info);
                    }
                }
                else
                {
                    // The first reply for a match creates its list, without the rank-1 clearing
                    // step.
                    dict.Add(matchId, new List<LeagueRankInfo>());
                    dict[matchId].Add(info);
                }
            }
        }

        /// <summary>
        /// Clears the match ranking cache and sets all four listener delegates to null.
        /// </summary>
        public void Dispose()
        {
            mRankDic.Clear();
            mMatchRankListChangedCallback = null;
            mCorpsRankInfo = null;
            mCareerRankListChangedCallback = null;
            mCorpsCareerRankChangedCallback = null;
        }
    }
}
