/*
 * Sends a request to stop watching a record. The body is the record id from Init, written as one
 * int.
 */
using System;
using selneRo.Project.Assets.Scripts.RemoteScript;

namespace selneRo.RemoteScript.Struct.OB.OBRecord.Msg
{
    class OBReqQuitLookSend : AutoISender<OBReqQuitLookSend>, ISender
    {
        private int recordId;

        public OBReqQuitLookSend()
        {
        }

        public bool Write(BaseStructSend send)
        {
            try
            {
                send.WriteInt(recordId);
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
            // The id is stored only when at least one argument is present; otherwise Init returns
            // false and recordId keeps its old value, 0 on a new instance. datas[0] must be a
            // boxed int.
            if (datas != null && datas.Length > 0)
            {
                recordId = (int)datas[0];
                return true;
            }

            return false;
        }
    }
}
