/*
 * Handles the server's confirmation that a match request was queued. Read takes a mode byte and a
 * wait time, and Invoke always forwards the wait time to MatchWaitMgr. Unless the client is in
 * battle or loading a level, Invoke then notifies the UI, marks the user as matching, returns to
 * the hall and exits the pre-battle preparation; in those two states it sets MatchWaitMgr.WaitJoin
 * instead. In both cases it ends by clearing BReStartConnect and applying the mode.
 */
using System;
using selneRo.Project.Assets.Scripts.RemoteScript;
using UnityEngine;
using selneRo.GameLogic.UILogic;
using static selneRo.GameLogic.UILogic.UILogicEventDefine;
using selneRo.GameLogic.GameStrategy;
using xGameUtility;
using selneRo.RemoteScript.DataMgr;
using selneRo.GameLogic.UILogic.GameHallLogic;
using selneRo.Project.Assets.Scripts.DataManager;
using selneRo.Project.Assets.Scripts.DataManager.Combat;
using selneRo.GameLogic.GameHallLogic.PreBattle;
using selneRo.Project.Assets.Scripts.GameStates;

namespace selneRo.Generic.Assets.Scripts.RemoteScript.Struct.ReqCombatRev
{
    class JoinCombatReqRev:AutoIReceriver<JoinCombatReqRev>
    {
        #region IReceriver 成员
        int _waitTime;
        int _mode;
        public bool Read(BaseStructRev mRev)
        {
            try
            {
                _mode = mRev.ReadByte();//模式
                _waitTime = mRev.ReadInt();//等待时间
            }
            catch (Exception ex)
            {
                ConnectProtocoolHelper.ReadError(this, ex);
                return false;

            }
            return true;
        }

        public void Invoke()
        {
            TSingleton<MatchWaitMgr>.GetInstance().OnServerNotifyWaitTime(_waitTime);
            
            {//如果没有在战斗中
                // Only these two states defer the switch. Every other state, hero select included,
                // goes straight back to the hall.
                if (TSingleton<GameStateMgr>.GetInstance().CurrentState != GameState.GameState_Battle &&
                    TSingleton<GameStateMgr>.GetInstance().CurrentState != GameState.GameState_LoadingLevel)
                 {
                    // The payload is a comma-joined string; for example, mode 2 with a wait of 30
                    // becomes "2,30".
                    TSingleton<UILogicManager>.GetInstance().RaiseUIEvent(EUILogicEvent.UILogicEvent_NotifyRequestCombatResult, _mode + "," + _waitTime);
                    TSingleton<UserData>.GetInstance().IsMatchingGame = true;
                    TSingleton<GameStateMgr>.GetInstance().ChangeState(GameState.GameState_Hall);
                    //清除英雄选择界面
                    TSingleton<PreBattlePrepareSystem>.GetInstance().Exit();
                    
                    TSingleton<MatchWaitMgr>.GetInstance().WaitJoin = false ;
                    
                }
                else
                { 
                    //等待游戏启动成功后再统一重新连接
                    TSingleton<MatchWaitMgr>.GetInstance().WaitJoin = true;
                }
            }
            TSingleton<CombatDataRemoteManager>.GetInstance().BReStartConnect = false;
            // The byte is cast straight to RemoteCombatMode, so the server's mode values must
            // match that enum's numbering.
            TSingleton<CombatDataRemoteManager>.GetInstance().SetRemoteMode((RemoteCombatMode)_mode);
        }

        public bool ShouldInvoke()
        {
            return true;
        }

        #endregion
    }
}
