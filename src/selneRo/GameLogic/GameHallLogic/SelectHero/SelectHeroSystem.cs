/*
 * Singleton that owns the hero-selection screen's state: the hero list view, the local selection,
 * the per-seat pick table and the countdown. Enter activates it and resets the managers in a fixed
 * order. Update drives the countdown each frame, and Exit stops the timer and drops its listeners.
 * Server pushes arrive through NotifyRefresh and OnServerNotifyStartBattle. NotifyRefresh writes
 * each team's picks into PlayerSelectInfoMgr and updates the timer. OnServerNotifyStartBattle
 * moves the game into level loading. QuitSelectHero leaves the screen and, where connected, tells
 * the server, with the route chosen by combat model.
 */
using System;
using UnityEngine.Events;
using selneRo.GameLogic.UILogic;
using selneRo.Project.Assets.Scripts.DataManager;
using selneRo.Project.Assets.Scripts.DataManager.Combat;
using selneRo.Project.Assets.Scripts.GameStates;
using selneRo.Project.Assets.Scripts.LevelScript.LevelConfig;
using selneRo.Project.Assets.Scripts.RemoteScript;
using selneRo.RemoteScript.Struct;
using selneRo.Utility;
using xGameUtility;

namespace selneRo.GameLogic.GameHallLogic.SelectHero
{
    /// <summary>
    /// Reached through TSingleton, so the four managers below are created once with the instance
    /// and reused across every Enter and Exit.
    /// </summary>
    public class SelectHeroSystem :TSingleton<SelectHeroSystem> ,IDisposable
    {
        #region 内部数据
        /// <summary>
        /// Changed only by Enter and Exit; nothing here checks it before acting.
        /// </summary>
        private bool mIsActive = false;
        private HeroListView      mHeroListView = new HeroListView(); 
        private HeroSelection     mHeroSelection = new HeroSelection();
        private PlayerSelectInfoMgr mPlayerSelectInfoMgr = new PlayerSelectInfoMgr();
        /// <summary>
        /// Does not tick by itself; Update below must be called each frame for its countdown to
        /// move.
        /// </summary>
        private SelectHeroTimeMgr mTimeMgr = new SelectHeroTimeMgr();
        #endregion

        #region 外部接口
        public bool IsActive { get { return mIsActive; } }

        public HeroListView HeroListView { get { return mHeroListView; } }
        public HeroSelection HeroSelection { get { return mHeroSelection; } } 
        public PlayerSelectInfoMgr PlayerSelectMgr { get { return mPlayerSelectInfoMgr; } }
        public SelectHeroTimeMgr TimeMgr { get { return mTimeMgr; } }

        #endregion

        public void Dispose()
        {
            
        }

        /// <summary>
        /// Managers are reset before the hero list is reloaded; TimeMgr.Reset registers on the user
        /// seat listener, which works because the seat layout already exists even though
        /// PlayerSelectMgr.Reset runs afterwards.
        /// </summary>
        public void Enter()
        {
            mIsActive = true;
            HeroSelection.Reset();
            TimeMgr.Reset();
            PlayerSelectMgr.Reset();

            // 动态加载英雄图片
            TSingleton<SelectHeroSystem>.GetInstance().HeroListView.UpdateCurrentHeroList();
        }


        public void Exit()
        {
            // Seat, selection and list data are left as they are until the next Enter resets them.
            // Only the timer is stopped and its listeners removed.
            mTimeMgr.Clear();
            mIsActive = false;
        }

        /// <summary>
        /// Not gated by IsActive. After Exit it still does nothing, because Clear stopped the timer
        /// and the timer skips stopped updates.
        /// </summary>
        public void Update()
        {
            mTimeMgr.Update();
        }

        /// <summary>
        /// Outside PVE and PVP this does nothing; offline PVE sends no message because there is no
        /// server to tell.
        /// </summary>
        public void QuitSelectHero()
        {
            if (TSingleton<CombatDataRemoteManager>.GetInstance().comBatModel ==
                CombatModel.PVE)
            {
                // Offline PVE only changes game state and sends nothing.
                if (TSingleton<RemoteManager>.GetInstance().OffLine)
                {
                    TSingleton<GameStateMgr>.GetInstance().ChangeState(GameState.GameState_OffLineHall);
                }
                else
                {
                    // 返回到PVP界面上
                    TSingleton<GameStateMgr>.GetInstance().ChangeState(GameState.GameState_PVPMode);
                    // The game state is changed before the quit message is sent, in both the PVE
                    // and PVP branches.
                    TSingleton<NetManager>.GetInstance().SendToServerReqCombatProtcol((short)EReqCombatSubProtcol.REQCOMBAT_SUB_QUITPVE, new object[0]);
                }
            }
            else if (TSingleton<CombatDataRemoteManager>.GetInstance().comBatModel ==
                     CombatModel.PVP)
            {
                TSingleton<GameStateMgr>.GetInstance().ChangeState(GameState.GameState_PVPMode);
                // Unlike the PVE quit, this message carries the player's team id from
                // LevelInfoManager.
                TSingleton<NetManager>.GetInstance().SendToServerCombatProtcol((short)EPvpSubProtcol.PVP_SUB_QUITPVP , new object[0] ,
                                                                            TSingleton<LevelInfoManager>.GetInstance().PlayerTeamID ,
                                                                            1);
            }
        }

        #region ServerPush
        public void OnServerNotifyStartBattle()
        {
            DevDebug.Log("_StartBattle");
            _StartBattle();
        }

        private void _StartBattle()
        {
            // Only PVE loads "FIRE"; PVP and any other model load "ICE".
            if (TSingleton<CombatDataRemoteManager>.GetInstance().comBatModel ==
                CombatModel.PVE)
            {
                LoadingLevelConfig.loadingLevel = "FIRE";
            }
            else
            {
                LoadingLevelConfig.loadingLevel = "ICE";
            }
            // Both static fields are set before ChangeState, so they already hold this battle's
            // values when the loading state begins.
            LoadingLevelConfig.to_view = GameState.GameState_Battle;
            TSingleton<GameStateMgr>.GetInstance().ChangeState(GameState.GameState_LoadingLevel);
        }
        #endregion

        /// <summary>
        /// Each dictionary entry is one team; a team is treated as friendly only if it contains the
        /// local character id.
        /// </summary>
        public void NotifyRefresh(BanGlobalState eState,
                   System.Collections.Generic.Dictionary<int, System.Collections.Generic.List<SelectInfo>> charSelDict,
                   int remainTime)
        {
            // An empty or null dictionary returns before the timer is touched. Such a call ignores
            // remainTime, and a Finish state in it never starts the final countdown.
            if (null == charSelDict ||
                0 == charSelDict.Count)
            {
                return;
            }

            foreach (var kvp in charSelDict)
            {
                var selList = kvp.Value;
                // Example: a team list holding ids 7 and 9 is friendly when the local id is 9, and
                // enemy when it is neither.
                TeamType selTeamType = TeamType.EnemyTeam;
                for (int i = 0; i < selList.Count; i++)
                {
                    if (selList[i].charId == TSingleton<UserData>.GetInstance().charId)
                    {
                        selTeamType = TeamType.FriendTeam;
                        break;
                    }
                }

                for (int i = 0; i < selList.Count; i++)
                {
                    SelectInfo info = selList[i];
                    // Entries with no hero picked are skipped, so their seats keep their earlier
                    // state.
                    if (0 < info.heroId)
                    {
                        if (selTeamType == TeamType.FriendTeam)
                        {
                            // Unknown friendly ids take the lowest free friend seat, so the order
                            // entries arrive in decides seat order. The local player already holds
                            // seat 0 after Reset.
                            PlayerSelectMgr.SetFriendPlayerSelectInfo(info.charId, info.heroId);
                            if (info.charId == TSingleton<UserData>.GetInstance().charId)
                            {
                                // Keeps the UserData hero list in step with the local player's
                                // pick as the server reports it.
                                TSingleton<UserData>.GetInstance().selectedheroList[0] = info.heroId;
                            }
                            // The pick is written before the confirm flag. Outside ban mode
                            // SetSelectHero ignores changes on a confirmed seat, so the reverse
                            // order could drop the final pick.
                            PlayerSelectMgr.SetPlayerConfirmState(selTeamType, info.charId, info.bCheck);
                        }
                        else
                        {
                            // Enemy seats are matched by list index, not character id, and any
                            // picked enemy is shown as confirmed.
                            PlayerSelectMgr.SetSeatConfirmState(selTeamType, i, true);
                        }
                    }
                }
            }
            // Updates the remaining time without changing the countdown state or the total.
            TimeMgr.RestartTime(remainTime);
            // On finish the final countdown length is set before RunFinalCountdown reads it.
            if (eState == BanGlobalState.Finish)
            {
                TSingleton<UILogicManager>.GetInstance().RaiseUIEvent(UILogicEventDefine.EUILogicEvent.UILogicEvent_NotifyConfirmSelHeroAllResult, remainTime);
                TimeMgr.OnServerNotifyLastCountTime(remainTime);
                // RunFinalCountdown raises OnFinalCountDown here, before the next line marks seats
                // confirmed. Handlers of that event therefore still see IsAllPlayerConfirmHero as
                // false. A repeated Finish push restarts the final countdown.
                TimeMgr.OnServerNotifyPvpAllConfirm();
                // Marks every seat in both teams confirmed, including empty ones, and sets
                // IsAllPlayerConfirmHero.
                PlayerSelectMgr.OnServerNotifyPvpAllConfirm();
            }
        }
    }
}
