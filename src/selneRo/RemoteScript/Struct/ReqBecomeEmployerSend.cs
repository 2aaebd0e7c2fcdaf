/*
 * Builds the request to become an employer. Init takes a boxed int id and a boxed short server id,
 * and Write sends them as an int followed by a short.
 */
using System;
using selneRo.Project.Assets.Scripts.RemoteScript;

namespace selneRo.RemoteScript.Struct
{
    class ReqBecomeEmployerSend:ISender
    {
        private int sumId;
        private short srvId;
        public bool Write(BaseStructSend send)
        {
            try
            {
                send.WriteInt(sumId);
                send.WriteShort(srvId);
            }
            catch (Exception e)
            {
                ConnectProtocoolHelper.WriteError(this, e);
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
            if (datas == null || datas.Length <2)
                return false;
            this.sumId = (int)datas[0];
            // The second element must be boxed as a short; a boxed int here makes the unboxing
            // cast throw.
            this.srvId = (short)datas[1];

            return true;
        }
    }
}
