/*
 * Requests the current viewer count with no body. Write writes nothing and returns true, and Init
 * ignores its arguments and returns true.
 */
using System;
using selneRo.Project.Assets.Scripts.RemoteScript;

namespace selneRo.RemoteScript.Struct.OB.OBRecord.Msg
{
    class OBCurrentLookingCountSend : AutoISender<OBCurrentLookingCountSend>, ISender
    {
        public OBCurrentLookingCountSend()
        {
        }

        public bool Write(BaseStructSend send)
        {
            try
            {
            }
            catch (Exception ex)
            {
                ConnectProtocoolHelper.WriteError(this, ex);
                return false;
            }

            return true;
        }

        public bool ShouldSend(object[] datas)
        {
            return true;
        }

        public bool Init(object[] datas)
        {
            return true;
        }
    }
}
