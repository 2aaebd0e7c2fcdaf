/*
 * Reacts to socket disconnect and timeout events raised through UILogicManager, and picks a
 * recovery step from the current game state and from which socket failed. The constructor
 * subscribes both handlers and Dispose unsubscribes them, so the handlers keep firing until the
 * singleton is disposed. In battle, a combat-socket drop after the battle has started tears down
 * RemoteManager and reconnects the game server, but only when IsAutoConnectPublishServer is set.
 * During player creation, a game-socket drop shows a message whose confirmation reconnects.
 * Timeouts reconnect the combat server only outside hero selection, battle and pre-battle, and
 * only when a char_status bit test passes.
 */
using System;
using UnityEngine;
using selneRo.GameLogic.UILogic;
using xGameUtility;
using selneRo.GameLogic.GameHallLogic.PreBattle;
using selneRo.Project.Assets.Scripts.DataManager;
using selneRo.Project.Assets.Scripts.GameStates;
using selneRo.Project.Assets.Scripts.LevelScript.LevelConfig;

namespace selneRo.Project.Assets.Scripts.RemoteScript
{
    public class SocketExceptionMgr : TSingleton<SocketExceptionMgr> , IDisposable
    {
        /// <summary>
        /// Only the in-battle branch of OnDisconnect reads this flag; while it is false, combat
        /// disconnects in battle get no recovery.
        /// </summary>
        public bool IsAutoConnectPublishServer { get; set; }
        public SocketExceptionMgr()
        {
            // Subscribing here makes the handlers live as soon as the singleton instance is first
            // created.
            _RegisterEvents();
        }
        public void Dispose()
        {
            _RemoveEvents();
        }

        private void _RegisterEvents()
        {
            TSingleton<UILogicManager>.GetInstance().AddEventListener(UILogicEventDefine.EUILogicEvent.LogicEvent_Disconnect, OnDisconnect);
            TSingleton<UILogicManager>.GetInstance().AddEventListener(UILogicEventDefine.EUILogicEvent.LogicEvent_TimeOut, OnTimeOut);
        }
        private void _RemoveEvents()
        {
            TSingleton<UILogicManager>.GetInstance().RemoveEventListener(UILogicEventDefine.EUILogicEvent.LogicEvent_Disconnect, OnDisconnect);
            TSingleton<UILogicManager>.GetInstance().RemoveEventListener(UILogicEventDefine.EUILogicEvent.LogicEvent_TimeOut, OnTimeOut);
        }
        /// <summary>
        /// 断线处理
        /// </summary>
        /// <param name="param"></param>
        protected virtual void OnDisconnect(object param)
        {
            // param is cast to SocketManagerType, so whoever raises the event must pass that enum
            // boxed, or the cast throws InvalidCastException. Disconnects in states other than
            // battle and player creation are ignored.
            if (TSingleton<GameStateMgr>.GetInstance().CurrentState == GameState.GameState_Battle)
            {
                //战斗中游戏断线，自动重连
                if ((SocketManagerType)param == SocketManagerType.COMBAT_SOCKET && TSingleton<LevelInfoManager>.GetInstance().m_BattleStarted.Value)
                {
                    if (IsAutoConnectPublishServer)
                    {
                        // Existing connections are disposed first, and only then is a new
                        // game-server connection started.
                        TSingleton<RemoteManager>.GetInstance().Dispose();
                        TSingleton<RemoteManager>.GetInstance().ReConnectGameServer();
                    }
                }
            }
            else if(TSingleton<GameStateMgr>.GetInstance().CurrentState==GameState.GameState_CreatPlayer)
            {
                //if the server disconnect while the plater doesn't login in ,notify the player
                if ((SocketManagerType)param == SocketManagerType.GAME_SOCKET)
                {
                    // The reconnect is not immediate: it waits until the player confirms the
                    // message, which calls OkCallBack.
                    var msg = new MessageCallBackParam();
                    msg.message = UIStringHelper.GetUIStringInfo(540);
                    msg.callback = OkCallBack;
                    TSingleton<UILogicManager>.GetInstance().RaiseUIEvent(UILogicEventDefine.EUILogicEvent.UILogicEvent_NotifyMessageCallBack, msg);
                }
            }
        }
        /// <summary>
        /// 超时处理
        /// </summary>
        /// <param name="param"></param>
        protected virtual void OnTimeOut(object param)
        {
            // All four conditions must hold. The last needs char_status to share at least one bit
            // with 62: for example 2 or 6 passes, while 1 or 64 does not.
            if (TSingleton<GameStateMgr>.GetInstance().CurrentState != GameState.GameState_SeleteHero
                && TSingleton<GameStateMgr>.GetInstance().CurrentState != GameState.GameState_Battle
                && !TSingleton<PreBattlePrepareSystem>.GetInstance().HasEnter
                && (TSingleton<UserData>.GetInstance().char_status & 62) != 0)
            {
                //战斗服超时，自动重连
                if ((SocketManagerType)param == SocketManagerType.COMBAT_SOCKET)
                {
                    // Unlike the battle path in OnDisconnect, nothing is disposed before
                    // reconnecting.
                    TSingleton<RemoteManager>.GetInstance().ReConnectCombatServer();

                }
            }


        }
        void OkCallBack()
        {
            TSingleton<RemoteManager>.GetInstance().ReConnectGameServer();
        }

        void OkCallBackPublish()
        {
            TSingleton<RemoteManager>.GetInstance().ConnectPublishServer();
        }
    }
}
