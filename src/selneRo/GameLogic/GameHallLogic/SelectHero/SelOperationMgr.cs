/*
 * Tracks which players may pick heroes right now and the time limit for that round.
 * SetOperationPlayerList stamps the start time and copies the list into a NotifiableList, whose
 * listeners run on each change. GetRemainTime counts down from that stamp, clamped at 0, and
 * CanPlayerOperate tests whether a player is in the list.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using xGameUtility;
using selneRo.GameLogic.GameHallLogic.Utility;

namespace selneRo.GameLogic.GameHallLogic.SelectHero
{
    public class SelOperationMgr
    {
        private DateTime mOperationStartTime;
        private TimeSpan mPastTime;
        NotifiableList <int> mCurrentOpPlayerList = new NotifiableList<int>();
        private TSimpleNotifier<int> mTotalLimitTime = new TSimpleNotifier<int>(0);
        public SelOperationMgr()
        {
        }

        public NotifiableList<int> CurrentOpPlayerList
        {
            get
            {
                return mCurrentOpPlayerList;
            }
        }

        /// <summary>
        /// Clears the list, which notifies listeners, but leaves the start time and limit
        /// unchanged.
        /// </summary>
        public void Reset()
        {
            mCurrentOpPlayerList.Clear();
        }

        public float GetRemainTime()
        {
            mPastTime = System.DateTime.Now - mOperationStartTime;
            float remaintime = mTotalLimitTime.Value - (float)mPastTime.TotalSeconds;
            return Mathf.Max(remaintime, 0);
        }

        public float GetTotalLimitTime()
        {
            return mTotalLimitTime.Value;
        }

        /// <summary>
        /// NotifiableList.AddListener fires at once, so every registered listener runs once at
        /// registration.
        /// </summary>
        public void AddOperatorsListener(UnityAction listener)
        {
            if(listener == null)
            {
                return;
            }

            mCurrentOpPlayerList.AddListener(listener);
        }

        public void RemoveOperatorsListener(UnityAction listener)
        {
            if (listener == null)
            {
                return;
            }

            mCurrentOpPlayerList.RemoveListener(listener);
        }

        public void SetOperationPlayerList(List<int> playerList, int limitTime)
        {
            // The timestamp and limit are set before UpdateList, so listeners notified by it read
            // the new deadline.
            mOperationStartTime = System.DateTime.Now;
            mTotalLimitTime.Value = limitTime;
            mCurrentOpPlayerList.UpdateList(playerList);
        }

        public bool CanPlayerOperate(int playerId)
        {
            return mCurrentOpPlayerList.Value.Contains(playerId);
        }
    }
}
