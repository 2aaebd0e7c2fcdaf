/*
 * Decodes the reply to a request to join a corps and passes the result and corps id to the corps
 * system.
 */
using System;
using selneRo.GameLogic.Others.CorpsSystem;

namespace selneRo.RemoteScript.Struct.Corps.CorpsRev
{
    class JoinCorpsRev : Project.Assets.Scripts.RemoteScript.IReceriver
    {
        int result;
        int corpsId;
        public bool Read(Project.Assets.Scripts.RemoteScript.BaseStructRev mRev)
        {
            try
            {
                result = mRev.ReadInt();
                if (result == 0)
                {
                    // The corps id is present only on success. On failure corpsId keeps its
                    // previous value, zero on a new instance, and is still forwarded, so the
                    // receiver must go by result.
                    corpsId = mRev.ReadInt();
                }
            }
            catch (Exception ex)
            {
                Project.Assets.Scripts.RemoteScript.ConnectProtocoolHelper.ReadError(this, ex);
                return false;
            }
            return true;
        }
        public void Invoke()
        {
            CorpsSystem.GetInstance().OnServerNotifyJoinCorpsResult(result, corpsId);
        }

        public bool ShouldInvoke()
        {
            return true;
        }
    }
}
