/*
 * Stores a PVP broadcast text from the server in BroadcastSystem via SavePVPMessage.
 */
using System;
using selneRo.GameLogic.Others;
using selneRo.Project.Assets.Scripts.RemoteScript;
using xGameUtility;

namespace selneRo.Project.Assets.Scripts.DataManager.Combat.Struct
{
    class PvpBroadCastRev : AutoIReceriver<PvpBroadCastRev>, IReceriver
    {
        private string msg;
        public PvpBroadCastRev()
        {

        }

        public bool Read(BaseStructRev mRev)
        {
            try
            {
                // The whole payload is one string read with ReadBString. A read failure is
                // reported through ReadError and the message is rejected.
                msg = mRev.ReadBString();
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
            TSingleton<BroadcastSystem>.GetInstance().SavePVPMessage(msg);
        }

        public bool ShouldInvoke()
        {
            return true;
        }
    }
}
