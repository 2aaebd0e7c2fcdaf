/*
 * Receives the result of activating a talent as one int. When invoked, it passes that result to
 * the talent system singleton.
 */
using System;
using selneRo.Project.Assets.Scripts.RemoteScript;
using selneRo.GameLogic.Others.TalentSystem;
using xGameUtility;

namespace selneRo.Generic.Assets.Scripts.RemoteScript.Struct.TalentRev
{
    class ActiveTalentRev : IReceriver
    {
        private int result;

        public ActiveTalentRev() { }

        public bool Read(selneRo.Project.Assets.Scripts.RemoteScript.BaseStructRev mRev)
        {
            try 
            {
                // Invoke must follow a successful Read. The field keeps its last value, which is 0
                // on a new instance.
                result = mRev.ReadInt();
            }catch(Exception ex)
            {
                ConnectProtocoolHelper.ReadError(this,ex);
                return false;
            }

            return true;
        }

        public void Invoke()
        {
            TSingleton<TalentSystem>.GetInstance().OnServerNotifyActiveTalentResult(result);
        }

        public bool ShouldInvoke()
        {
            return true;
        }
    }
}
