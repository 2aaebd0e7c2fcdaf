/*
 * Reports the winning team as one int, which Init copies from the first array slot and Write
 * sends. ShouldSend always allows sending.
 */
using System;
using selneRo.Project.Assets.Scripts.RemoteScript;

namespace selneRo.Generic.Assets.Scripts.RemoteScript.Struct.CombatSend
{
    class PvnCombatEndSend : AutoISender<PvnCombatEndSend>
    {
        int mWinTeam;

        #region ISender 成员

        public bool Write(BaseStructSend send)
        {
            try
            {
                send.WriteInt(mWinTeam);
            }
            catch (Exception ex)
            {
                ConnectProtocoolHelper.WriteError(this, ex);
                return false;
            }
            return true;
        }

        public bool Init(object[] datas)
        {
            // An empty array returns false and leaves mWinTeam unchanged.
            if (datas.Length < 1){
                return false;
            }

            // The element must be a boxed int.
            mWinTeam = (int)datas[0];
            return true;
        }

        public bool ShouldSend(object[] datas)
        {
            return true;
        }

        #endregion
    }
}
