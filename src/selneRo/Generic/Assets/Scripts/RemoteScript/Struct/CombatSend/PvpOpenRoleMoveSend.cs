/*
 * Sends a message with no body: Write writes nothing and returns true, and Init and ShouldSend
 * accept any input.
 */
using System;
using selneRo.Project.Assets.Scripts.RemoteScript;

namespace selneRo.Generic.Assets.Scripts.RemoteScript.Struct.CombatSend
{
    class PvpOpenRoleMoveSend : AutoISender<PvpOpenRoleMoveSend>
    {
        public bool Write(BaseStructSend send)
        {
            try
            {
            }
            catch (Exception e)
            {
                ConnectProtocoolHelper.WriteError(this, e);
                return false;
            }
            return true;
        }

        public bool Init(object[] datas)
        {
            return true;
        }

        public bool ShouldSend(object[] datas)
        {
            return true;
        }
    }
}
