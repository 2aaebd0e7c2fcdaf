/*
 * Tracks whose turn it is to ban and how long that turn lasts, and owns the BannedHeroInfo that
 * holds the bans. SetOperationPlayer stamps the start time, the limit and the operator,
 * GetRemainTime works out the countdown from the wall clock on every call, and listeners follow
 * operator changes through the notifier.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using xGameUtility;

namespace selneRo.GameLogic.GameHallLogic.SelectHero
{
    // 某队伍禁用的英雄
    public class BanOperationMgr
    {
        private DateTime mBanStartTime;
        private TimeSpan mPastTime;
        private BannedHeroInfo mBannedHeroInfo;
        private TSimpleNotifier<int> mCurrentOpPlayerID = new TSimpleNotifier<int>(0);
        private TSimpleNotifier<int> mTotalLimitTime = new TSimpleNotifier<int>(0);
        public BanOperationMgr()
        {
            mBannedHeroInfo = new BannedHeroInfo(3);
        }

        /// <summary>
        /// Clears only the operator and the bans; the start time and the limit keep their old
        /// values until the next SetOperationPlayer.
        /// </summary>
        public void Reset()
        {
            mCurrentOpPlayerID.Value = 0;
            mBannedHeroInfo.Reset();
        }

        public int GetCurOperationPlayer()
        {
            return mCurrentOpPlayerID.Value;
        }

        public BannedHeroInfo GetBannedInfo()
        {
            return mBannedHeroInfo;
        }

        public float GetRemainTime()
        {
            // Example: with a limit of 30 and 12.5 s elapsed this gives 17.5; after 40 s it gives
            // -10, which the Max below clamps to 0.
            mPastTime = System.DateTime.Now - mBanStartTime;
            float remaintime = mTotalLimitTime.Value - (float)mPastTime.TotalSeconds;
            return Mathf.Max(remaintime, 0);
        }

        public float GetTotalLimitTime()
        {
            return mTotalLimitTime.Value;
        }

        public void AddCurOperatorListener(UnityAction<int, int> listener)
        {
            if(listener == null)
            {
                return;
            }

            mCurrentOpPlayerID.AddListener(listener);
        }

        public void RemoveCurOperatorListener(UnityAction<int, int> listener)
        {
            if (listener == null) 
            {
                return;
            }

            mCurrentOpPlayerID.RemoveListener(listener);
        }

        // 设置当前操作的玩家
        public void SetOperationPlayer(int playerId, int limitTime)
        {
            // The start time and limit are set before the player ID, so a listener triggered by
            // the ID change already reads the new deadline.
            mBanStartTime = System.DateTime.Now;
            mTotalLimitTime.Value = limitTime;
            mCurrentOpPlayerID.Value = playerId;
        }
    }
}
