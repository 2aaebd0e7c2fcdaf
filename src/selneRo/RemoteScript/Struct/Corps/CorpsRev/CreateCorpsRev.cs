/*
 * Decodes the server's answer to a corps creation request and passes the result code, new corps id
 * and server id to the corps system.
 */
using System;
using selneRo.GameLogic.Others.CorpsSystem;

namespace selneRo.RemoteScript.Struct.Corps.CorpsRev
{
    class CreateCorpsRev : Project.Assets.Scripts.RemoteScript.IReceriver
    {
        int result;
        int corpsId;
        int serverId;
        public bool Read(Project.Assets.Scripts.RemoteScript.BaseStructRev mRev)
        {
            try
            {
                result = mRev.ReadInt();
                if (result == 0)
                {
                    corpsId = mRev.ReadInt();
                    serverId = mRev.ReadShort();
                }
                else
                {
                    // On failure the same int and short are still sent, so they are read and
                    // dropped to keep the stream aligned. In that case corpsId and serverId keep
                    // their previous values, which are zero on a new instance.
                    mRev.ReadInt();
                    mRev.ReadShort();
                }
                // A trailing int follows in both cases and is consumed without being used.
                mRev.ReadInt();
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
            CorpsSystem.GetInstance().OnServerNotifyCreateResult(result, corpsId, serverId);
        }

        public bool ShouldInvoke()
        {
            return true;
        }
    }
}
