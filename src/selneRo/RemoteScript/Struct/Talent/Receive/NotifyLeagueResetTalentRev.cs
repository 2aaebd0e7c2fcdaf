/*
 * Receives the int result of a league hero talent reset and forwards it unchanged to the league
 * talent manager on the talent system singleton.
 */
using System;
using selneRo.Project.Assets.Scripts.RemoteScript;
using xGameUtility;
using selneRo.GameLogic.UILogic;
using static selneRo.GameLogic.UILogic.UILogicEventDefine;
using UnityEngine;
using selneRo.GameLogic.Others.TalentSystem;

namespace selneRo.RemoteScript.Struct.Talent.Receive
{
    class NotifyLeagueResetTalentRev : IReceriver
    {
        private int result;

        public bool Read(BaseStructRev mRev)
        {
            try
            {
                //操作结果
                result = mRev.ReadInt();
            }
            catch (Exception e)
            {
                ConnectProtocoolHelper.ReadError(this, e);
                return false;
            }
            return true;
        }

        public void Invoke()
        {
            // The result is passed without a zero check, so any distinction between success and
            // failure is left to the receiver.
            TSingleton<TalentSystem>.GetInstance().leagueTalentMgr.OnServerNotifyResetHeroTalent(result);
        }

        public bool ShouldInvoke()
        {
            return true;
        }
    }
}
