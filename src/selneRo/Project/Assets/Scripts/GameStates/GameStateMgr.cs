/*
 * Tracks the current top-level game state and drives the per-tick update of core systems.
 * ChangeState only broadcasts a GameState_ChangeState UI event. CurrentState actually changes in
 * _OnGameStateChanged, which the constructor subscribes to OnGameStateChanged. That handler runs
 * cleanup for the previous state, stores the next state, and then runs entry work: loading scenes,
 * entering hero selection and setting the screen sleep timeout. FixedUpdate steps user data,
 * combat data, remote messages, sight and the record system each tick, except while playback or a
 * tutorial is paused.
 */
using System;
using UnityEngine;
using xGameUtility;

using selneRo.Project.Assets.Scripts.RemoteScript;
using selneRo.Project.Assets.Scripts.DataManager;
using selneRo.Project.Assets.Scripts.LevelScript.LevelConfig;
using selneRo.Project.Assets.Scripts.LevelScript;
using selneRo.Project.Assets.Scripts.DataManager.Combat;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteController.SightController;
using selneRo.Project.Assets.Scripts.GameLogic.FriendSystem;

using selneRo.GameLogic;
using selneRo.GameLogic.UILogic;
using selneRo.GameLogic.GameStrategy;
using selneRo.GameLogic.GameHallLogic.SelectHero;

using selneRo.Project.Assets.Scripts.OB;
using xGameData;

namespace selneRo.Project.Assets.Scripts.GameStates
{
    public class GameStateMgr : xGameUtility.TSingleton<GameStateMgr>, IDisposable
    {
        /// <summary>
        /// Holds the default GameState value until the first OnGameStateChanged event arrives. Its
        /// setter is private, so only the event handler changes it.
        /// </summary>
        private GameState mCurrentState;
        public GameState CurrentState
        {
            get { return mCurrentState; }
            private set { mCurrentState = value; }
        }

        #region 析构方法
        public GameStateMgr()
        {
            // Subscribing here means the listener exists as soon as the singleton is first
            // obtained. Dispose removes it again.
            _RegisterEvents();
        }

        public void Dispose()
        {
            _RemoveEvents();
            // Disposing also tears down the RemoteManager singleton, not only this manager's
            // listener.
            TSingleton<RemoteManager>.GetInstance().Dispose();
        }
        #endregion

        #region 公共方法

        public void ChangeState(GameState type)
        {
            // This does not set CurrentState. The state changes only when an OnGameStateChanged
            // event carrying a GameStateChangeParam reaches _OnGameStateChanged.
            TSingleton<UILogicManager>.GetInstance().RaiseUIEvent(UILogicEventDefine.EUILogicEvent.GameState_ChangeState, type);

            //如果当前为录制状态，存个快照
            if (TSingleton<OBRecordSystem>.GetInstance().CheckMode(OBRecordSystem.eRecordMode.eRecordMode_Rec))
            {
                // While recording, each requested change also stores a game-state snapshot.
                TSingleton<OBRecordSystem>.GetInstance().AddGameStateSnap();
            }
        }

        public void FixedUpdate(float fElpase)
        {
            // During paused playback, only the record system keeps ticking, so it can still
            // respond, and all other systems are frozen for that tick.
            if (TSingleton<OBRecordSystem>.GetInstance().CheckMode(OBRecordSystem.eRecordMode.eRecordMode_Play))
            {
                if (TSingleton<OBRecordSystem>.GetInstance().Paused())
                {
                    TSingleton<OBRecordSystem>.GetInstance().Update(fElpase);
                    return;
                }
            }

            // A paused teaching game skips every update below, including the record system.
            if (TSingleton<LevelInfoManager>.GetInstance().PauseTeachGame)
            {
                return;
            }

            // The order is user data, combat data, remote messages, sight, and finally the record
            // system, so the recorder runs after the other systems within the same tick.
            TSingleton<UserData>.GetInstance().Update(fElpase);

            TSingleton<CombatDataRemoteManager>.GetInstance().FixUpdate(fElpase);

            TSingleton<RemoteManager>.GetInstance().UpdateMessage(fElpase);

            TSingleton<RoleInOneSightMgr>.GetInstance().Update(fElpase);

            TSingleton<OBRecordSystem>.GetInstance().Update(fElpase);
        }
        #endregion

        #region 事件注册与响应
        private void _RegisterEvents()
        {
            TSingleton<UILogicManager>.GetInstance().AddEventListener(UILogicEventDefine.EUILogicEvent.OnGameStateChanged, _OnGameStateChanged);
        }

        private void _RemoveEvents()
        {
            TSingleton<UILogicManager>.GetInstance().RemoveEventListener(UILogicEventDefine.EUILogicEvent.OnGameStateChanged, _OnGameStateChanged);
        }

        private void _OnGameStateChanged(object param)
        {
            // Any payload that is not a GameStateChangeParam, including null, is ignored and
            // CurrentState keeps its value.
            GameStateChangeParam evtParam = param as GameStateChangeParam;
            if (evtParam == null)
            {
                return;
            }

            // Only leaving GameState_SeleteHero does cleanup. Every other listed state, and any
            // unlisted one, needs nothing on exit.
            switch (evtParam.lastStateType)
            {
                case GameState.GameState_Login:
                    break;
                case GameState.GameState_Hall:
                    break;
                case GameState.GameState_Battle:
                    break;
                case GameState.GameState_CreatPlayer:
                    break;

                case GameState.GameState_RankChallenge:
                    break;

                case GameState.GameState_Store:
                    break;

                case GameState.GameState_PlayerDepot:
                    break;

                case GameState.GameState_MissionReward:
                    break;
                case GameState.GameState_SeleteHero:
                    // MapMode is read at exit time, so it must still match the mode used on entry.
                    // That way the system that was entered, BanSelHeroSystem for the two 5v5 modes
                    // or SelectHeroSystem otherwise, is the one that exits.
                    if (TSingleton<CombatDataRemoteManager>.GetInstance().MapMode == CombatMapMode.CMM_5V5_DEFENCE
                        || TSingleton<CombatDataRemoteManager>.GetInstance().MapMode == CombatMapMode.CMM_5V5_NVD)
                    {
                        TSingleton<BanSelHeroSystem>.GetInstance().Exit();
                    }
                    else
                    {
                        TSingleton<SelectHeroSystem>.GetInstance().Exit();
                    }
                    // The SelectHeroSystem hero list view is disposed in both branches, even when
                    // BanSelHeroSystem was the one used.
                    TSingleton<SelectHeroSystem>.GetInstance().HeroListView.Dispose(); 
                    break;
                case GameState.GameState_LoadingLevel:
                    break;

                case GameState.GameState_Social:
                    break;

                case GameState.GameState_Strengthen:
                    break;

                case GameState.GameState_Message:
                    break;

                case GameState.GameState_Player:
                    break;

                case GameState.GameState_Room:
                    break;

                case GameState.GameState_PVPMode:
                    break;

                case GameState.GameState_Amulet:
                    break;

                case GameState.GameState_Inscription:
                    break;

                case GameState.GameState_Near:
                    break;

                case GameState.GameState_Honor:
                    break;

                case GameState.GameState_CharInfo:
                    break;

                case GameState.GameState_GroupInvite:
                    break;

                case GameState.GameState_MsgInvite:
                    break;
            }

            // CurrentState is assigned between the exit switch and the entry switch. Exit cleanup
            // therefore still sees the old state, and entry work sees the new one.
            this.CurrentState = evtParam.nextStateType;

            switch (evtParam.nextStateType)
            {
                case GameState.GameState_Login:
                    {
                        // The returned instances are discarded; these calls matter only for what
                        // obtaining each singleton does.
                        TSingleton<NetManager>.GetInstance();
                        TSingleton<SocketExceptionMgr>.GetInstance();
                    }
                    break;
                case GameState.GameState_Hall:
                    {
                        TSingleton<LevelLoader>.GetInstance().Loadlevel("GameHallScene");
                        
                        // The social request with code 6 and no payload is sent only when the
                        // locally known application count is zero or less.
                        if(FriendSystem.Instance.ApplyCount.Value <= 0)
                        {
                            //进入大厅界面，这里去请求好友申请列表，为了解决 好友红点提示恢复问题
                            TSingleton<NetManager>.GetInstance().SendToServerSocialProtcol(6, null);
                        }
                        // Hall, PVPMode and RoomList restore the timeout from GameManager.
                        // MatchWait, SeleteHero, LoadingLevel and CustomRoom keep the screen
                        // always on. States not handled here leave the timeout as it was.
                        Screen.sleepTimeout = TSingleton<GameManager>.GetInstance().SleepTimeOut;
                    }
                    break;
                case GameState.GameState_Battle:
                    break;
                case GameState.GameState_CreatPlayer:
                    break;

                case GameState.GameState_RankChallenge:
                    break;

                case GameState.GameState_Store:
                    break;
                case GameState.GameState_PlayerDepot:
                    break;
                case GameState.GameState_MissionReward:
                    break;
                case GameState.GameState_MatchWait:
                    {
                        Screen.sleepTimeout = SleepTimeout.NeverSleep;
                        break;
                    }
                case GameState.GameState_SeleteHero:
                    {
                        Screen.sleepTimeout = SleepTimeout.NeverSleep;

                        // This is the same map-mode test as on exit: the two 5v5 modes use
                        // BanSelHeroSystem and every other mode uses SelectHeroSystem.
                        if (TSingleton<CombatDataRemoteManager>.GetInstance().MapMode == CombatMapMode.CMM_5V5_DEFENCE
                        || TSingleton<CombatDataRemoteManager>.GetInstance().MapMode == CombatMapMode.CMM_5V5_NVD)
                        {
                            TSingleton<BanSelHeroSystem>.GetInstance().Enter();
                        }
                        else
                        {
                            TSingleton<SelectHeroSystem>.GetInstance().Enter();
                        }

                        // In offline mode no scene is loaded here, unlike the LoadingLevel path,
                        // which loads OffLineHallScene for the same target.
                        if (!TSingleton<RemoteManager>.GetInstance().OffLine)
                        {
                            TSingleton<LevelLoader>.GetInstance().Loadlevel("GameHallScene");
                        }
                    }
                    break;
                case GameState.GameState_LoadingLevel:
                    
                    Screen.sleepTimeout = SleepTimeout.NeverSleep;
                    // The scene is chosen from the static LoadingLevelConfig.to_view, so it must
                    // be set before switching to LoadingLevel. A target with no matching branch
                    // loads nothing.
                    if (LoadingLevelConfig.to_view == GameState.GameState_Hall)
                    {
                        TSingleton<LevelLoader>.GetInstance().Loadlevel("GameHallScene");
                    }
                    else if (LoadingLevelConfig.to_view == GameState.GameState_SeleteHero)
                    {
                        if (!TSingleton<RemoteManager>.GetInstance().OffLine)
                        {
                            TSingleton<LevelLoader>.GetInstance().Loadlevel("GameHallScene");
                        }
                        else
                        {
                            TSingleton<LevelLoader>.GetInstance().Loadlevel("OffLineHallScene");
                        }
                    }
                    else if (LoadingLevelConfig.to_view == GameState.GameState_PVPMode)
                    {
                        TSingleton<LevelLoader>.GetInstance().Loadlevel("GameHallScene");
                    }
                    else if (LoadingLevelConfig.to_view == GameState.GameState_Tutorial)
                    {
                        TSingleton<LevelLoader>.GetInstance().Loadlevel("Tutorial");
                    }
                    else if (LoadingLevelConfig.to_view == GameState.GameState_TeachNoraml)
                    {
                        TSingleton<LevelLoader>.GetInstance().Loadlevel("3v3Teach");
                    }
                    else if (LoadingLevelConfig.to_view == GameState.GameState_TeachAdvance)
                    {
                        TSingleton<LevelLoader>.GetInstance().Loadlevel("TeachAdvance");
                    }
                    else if (LoadingLevelConfig.to_view == GameState.GameState_Teach)
                    {
                        TSingleton<LevelLoader>.GetInstance().Loadlevel("Teaching");
                    }
                    else if (LoadingLevelConfig.to_view == GameState.GameState_Battle)
                    {
                        // PVE combat loads FIRE whatever MapMode is. The map-mode tests below
                        // apply only to other combat models.
                        if (TSingleton<CombatDataRemoteManager>.GetInstance().comBatModel == CombatModel.PVE)
                        {
                            TSingleton<LevelLoader>.GetInstance().Loadlevel("FIRE");
                        }
                        else if (TSingleton<CombatDataRemoteManager>.GetInstance().MapMode == CombatMapMode.CMM_3V3_ICE_MAP)
                        {
                            TSingleton<LevelLoader>.GetInstance().Loadlevel("ICE");
                        }
                        else if (TSingleton<CombatDataRemoteManager>.GetInstance().MapMode == CombatMapMode.CMM_3V3_ARAM)
                        {
                            TSingleton<LevelLoader>.GetInstance().Loadlevel("ICE");
                        }
                        else if (TSingleton<CombatDataRemoteManager>.GetInstance().MapMode >= CombatMapMode.CMM_1V1 && TSingleton<CombatDataRemoteManager>.GetInstance().MapMode <= CombatMapMode.CMM_4V4)
                        {
                            TSingleton<LevelLoader>.GetInstance().Loadlevel("3v3new_caodi");
                        }
                        else if (TSingleton<CombatDataRemoteManager>.GetInstance().MapMode == CombatMapMode.CMM_3V3_ICE1v1v1)
                        {
                            TSingleton<LevelLoader>.GetInstance().Loadlevel("3v3_ice");
                        }
                        else if (TSingleton<CombatDataRemoteManager>.GetInstance().MapMode == CombatMapMode.CMM_5V5_DEFENCE)
                        {
                            TSingleton<LevelLoader>.GetInstance().Loadlevel("3v3Pro");
                        }
                        else if (TSingleton<CombatDataRemoteManager>.GetInstance().MapMode == CombatMapMode.CMM_5V5_BLOOD || TSingleton<CombatDataRemoteManager>.GetInstance().MapMode == CombatMapMode.CMM_5V5_NVD)
                        {
                            TSingleton<LevelLoader>.GetInstance().Loadlevel("5v5_01");
                        }
                        else if (TSingleton<CombatDataRemoteManager>.GetInstance().MapMode == CombatMapMode.CMM_5V5_MAGIC)
                        {
                            TSingleton<LevelLoader>.GetInstance().Loadlevel("Despair_Canyon");
                        }
                        else if (TSingleton<CombatDataRemoteManager>.GetInstance().MapMode == CombatMapMode.CMM_5V5_FROSTMAP)
                        {
                            // A battle whose map mode matches none of these branches loads no
                            // level.
                            TSingleton<LevelLoader>.GetInstance().Loadlevel("5v5_01_ice");
                        }
                    }
                    else if(LoadingLevelConfig.to_view == GameState.GameState_OffLineHall)
                    {
                        TSingleton<LevelLoader>.GetInstance().Loadlevel("OffLineHallScene");
                    }
                    break;
                case GameState.GameState_Social:
                    break;

                case GameState.GameState_Strengthen:
                    break;

                case GameState.GameState_Message:
                    break;

                case GameState.GameState_Player:
                    break;

                case GameState.GameState_Room:
                    break;

                // PVPMode reloads the hall scene and restores the normal sleep timeout, just as
                // Hall does, but without the social request.
                case GameState.GameState_PVPMode:
                    {
                        TSingleton<LevelLoader>.GetInstance().Loadlevel("GameHallScene");
                        Screen.sleepTimeout = TSingleton<GameManager>.GetInstance().SleepTimeOut;
                    }
                    break;

                case GameState.GameState_Amulet:
                    break;

                case GameState.GameState_Inscription:
                    break;

                case GameState.GameState_Near:
                    break;

                case GameState.GameState_Honor:
                    break;

                case GameState.GameState_CharInfo:
                    break;

                case GameState.GameState_GroupInvite:
                    break;

                case GameState.GameState_MsgInvite:
                    break;
                case GameState.GameState_RoomList:
                    {
                        Screen.sleepTimeout = TSingleton<GameManager>.GetInstance().SleepTimeOut;
                    }
                    break;
                case GameState.GameState_CustomRoom:
                    {
                        Screen.sleepTimeout = SleepTimeout.NeverSleep;
                    }
                    break;
            }
        }

        private void _OnGameHallStateChangeEnd(object param)
        {
            GameStateChangeParam evtParam = param as GameStateChangeParam;
            if (evtParam == null)
            {
                return;
            }

            switch (evtParam.lastStateType)
            {
                case GameState.GameState_Hall:
                    {
                        break;
                    }
            }

            switch (evtParam.nextStateType)
            {
                case GameState.GameState_Hall:
                    {
                        break;
                    }
            }
        }
        #endregion
    }
}
