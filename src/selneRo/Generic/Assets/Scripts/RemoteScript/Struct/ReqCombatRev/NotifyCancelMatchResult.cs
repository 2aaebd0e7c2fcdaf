/*
 * Handles the server's reply to a match cancel. Read takes one int result code from the stream,
 * and Invoke, which runs afterwards, turns a success code into a UI event with no payload.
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
using selneRo.Project.Assets.Scripts.DataManager.Combat;
using selneRo.GameLogic.GameHallLogic.PreBattle;
using selneRo.Project.Assets.Scripts.GameStates;

namespace selneRo.Generic.Assets.Scripts.RemoteScript.Struct.ReqCombatRev
{
    class NotifyCancelMatchResult:AutoIReceriver<NotifyCancelMatchResult>
    {

        /// <summary>
        /// Holds the code from the latest successful Read. Zero means the cancel succeeded.
        /// </summary>
        int _result;
        #region IReceriver 成员

        public bool Read(BaseStructRev mRev)
        {
            try
            {
                _result = mRev.ReadInt(); 
            }
            catch (Exception ex)
            {
                // A stream too short for an int makes ReadInt throw. The error is logged through
                // the helper and Read reports failure by returning false.
                ConnectProtocoolHelper.ReadError(this, ex);
                return false;

            }
            return true;
        }

        public void Invoke()
        {
            // Only a zero result raises the cancel event. Nonzero results are dropped without
            // notice.
            if (_result==0)
            {
                TSingleton<UILogicManager>.GetInstance().RaiseUIEvent(EUILogicEvent.UILogicEvent_NotifyCancelCombatMacth,null);
            }
        }

        public bool ShouldInvoke()
        {
            return true;
        }

        #endregion
    }
}
