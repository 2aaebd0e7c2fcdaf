/*
 * A client-side cache of leaderboard data. It holds the player's own entry per rank type, paged
 * leaderboard lists, challenge opponents, a top-three challenge list and a capped challenge log.
 * Readers call the Get methods, which either return cached data or send a request through
 * NetManager. Server replies come back through UpdateMyRank, UpdateList and the other Update
 * methods, which fill the cache and raise RankEvent events so views can refresh. Movement and
 * remaining time arrive through OnServerNotifyUpdateMyMovement and are passed to callbacks and two
 * notifiers.
 */
using System;
using System.Collections.Generic;
using xGameUtility;
using selneRo.Project.Assets.Scripts.RemoteScript;

namespace selneRo.Project.Assets.Scripts.DataManager.Rank
{
    /// <summary>
    /// One entry of the challenge log. iTime is the key UpdateMyChallengeLogList sorts by.
    /// </summary>
    public class RankLogData
    {
        public string atkCharName;
        public string defCharName;
        public bool bWin;
        public int  iTime;
        public int reWard;
        public int iExpReward;
    }

    public class RankDataManager : TSingleton<RankDataManager>,IDisposable
    {
        private xGameUtility.TEventDispatcher<RankDataManager> m_eventDispatcher = new xGameUtility.TEventDispatcher<RankDataManager>();

        /// <summary>
        /// Keyed by the integer value of RANK_TYPE_ENUM rather than the enum itself, so every
        /// access casts the type to int.
        /// </summary>
        private Dictionary<int, RankData>                        mMyRankData = new Dictionary<int, RankData>();

        private Dictionary<RANK_TYPE_ENUM, List<RankData>>       mRankListData = new Dictionary<RANK_TYPE_ENUM,List<RankData>>();

        /// <summary>
        /// Holds, per type, how many entries may be paged in; UpdateList sets it to the server
        /// total capped at 100. GetNextData and CanUpdate compare it with the cached list length.
        /// </summary>
        private Dictionary<RANK_TYPE_ENUM,int>                   mRankMaxNuMDic = new Dictionary<RANK_TYPE_ENUM,int>();

        private List<RankData>                              mChallengeList = new List<RankData>();

        /// <summary>
        /// Replaced by reference in UpdateChallengeListNo1_3, so views handed out earlier may wrap
        /// a list that is no longer current.
        /// </summary>
        private List<RankData>                              mChallengeListNo1_3 = new List<RankData>();

        private xGameUtility.TSimpleNotifier<int>           m_iMyMovement = new TSimpleNotifier<int>();

        private TSimpleNotifier<int>                        m_iTime = new TSimpleNotifier<int>();

        private List<RankLogData>                           mChallengeLogList = new List<RankLogData>();

        private UnityEngine.Events.UnityAction<int, int, int> m_acUpdateMovementCallback = null;

        /// <summary>
        /// Every rank type is seeded in both maps. UpdateList indexes mRankListData without
        /// checking, so it throws KeyNotFoundException for a type missing there. GetNextData and
        /// CanUpdate give up on types missing from either map.
        /// </summary>
        public RankDataManager()
        {
            mRankMaxNuMDic.Add(RANK_TYPE_ENUM.E_RANK_BATTLE_TIMES, 100);
            mRankMaxNuMDic.Add(RANK_TYPE_ENUM.E_RANK_BATTLE_TIMES_Challenge, 100);
            mRankMaxNuMDic.Add(RANK_TYPE_ENUM.E_RANK_BATTLE_TIMES_League, 100);
            mRankMaxNuMDic.Add(RANK_TYPE_ENUM.E_RANK_BATTLE_TIMES_PVEMatch, 100);
            mRankMaxNuMDic.Add(RANK_TYPE_ENUM.E_RANK_BATTLE_TIMES_PVPMatch, 100);
            mRankMaxNuMDic.Add(RANK_TYPE_ENUM.E_RANK_BATTLE_TIMES_TOTAL, 100);
            mRankMaxNuMDic.Add(RANK_TYPE_ENUM.E_RANK_LEAGUE_SCORE, 100);
            mRankMaxNuMDic.Add(RANK_TYPE_ENUM.E_RANK_POWER, 100);
            mRankMaxNuMDic.Add(RANK_TYPE_ENUM.E_RANK_WEALTH, 100);
            mRankMaxNuMDic.Add(RANK_TYPE_ENUM.E_RANK_WEALTH_CREDIT, 100);
            mRankMaxNuMDic.Add(RANK_TYPE_ENUM.E_RANK_WEALTH_FAME, 100);
            mRankMaxNuMDic.Add(RANK_TYPE_ENUM.E_RANK_WEALTH_GOLD, 100);
            mRankMaxNuMDic.Add(RANK_TYPE_ENUM.E_RANK_WIN_RATE, 100);
            mRankMaxNuMDic.Add(RANK_TYPE_ENUM.E_RANK_WIN_RATE_Challenge, 100);
            mRankMaxNuMDic.Add(RANK_TYPE_ENUM.E_RANK_WIN_RATE_League, 100);
            mRankMaxNuMDic.Add(RANK_TYPE_ENUM.E_RANK_WIN_RATE_PVEMatch, 100);
            mRankMaxNuMDic.Add(RANK_TYPE_ENUM.E_RANK_WIN_RATE_PVPMatch, 100);
            mRankMaxNuMDic.Add(RANK_TYPE_ENUM.E_RANK_WIN_RATE_TOTAL, 100);

            mRankListData.Add(RANK_TYPE_ENUM.E_RANK_BATTLE_TIMES, new List<RankData>());
            mRankListData.Add(RANK_TYPE_ENUM.E_RANK_BATTLE_TIMES_Challenge, new List<RankData>());
            mRankListData.Add(RANK_TYPE_ENUM.E_RANK_BATTLE_TIMES_League, new List<RankData>());
            mRankListData.Add(RANK_TYPE_ENUM.E_RANK_BATTLE_TIMES_PVEMatch, new List<RankData>());
            mRankListData.Add(RANK_TYPE_ENUM.E_RANK_BATTLE_TIMES_PVPMatch, new List<RankData>());
            mRankListData.Add(RANK_TYPE_ENUM.E_RANK_BATTLE_TIMES_TOTAL, new List<RankData>());
            mRankListData.Add(RANK_TYPE_ENUM.E_RANK_LEAGUE_SCORE, new List<RankData>());
            mRankListData.Add(RANK_TYPE_ENUM.E_RANK_POWER, new List<RankData>());
            mRankListData.Add(RANK_TYPE_ENUM.E_RANK_WEALTH, new List<RankData>());
            mRankListData.Add(RANK_TYPE_ENUM.E_RANK_WEALTH_CREDIT, new List<RankData>());
            mRankListData.Add(RANK_TYPE_ENUM.E_RANK_WEALTH_FAME, new List<RankData>());
            mRankListData.Add(RANK_TYPE_ENUM.E_RANK_WEALTH_GOLD, new List<RankData>());
            mRankListData.Add(RANK_TYPE_ENUM.E_RANK_WIN_RATE, new List<RankData>());
            mRankListData.Add(RANK_TYPE_ENUM.E_RANK_WIN_RATE_Challenge, new List<RankData>());
            mRankListData.Add(RANK_TYPE_ENUM.E_RANK_WIN_RATE_League, new List<RankData>());
            mRankListData.Add(RANK_TYPE_ENUM.E_RANK_WIN_RATE_PVEMatch, new List<RankData>());
            mRankListData.Add(RANK_TYPE_ENUM.E_RANK_WIN_RATE_PVPMatch, new List<RankData>());
            mRankListData.Add(RANK_TYPE_ENUM.E_RANK_WIN_RATE_TOTAL, new List<RankData>());
        }
    
        
        /// <summary>
        /// Listeners here receive RankEventArgs naming the rank type, raised by UpdateMyRank and
        /// UpdateList under the RankEvent constants.
        /// </summary>
        public void AddEventListener(string strEventID, EventHandler<EventArgs> function)
        {
            m_eventDispatcher.AddListener(strEventID, function);
        }

        
        public void RemoveEventListener(string strEventID, EventHandler<EventArgs> function)
        {
            m_eventDispatcher.RemoveListener(strEventID, function);
        }

       
        public  void RaiseEvent(string mEventStr, RankDataManager sender, EventArgs param)
        {
            m_eventDispatcher.RaiseEvent(mEventStr, sender, param);
        }
        
        public void Dispose()
        {
            // After Dispose, GetRankListByType returns null, CanUpdate returns false and
            // GetNextData sends nothing for every type, because both per-type maps are empty.
            mMyRankData.Clear();
            foreach (KeyValuePair<RANK_TYPE_ENUM, List<RankData>> kv in mRankListData)
	        {
		        kv.Value.Clear();
	        }
            mRankListData.Clear();
            mRankMaxNuMDic.Clear();
            mChallengeLogList.Clear();
            m_acUpdateMovementCallback = null;
        }
        /// <summary>
        /// 获取排行榜自己排名数据
        /// </summary>
        public bool GetMyRankData(RANK_TYPE_ENUM mType,out RankData mValue)
        {
            // On a cache miss, a request is sent and false is returned this time. The reply
            // arrives later through UpdateMyRank, which raises RANK_LIST_MYRANK_EVENT. Each call
            // made before that reply sends another request.
            if (!mMyRankData.ContainsKey((int)mType))
            {
                TSingleton<NetManager>.GetInstance().SendToServerRankProtcol((int)ClientProtocal.CPtRankRecord,(int)mType);
            }
            return mMyRankData.TryGetValue((int)mType,out mValue);
        }

        public void GetMyRankXDL()
        {
            // No cache is checked, so each call sends a request. The reply is delivered through
            // OnServerNotifyUpdateMyMovement.
            TSingleton<NetManager>.GetInstance().SendToServerRankProtcol((int)ClientProtocal.CPtRankGetMyXDL);
        }
        /// <summary>
        /// 请求更多排行榜数据
        /// </summary>
        public void GetNextData(RANK_TYPE_ENUM type)
        {
            if (!mRankListData.ContainsKey(type))
            {
                return;
            }
            if (!mRankMaxNuMDic.ContainsKey(type))
            {
                return;
            }
            // Asks for the next page of ten by 1-based rank. With 20 entries cached and a cap of
            // 100, it requests ranks 21 to 30. Once the cache reaches the cap, nothing is sent.
            if (mRankMaxNuMDic[type] > mRankListData[type].Count)
            {
                TSingleton<NetManager>.GetInstance().SendToServerRankProtcol((int)ClientProtocal.CPtRankGetNext, (int)type,mRankListData[type].Count + 1, mRankListData[type].Count + 10);
            }
        }

        public void RequestRankLog()
        {
            // The log is cleared before the request goes out, so GetMyChallengeLogList returns an
            // empty view until the reply arrives.
            mChallengeLogList.Clear();
            TSingleton<NetManager>.GetInstance().SendToServerRankProtcol((int)ClientProtocal.CPtRankGetLog, null);
        }
        /// <summary>
        /// 检查是否可以进行请求
        /// </summary>
        public bool CanUpdate(RANK_TYPE_ENUM type)
        {
            if (!mRankListData.ContainsKey(type))
            {
                return false;
            }
            if (!mRankMaxNuMDic.ContainsKey(type))
            {
                return false;
            }
            // Uses the same condition as GetNextData, so a true result means the next GetNextData
            // call sends a request.
            return mRankMaxNuMDic[type] > mRankListData[type].Count;
        }

        public void AddUpdateMovementCallback(UnityEngine.Events.UnityAction<int,int,int> callback)
        {

            if ( null == m_acUpdateMovementCallback )
            {
                m_acUpdateMovementCallback = callback;
            }
            else
            {
                // Adding the same callback twice registers it twice, and it is then invoked twice
                // per notification. Delegate.Remove takes out only the last occurrence.
                m_acUpdateMovementCallback = (UnityEngine.Events.UnityAction<int, int, int>)Delegate.Combine(m_acUpdateMovementCallback, callback);
            }
        }

        public void RemoveUpdateMovementCallback(UnityEngine.Events.UnityAction<int, int, int> callback)
        {
            if ( null != m_acUpdateMovementCallback )
            {
                m_acUpdateMovementCallback = (UnityEngine.Events.UnityAction<int, int, int>)Delegate.Remove(m_acUpdateMovementCallback, callback);
            }
        }

        #region 外部调用――任何时候都可以调用

        internal  void  UpdateMyRank(RANK_TYPE_ENUM type, RankData data)
        {
            // Storing the entry also stops GetMyRankData from sending more requests for this type.
            if (!mMyRankData.ContainsKey((int)type))
            {
                mMyRankData.Add((int)type,data);
            }
            else
            {
                mMyRankData[(int)type] = data;
            }
            RankEventArgs args = new RankEventArgs();
            args.mType = type;
            RaiseEvent(RankEvent.RANK_LIST_MYRANK_EVENT,this,args);
        }

        internal void OnServerNotifyUpdateMyMovement(int curRemainTime, int curMove, int moveLimit)
        {
            if (m_acUpdateMovementCallback != null)
            {
                // Each callback is invoked in turn from the invocation list. The notifiers are
                // updated only after all callbacks have run.
                Delegate[] delArr = m_acUpdateMovementCallback.GetInvocationList();
                for (int i = 0, icount = delArr.Length; i < icount; ++i)
                {
                    ((UnityEngine.Events.UnityAction<int, int, int>)delArr[i]).Invoke(curRemainTime, curMove, moveLimit);
                }
            }
            // These notifiers feed AddXDLChangeListener (curMove) and AddTimeChangeListener
            // (curRemainTime) respectively.
            m_iMyMovement.Value = curMove;
            m_iTime.Value = curRemainTime;
        }

        public void AddXDLChangeListener(UnityEngine.Events.UnityAction<int,int> listener)
        {
            m_iMyMovement.AddListener(listener);
        }

        public void RemoveXDLChangeListener(UnityEngine.Events.UnityAction<int,int> listener)
        {
            m_iMyMovement.RemoveListener(listener);
        }

        public void AddTimeChangeListener(UnityEngine.Events.UnityAction<int, int> listener)
        {
            m_iTime.AddListener(listener);
        }

        public void RemoveTimeChangeListener(UnityEngine.Events.UnityAction<int, int> listener)
        {
            m_iTime.RemoveListener(listener);
        }
        /// <summary>
        /// charRank is 1-based. An entry ranked beyond the cached count is appended; otherwise it
        /// overwrites slot charRank - 1. List positions match ranks only when pages follow on from
        /// the cache. For example, with 20 cached, a rank-25 entry is appended at index 20.
        /// </summary>
        public void UpdateList(RANK_TYPE_ENUM type, List<RankData> mList, int MaxNumber)
        {
            for (int i = 0; i < mList.Count; i++)
            {
                if (mList[i].charRank > mRankListData[type].Count)
                {
                    mRankListData[type].Add(mList[i]);
                }
                else
                {
                    mRankListData[type][mList[i].charRank - 1] = mList[i];
                }
            }
            // The cap becomes the smaller of MaxNumber and 100. A server total of 37 stops paging
            // at 37 entries, and 250 stops it at 100.
            mRankMaxNuMDic[type] = MaxNumber <= 100 ? MaxNumber : 100;
            RankEventArgs args = new RankEventArgs();
            args.mType = type;
            RaiseEvent(RankEvent.RANK_LIST_UPDATE_EVENT,this,args);
        }

        public IList<RankData> GetRankListByType(RANK_TYPE_ENUM mType)
        {
            if (mRankListData.ContainsKey(mType))
            {
                // AsReadOnly wraps the live list, so later UpdateList calls show through a view
                // already handed out.
                return mRankListData[mType].AsReadOnly();
            }
            // Null is returned only for types absent from the map, which after construction means
            // after Dispose.
            return null;
        }

        public IList<RankData> GetMyChallengeList()
        {
            return mChallengeList.AsReadOnly();
        }

        public void UpdateMyChallengeList(List<RankData> mList)
        {
            if (mList != null)
            {
                // The caller's list is stored by reference, not copied. Views returned earlier by
                // GetMyChallengeList still wrap the old list, and a null argument keeps the
                // current one.
                mChallengeList = mList;
            }
        }
        public IList<RankLogData> GetMyChallengeLogList()
        {
            return mChallengeLogList.AsReadOnly();
        }
        public void UpdateMyChallengeLogList(List<RankLogData> mList)
        {
            if (mList != null)
            {
                for (int i = 0; i < mList.Count; i++)
                {
                    // Checked before each add, so the log settles at 31 entries: with 31 held, one
                    // is removed and one added.
                    if (mChallengeLogList.Count > 30)
                    {
                        // Removes the first element in list order. After an earlier sort, that is
                        // the one with the lowest iTime.
                        mChallengeLogList.RemoveAt(0);
                    }
                    mChallengeLogList.Add(mList[i]);
                }
            }
            // Sorts ascending by iTime, so the oldest is first. The sort runs even when mList is
            // null.
            mChallengeLogList.Sort((RankLogData item1, RankLogData item2) =>
            {
                return item1.iTime.CompareTo(item2.iTime);
            });
        }

        public IList<RankData> GetChallengeListNo1_3()
        {
            return mChallengeListNo1_3.AsReadOnly();
        }

        public void UpdateChallengeListNo1_3(List<RankData> mList)
        {
            if (mChallengeListNo1_3 == null)
            {
                mChallengeListNo1_3 = mList;
            }
            else
            {
                // Clearing empties the old list object in place, so any view from
                // GetChallengeListNo1_3 obtained earlier becomes empty before the reference is
                // replaced.
                mChallengeListNo1_3.Clear();
                mChallengeListNo1_3 = mList;
            }
        }
        #endregion
    }

}
