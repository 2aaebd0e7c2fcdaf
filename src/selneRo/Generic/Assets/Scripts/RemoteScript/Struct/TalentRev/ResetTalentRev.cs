/*
 * Reads the int result of a hero talent reset and hands it unchanged to the talent system
 * singleton, without interpreting it here.
 */
using System;
using selneRo.Project.Assets.Scripts.RemoteScript;
using xGameUtility;
using selneRo.GameLogic.Others.TalentSystem;

namespace selneRo.Generic.Assets.Scripts.RemoteScript.Struct.TalentRev
{
    class ResetTalentRev : IReceriver
    {
        /// <summary>
        /// Not checked in this class: zero and nonzero values are both forwarded as they are.
        /// </summary>
        private int result;
        public bool Read(BaseStructRev mRev)
        {
            try
            {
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
            TSingleton<TalentSystem>.GetInstance().OnServerNotifyResetHeroTalentResult(result);
        }

        public bool ShouldInvoke()
        {
            return true;
        }
    }
}
