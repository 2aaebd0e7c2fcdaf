/*
 * Singleton that turns server notifications into ban-and-pick state on the shared BanSelHeroModel.
 * Each Notify method checks TestStop, moves the global and self state when needed, and then writes
 * through the model's ban operator manager, select operator manager, selection info and state
 * manager. NotifyRefresh rebuilds the bans and picks from a full snapshot and then replays the
 * phase through the same Notify methods, never moving back from SelectHero to Ban. When the server
 * starts the battle, the loading level is configured and the game state switches to loading.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using xGameUtility;
using selneRo.GameLogic.UILogic;
using selneRo.RemoteScript.Struct;
using selneRo.Project.Assets.Scripts.DataManager;
using selneRo.Project.Assets.Scripts.DataManager.Combat;
using selneRo.Project.Assets.Scripts.GameStates;
using selneRo.Project.Assets.Scripts.RemoteScript;
using selneRo.Project.Assets.Scripts.LevelScript.LevelConfig;
using selneRo.GameLogic.GameHallLogic.SelectHero;

namespace selneRo.GameLogic.GameHallLogic.SelectHero
{
    public class BanSelHeroSystem : TSingleton<BanSelHeroSystem>, IDisposable
    {
        private bool mIsActive = false;
        private BanSelHeroModel mBanModel;
        /// <summary>
        /// When true, the Notify methods that check it drop incoming events; NotifyAllBanList,
        /// NotifyTeamBanList and the direct writes in NotifyRefresh do not check it.
        /// </summary>
        public bool TestStop;

        private BanSelection mBanSelection = new BanSelection();
        private BanModeHeroSelection mHeroSelection = new BanModeHeroSelection();

        public BanSelHeroSystem()
        {
            mBanModel = TSingleton<BanSelHeroModel>.GetInstance();
        }

        public bool IsActive { get { return mIsActive; } }
        public BanSelection BanSelection { get { return mBanSelection; } }
        public BanModeHeroSelection HeroSelection { get { return mHeroSelection; } }
        /// <summary>
        /// Marks the system active and initialises the model; Exit only clears the flag and leaves
        /// the model data in place.
        /// </summary>
        public void Enter()
        {
            mIsActive = true;
            mBanModel.Init();
        }

        public void Exit()
        {
            mIsActive = false;
        }

        public void Dispose()
        {
        }

        public void Update()
        {

        }

        internal void NotifyBanOperationPlayer(int playerId, int limitTime)
        {
            if (TestStop)
                return;
            // An operator notice that arrives in another phase first switches the global state to
            // Ban and the self state to BanHero.
            if (mBanModel.GetStateMgr().CurrentGlobalState != BanGlobalState.Ban)
                _BeginBanState();
            // The pending ban pick is reset on every notice, but the operator, timer and team ban
            // start change only when the player differs, so a repeated notice for the same player
            // keeps the running countdown.
            BanSelection.Reset();
            if (mBanModel.GetBanOpMgr().GetCurOperationPlayer() != playerId)
            {
                mBanModel.GetBanOpMgr().SetOperationPlayer(playerId, limitTime);
                TeamType teamType;
                // If the player's team is unknown, the operator still changes but no team ban is
                // started.
                if (mBanModel.GetSelectInfo().GetPlayerTeam(playerId, out teamType))
                {
                    mBanModel.GetBanOpMgr().GetBannedInfo().OnTeamBeginBan(teamType);
                }
            }
        }

        internal void NotifySelOperationPlayerList(List<int> playerList, int limitTime)
        {
            if (TestStop)
                return;
            if (mBanModel.GetStateMgr().CurrentGlobalState != BanGlobalState.SelectHero)
            {
                _BeginSelectState();
            }
            // Unlike the ban path, the operator list and limit are replaced on every notice, which
            // restarts the countdown each time.
            HeroSelection.Reset();
            mBanModel.GetSelOpMgr().SetOperationPlayerList(playerList, limitTime);
            mBanModel.GetBanOpMgr().GetBannedInfo().CheckLastBan();
        }

        internal void NotifySelectBanHero(int playerId, int selectHeroId)
        {
            if (TestStop)
                return;
            // Ban picks and confirms that arrive outside the Ban phase are ignored.
            if (mBanModel.GetStateMgr().CurrentGlobalState != BanGlobalState.Ban)
                return;
            mBanModel.GetBanOpMgr().GetBannedInfo().OnSelectBanHero(selectHeroId);
            // Only the local character's own pick raises the UI event, which carries the hero ID.
            if (playerId == TSingleton<UserData>.GetInstance().charId)
            {
                TSingleton<UILogicManager>.GetInstance().RaiseUIEvent(UILogicEventDefine.EUILogicEvent.UILogicEvent_NotifySelfSelectBanHero, selectHeroId);
            }
        }

        internal void NotifyConfirmBanHero(int playerId)
        {
            if (TestStop)
                return;
            if (mBanModel.GetStateMgr().CurrentGlobalState != BanGlobalState.Ban)
                return;
            mBanModel.GetBanOpMgr().GetBannedInfo().OnConfirmBanHero();
        }

        internal void NotifySelectHero(int playerId, int selectHeroId)
        {
            if (TestStop)
                return;
            mBanModel.GetSelectInfo().NotifySelectHero(playerId, selectHeroId);
        }

        internal void NotifyConfirmHero(int playerId)
        {
            if (TestStop)
                return;
            mBanModel.GetSelectInfo().NotifyConfirmHero(playerId);
            // For the local character, the confirmed hero is written into slot 0 of the user's
            // selected hero list when self info exists, and the self state advances to skin
            // selection.
            if (playerId == TSingleton<UserData>.GetInstance().charId)
            {
                BanPlayerInfo sinfo = mBanModel.GetSelectInfo().GetSelfInfo();
                if (sinfo != null)
                    TSingleton<UserData>.GetInstance().selectedheroList[0] = sinfo.SelectHeroID;
                mBanModel.GetStateMgr().ChangeSelfState(BanSelfState.SelSkin);
            }
        }

        internal void NotifyPvpAllConfirmHero()
        {
            if (TestStop)
                return;
            mBanModel.GetStateMgr().ChangeGlobalState(BanGlobalState.Finish);
        }

        internal void NotifyAllBanList(List<int> banList)
        {
            mBanModel.UpdateBanList(banList);
        }

        internal void NotifyTeamBanList(int teamId, List<int> list)
        {
            mBanModel.UpdateTeamBanList(teamId, list);
        }

        public Dictionary<int, BannedHeroSlot> GetBanTeamInfo(TeamType ttp)
        {
            return mBanModel.GetBanOpMgr().GetBannedInfo().GetBanInfo(ttp);
        }

        public void NotifyRefresh(BanGlobalState state, Dictionary<int, List<SelectInfo>> charSelDict,
            Dictionary<int, List<int>> banedHeroDict, List<int> mOpCharList, int lastTime)
        {
            foreach (int camp in banedHeroDict.Keys)
            {
                TeamType team = TeamType.FriendTeam;
                // A camp equal to the local player's team becomes FriendTeam; every other camp ID
                // maps to EnemyTeam.
                if (camp != TSingleton<LevelInfoManager>.GetInstance().PlayerTeamID)
                    team = TeamType.EnemyTeam;
                for (int i = 0; i < banedHeroDict[camp].Count; ++i)
                {
                    // Each ban is written at its list position, so index i of a camp's list fills
                    // slot i.
                    mBanModel.GetBanOpMgr().GetBannedInfo().SetBan(team, i, banedHeroDict[camp][i]);
                }
            }
            foreach (int camp in charSelDict.Keys)
            {
                for (int i = 0; i < charSelDict[camp].Count; ++i)
                {
                    // The pick is replayed first, and then SetSelHero applies the hero together
                    // with its bCheck flag.
                    mBanModel.GetSelectInfo().NotifySelectHero(charSelDict[camp][i].charId, charSelDict[camp][i].heroId);
                    mBanModel.GetSelectInfo().SetSelHero(charSelDict[camp][i].charId, charSelDict[camp][i].heroId, charSelDict[camp][i].bCheck);
                }
            }
            // Which phase is replayed depends on the local state: from None or Ban any server
            // phase is accepted, from SelectHero a Ban phase is ignored, and from Finish nothing
            // is replayed. Example: a local SelectHero with a server Ban leaves the state
            // unchanged.
            if (mBanModel.GetStateMgr().CurrentGlobalState == BanGlobalState.None
                || mBanModel.GetStateMgr().CurrentGlobalState == BanGlobalState.Ban)
            {
                if (state == BanGlobalState.Ban)
                {
                    // Only the first character in the operator list is treated as the ban
                    // operator; an empty list changes nothing.
                    if (mOpCharList.Count > 0)
                        NotifyBanOperationPlayer(mOpCharList[0], lastTime);
                }
                else if (state == BanGlobalState.SelectHero)
                {
                    NotifySelOperationPlayerList(mOpCharList, lastTime);
                }
                else if (state == BanGlobalState.Finish)
                {
                    mBanModel.GetStateMgr().ChangeGlobalState(BanGlobalState.Finish);
                }
            }
            else if (mBanModel.GetStateMgr().CurrentGlobalState == BanGlobalState.SelectHero)
            {
                if (state == BanGlobalState.SelectHero)
                {
                    NotifySelOperationPlayerList(mOpCharList, lastTime);
                }
                else if (state == BanGlobalState.Finish)
                {
                    mBanModel.GetStateMgr().ChangeGlobalState(BanGlobalState.Finish);
                }
            }
        }

        public void RequestRefresh()
        {
            TSingleton<NetManager>.GetInstance().SendToServerCombatProtcol((short)EPvpSubProtcol.PVP_SUB_BAN_HERO_REFRESH, null, 0, 0);
        }

        public void BeginBanState()
        {
            // Global state changes before self state; _BeginBanState runs the same two steps for
            // the notice path.
            mBanModel.GetStateMgr().ChangeGlobalState(BanGlobalState.Ban);
            mBanModel.GetStateMgr().ChangeSelfState(BanSelfState.BanHero);
        }



        void _BeginBanState()
        {
            mBanModel.GetStateMgr().ChangeGlobalState(BanGlobalState.Ban);
            mBanModel.GetStateMgr().ChangeSelfState(BanSelfState.BanHero);
        }

        void _BeginSelectState()
        {
            mBanModel.GetStateMgr().ChangeGlobalState(BanGlobalState.SelectHero);
            mBanModel.GetStateMgr().ChangeSelfState(BanSelfState.SelHero);
        }

        internal void OnServerNotifyStartBattle()
        {
            DevDebug.Log("_StartBattle");
            _StartBattle();
        }


        // 所有的人确认完毕之后，开始游戏
        // 进入游戏界面
        void _StartBattle()
        {
            // PVE combat loads the level named FIRE, and every other combat model loads ICE.
            if (TSingleton<CombatDataRemoteManager>.GetInstance().comBatModel == CombatModel.PVE)
            {
                LoadingLevelConfig.loadingLevel = "FIRE";
            }
            else
            {
                LoadingLevelConfig.loadingLevel = "ICE";
            }
            // The loading config is filled in before the state change, so the level and target
            // view are in place when loading begins.
            LoadingLevelConfig.to_view = GameState.GameState_Battle;
            TSingleton<GameStateMgr>.GetInstance().ChangeState(GameState.GameState_LoadingLevel);
        }
    }
}
