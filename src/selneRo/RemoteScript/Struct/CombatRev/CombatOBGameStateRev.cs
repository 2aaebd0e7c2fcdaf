/*
 * Receives an observer game state and a time value, and hands both to the UI as a GameStateParam
 * through the UILogicEvent_NotifyOBGameState event. Read takes the state byte first and the time
 * byte second. A failure is reported through ConnectProtocoolHelper.ReadError and returns false.
 */
using System;
using UnityEngine;
using selneRo.Project.Assets.Scripts.DataManager.Combat;
using selneRo.Project.Assets.Scripts.LevelScript;
using selneRo.Project.Assets.Scripts.LevelScript.LevelConfig;
using selneRo.Project.Assets.Scripts.LevelScript.LevelUtility;
using selneRo.Project.Assets.Scripts.DataManager;
using selneRo.Project.Assets.Scripts.DataManager.Char;
using selneRo.Project.Assets.Scripts.DataManager.Combat;
using selneRo.GameLogic.UILogic;
using selneRo.Project.Assets.Scripts.GameLogic.PlayerBag;
using selneRo.Project.Assets.Scripts.DataManager.Combat.Struct;
using xGameData;

namespace selneRo.RemoteScript.Struct.CombatRev
{
    class CombatOBGameStateRev : Project.Assets.Scripts.RemoteScript.AutoIReceriver<CombatOBGameStateRev>
    {
        private int time;
        /// <summary>
        /// Starts as the fight-in-progress message type; a successful Read replaces it with the
        /// received byte.
        /// </summary>
        private int obState = (int)eSend2ClientMsgType.S2CTip_MsgType_FightInProgress;

        public CombatOBGameStateRev()
        {
        }

        public bool Read(Project.Assets.Scripts.RemoteScript.BaseStructRev mRev)
        {
            try
            {
                obState = mRev.ReadByte();
                // Time arrives as one byte, so playTime ranges from 0 to 255.
                time = mRev.ReadByte();
            }
            catch (System.Exception e)
            {
                Project.Assets.Scripts.RemoteScript.ConnectProtocoolHelper.ReadError(this, e);
                return false;
            }

            return true;
        }

        public void Invoke()
        {
            GameStateParam param = new GameStateParam();
            param.gameState = obState;
            param.playTime = time;
            UILogicManager.GetInstance().RaiseUIEvent(UILogicEventDefine.EUILogicEvent.UILogicEvent_NotifyOBGameState, param);
        }

        public bool ShouldInvoke()
        {
            return true;
        }
    }
}
