/*
 * Tracks the characters in the pre-battle prepare phase and tells the UI layer when to show,
 * refresh or hide that view. PreBattlePrepareSystem is a singleton holding the list passed to
 * SetPreBattleList. SetPreBattle marks one entry as prepared and raises a UI event with the
 * character id, and Exit clears the list. PreBattlePrepareTimer is a separate countdown that keeps
 * current and total time in notifiers, lowers the current time by the frame delta on each Update
 * call, and stops at zero.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using selneRo.GameLogic.UILogic;
using static selneRo.GameLogic.UILogic.UILogicEventDefine;
using xGameUtility;

namespace selneRo.GameLogic.GameHallLogic.PreBattle
{
    //凰血连战斗阶段信息
    public struct PreBattleCharacterInfo
    {
        public int TeamID;
        public int CharacterID;
        public int ServerID;
        public int HeadID;
        public int HeadFrame;
        public bool IsPrepared;

        public PreBattleCharacterInfo(int dwTeamID, int dwCharacterID, int dwServerID, int dwHeadID, int dwHeadFrame, bool bPrepared)
        {
            TeamID = dwTeamID;
            CharacterID = dwCharacterID;
            ServerID = dwServerID;
            HeadID = dwHeadID;
            HeadFrame = dwHeadFrame;
            IsPrepared = bPrepared;
        }
    }

    public class PreBattlePrepareSystem : TSingleton<PreBattlePrepareSystem>, IDisposable
    {
        /// <summary>
        /// Holds the caller's list object itself, not a copy, so SetPreBattle writes into the
        /// caller's list and Exit clears it. Null until SetPreBattleList is called.
        /// </summary>
        List<PreBattleCharacterInfo> mCharacterInfoList = null;

        public List<PreBattleCharacterInfo> CharacterInfoList { get { return mCharacterInfoList; } }

        private int mLastPrepareTime = 60;
        public int LastPrepareTime
        {
            get { return mLastPrepareTime; }
            set { mLastPrepareTime = value; }
        }

        bool mHasEnter = false;
        public bool HasEnter { get { return mHasEnter; } }

        bool mWaitEnter = false;
        public bool WaitEnter { get { return mWaitEnter; } set { mWaitEnter = value; } }

        #region 生命周期
        public void Dispose()
        {
        }

        public void Enter()
        {
            // Set before the show event is raised, so handlers already see HasEnter as true.
            mHasEnter = true;

            TSingleton<UILogicManager>.GetInstance().RaiseUIEvent(EUILogicEvent.UILogicEvent_NotifyShowPreBattle, null);
        }

        public void Refresh()
        {
            TSingleton<UILogicManager>.GetInstance().RaiseUIEvent(EUILogicEvent.UILogicEvent_NotifyRefreshPreBattle, null);
        }

        public void Exit()
        {
            mHasEnter = false;
            // The list is still null if SetPreBattleList was never called. Clearing empties the
            // shared list but keeps the reference, so a later Enter without a new list sees an
            // empty list, not null.
            if (mCharacterInfoList != null)
                mCharacterInfoList.Clear();

            TSingleton<UILogicManager>.GetInstance().RaiseUIEvent(EUILogicEvent.UILogicEvent_NotifyHidePreBattle, null);
        }

        public void Update()
        {
        }
        #endregion

        public void SetPreBattleList(List<PreBattleCharacterInfo> preList)
        {
            mCharacterInfoList = preList;
        }

        public void SetPreBattle(int charId)
        {
            if (mCharacterInfoList != null)
            {
                for (int i = 0; i < mCharacterInfoList.Count; i++)
                {
                    // The entry is a struct, so info is a copy and changing its IsPrepared would
                    // not touch the list; that is why the element is rebuilt and assigned back by
                    // index.
                    var info = mCharacterInfoList[i];
                    if (info.CharacterID == charId)
                    {
                        mCharacterInfoList[i] = new PreBattleCharacterInfo(mCharacterInfoList[i].TeamID, mCharacterInfoList[i].CharacterID, mCharacterInfoList[i].ServerID, mCharacterInfoList[i].HeadID, mCharacterInfoList[i].HeadFrame, true);
                        // Stops at the first match, so a duplicate CharacterID later in the list
                        // stays unprepared.
                        break;
                    }
                }
            }

            // Raised even when the list is null or has no entry for charId.
            TSingleton<UILogicManager>.GetInstance().RaiseUIEvent(EUILogicEvent.UILogicEvent_NotifyPreBattlePrepare, charId);
        }

        public PreBattleCharacterInfo GetCharInfo(int charId)
        {
            if (mCharacterInfoList != null)
            {
                for (int i = 0; i < mCharacterInfoList.Count; i++)
                {
                    var info = mCharacterInfoList[i];
                    if (info.CharacterID == charId)
                    {
                        return mCharacterInfoList[i];
                    }
                }
            }

            // When there is no list or no match, returns the default struct with every ID zero and
            // IsPrepared false.
            return new PreBattleCharacterInfo();
        }
    }

    class PreBattlePrepareTimer : IDisposable
    {
        private const float m_fDefaultTotalTime = 30.0f;
        private TSimpleNotifier<float> m_oCurTotalTime = new TSimpleNotifier<float>();
        private TSimpleNotifier<float> m_oCurTime = new TSimpleNotifier<float>();
        /// <summary>
        /// Only BeginCount sets this. Update clears it when the countdown reaches zero, and Reset
        /// also clears it.
        /// </summary>
        private bool m_bBeginCounting = false;
        #region Interface
        public void Dispose()
        {
        }

        public void SetCurTimeEvent(bool bAdd, UnityAction<float, float> OnCurTimeAction)
        {
            // Both notifiers are made with the timer, so the null checks are only defensive.
            if (OnCurTimeAction != null && m_oCurTime != null)
            {
                if (bAdd)
                    m_oCurTime.AddListener(OnCurTimeAction);
                else
                    m_oCurTime.RemoveListener(OnCurTimeAction);
            }
        }

        public void SetTotalTimeEvent(bool bAdd, UnityAction<float, float> OnTotalTimeAction)
        {
            if (OnTotalTimeAction != null && m_oCurTotalTime != null)
            {
                if (bAdd)
                    m_oCurTotalTime.AddListener(OnTotalTimeAction);
                else
                    m_oCurTotalTime.RemoveListener(OnTotalTimeAction);
            }
        }

        public void CleanAllTimeEvent()
        {
            if (m_oCurTime != null)
                m_oCurTime.RemoveAllListener();
            if (m_oCurTotalTime != null)
                m_oCurTotalTime.RemoveAllListener();
        }

        /// <summary>
        /// Values are written before the listeners are removed, so any listener that reacts to
        /// these changes still receives them. After Reset, listeners must be added again.
        /// </summary>
        public void Reset()
        {
            m_oCurTime.Value = 0;
            m_oCurTotalTime.Value = m_fDefaultTotalTime;
            m_bBeginCounting = false;
            CleanAllTimeEvent();
        }

        public void BeginCount(float fCurTime, float fTotalTime)
        {
            m_oCurTime.Value = fCurTime;
            m_oCurTotalTime.Value = fTotalTime;
            // No check is made here: a start time of zero or less is clamped to zero on the next
            // Update, which also stops the count.
            m_bBeginCounting = true;
        }

        internal void Update()
        {
            if (m_bBeginCounting)
            {
                // Example: from 0.05 with a frame delta of 0.02, the value goes to 0.03, then
                // 0.01, then -0.01. That last value is clamped to 0 and ends the countdown.
                m_oCurTime.Value -= Time.deltaTime;
                if (m_oCurTime.Value <= 0f)
                {
                    m_oCurTime.Value = 0.0f;
                    m_bBeginCounting = false;
                }
            }
        }
        #endregion
    }
}
