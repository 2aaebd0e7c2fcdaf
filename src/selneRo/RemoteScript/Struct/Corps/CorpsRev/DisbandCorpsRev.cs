/*
 * Decodes the server's reply to a disband request. Read takes a single result code, and Invoke
 * passes it to the corps system unchecked, leaving success and failure handling to that call.
 */
using System;
using selneRo.GameLogic.Others.CorpsSystem;

namespace selneRo.RemoteScript.Struct.Corps.CorpsRev
{
    class DisbandCorpsRev : Project.Assets.Scripts.RemoteScript.IReceriver
    {
        int result;
        public bool Read(Project.Assets.Scripts.RemoteScript.BaseStructRev mRev)
        {
            try
            {
                result = mRev.ReadInt();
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
            CorpsSystem.GetInstance().OnServerNotifyDisbandCorpsResult(result);
        }

        public bool ShouldInvoke()
        {
            return true;
        }
    }
}
