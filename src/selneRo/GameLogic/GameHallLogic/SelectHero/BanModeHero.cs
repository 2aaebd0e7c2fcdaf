/*
 * Holds the client-side pieces of ban-mode hero picking: a per-team ban limit, a handler that
 * gates and sends the local player's pick, and a manager for the global and per-player ban phase
 * states. BanModeHeroSelection asks BanSelHeroModel whether the local player may act and has not
 * confirmed yet, then records the pick locally, plays its voice and has SelectHeroHelper send it.
 * Confirmation is a separate request that goes out only once the model reports a hero for the
 * local player. BanModeStateMgr keeps each state in a notifier and drops writes that repeat the
 * current value, so listeners hear only real changes.
 */
using UnityEngine;
using UnityEngine.Events;
using selneRo.Project.Assets.Scripts.DataManager;
using selneRo.RemoteScript.Struct;
using selneRo.Utility;
using xGameUtility;

namespace selneRo.GameLogic.GameHallLogic.SelectHero
{
    public class BanModeDefine
    {
        /// <summary>
        /// Upper bound on bans for one team.
        /// </summary>
        public const int MaxTeamBanHeroNum = 3;
    }

    public class BanModeHeroSelection
    {
        #region External
        /// <summary>
        /// The checks run in order: a repeat of the current pick returns first, then the permission
        /// check. Only after both pass are the local value, the voice and the network request
        /// touched.
        /// </summary>
        public void SelectHero(int heroRoleId)
        {
            // Choosing the current hero again sends nothing and replays no audio.
            if (heroRoleId == mCurrentSelectHeroID.Value)
            {
                return;
            }

            if (_CheckCanSelect() == false)
            {
                return;
            }

            // The local value changes before the server replies, so a rejected pick still shows
            // here until Reset.
            mCurrentSelectHeroID.Value = heroRoleId;
            SelectHeroHelper.PlaySelectHeroAudio(heroRoleId);
            SelectHeroHelper.RequestSelectHero(heroRoleId);
        }

        /// <summary>
        /// Reads the model's record of the local player rather than mCurrentSelectHeroID. A pick
        /// that is shown locally but not yet stored in the model therefore sends no confirm.
        /// </summary>
        public void RequestConfirmSelection()
        {
            BanPlayerInfo info = TSingleton<BanSelHeroModel>.GetInstance().GetSelectInfo().GetSelfInfo();
            // Confirm is only sent once the model holds a hero id above 0 for the local player.
            if (info != null && 0 < info.SelectHeroID)
            {
                SelectHeroHelper.RequestConfirmHero();
            }
        }

        /// <summary>
        /// Setting 0 lets a later SelectHero with the previously chosen id pass the repeat check
        /// and be sent again.
        /// </summary>
        public void Reset()
        {
            mCurrentSelectHeroID.Value = 0;
        }

        /// <summary>
        /// A missing self entry in the model counts as unconfirmed, so the pick is allowed as long
        /// as the operation manager permits the local character id.
        /// </summary>
        private static bool _CheckCanSelect()
        {
            // 确认阶段不能点击
            bool bOp = TSingleton<BanSelHeroModel>.GetInstance().GetSelOpMgr()
            .CanPlayerOperate(TSingleton<UserData>.GetInstance().charId);
            if (!bOp)
            {
                return false;
            }

            // 已经确认了,也不能改变点击
            BanPlayerInfo info = TSingleton<BanSelHeroModel>.GetInstance().GetSelectInfo().GetSelfInfo();
            if (null != info)
            {
                if (info.ConfirmState)
                {
                    return false;
                }
            }

            return true;
        }
        #endregion

        #region Intern
        /// <summary>
        /// Starts at 0, meaning no pick; SelectHero compares against it to drop repeats.
        /// </summary>
        private TSimpleNotifier<int> mCurrentSelectHeroID = new TSimpleNotifier<int>(0);
        #endregion

    }

    public class BanModeStateMgr
    {
        #region External
        public BanGlobalState CurrentGlobalState { get { return mGlobalState.Value; } }
        public BanSelfState CurrentSelfState { get { return mSelfState.Value; } }
        #endregion

        /// <summary>
        /// On a fresh instance both states are already None, so the change guards make this call
        /// notify no one. On a reused instance it notifies listeners of the return to None.
        /// </summary>
        public void Init()
        {
            ChangeGlobalState(BanGlobalState.None);
            ChangeSelfState(BanSelfState.None);
        }


        public void Dispose()
        {
        }

        /// <summary>
        /// A null listener is ignored here and in the three matching add and remove methods.
        /// </summary>
        public void AddGlobalStateListener(UnityAction<BanGlobalState, BanGlobalState> listener)
        {
            if (listener == null)
            {
                return;
            }
            mGlobalState.AddListener(listener);
        }

        public void RemoveGlobalStateListener(UnityAction<BanGlobalState, BanGlobalState> listener)
        {
            if (listener == null)
            {
                return;
            }
            mGlobalState.RemoveListener(listener);
        }

        public void AddSelfStateListener(UnityAction<BanSelfState, BanSelfState> listener)
        {
            if (listener == null)
            {
                return;
            }
            mSelfState.AddListener(listener);
        }

        public void RemoveSelfStateListener(UnityAction<BanSelfState, BanSelfState> listener)
        {
            if (listener == null)
            {
                return;
            }
            mSelfState.RemoveListener(listener);
        }

        public void ChangeGlobalState(BanGlobalState globalState)
        {
            // Setting the same state again raises no listener call.
            if (globalState == mGlobalState.Value)
            {
                return;
            }
            mGlobalState.Value = globalState;
        }

        public void ChangeSelfState(BanSelfState selfState)
        {
            if (selfState == mSelfState.Value)
            {
                return;
            }
            mSelfState.Value = selfState;
        }

        /// <summary>
        /// Both notifiers start at None, matching what Init sets.
        /// </summary>
        private TSimpleNotifier<BanGlobalState> mGlobalState = new TSimpleNotifier<BanGlobalState>(BanGlobalState.None);
        private TSimpleNotifier<BanSelfState> mSelfState = new TSimpleNotifier<BanSelfState>(BanSelfState.None);
    }
}
