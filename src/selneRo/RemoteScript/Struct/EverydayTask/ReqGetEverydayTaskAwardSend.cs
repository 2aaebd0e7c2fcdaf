/*
 * Builds the request to claim a daily task award. Init takes the activity id from the first
 * element of the argument array, and Write puts it on the wire as one int.
 */
using System;
using selneRo.RemoteScript;
using selneRo.Project.Assets.Scripts.RemoteScript;


namespace selneRo.RemoteScript.Struct.EverydayTask
{
    class ReqGetEverydayTaskAwardSend:ISender
    {
        private int mActivityId;

        public bool Write(BaseStructSend send)
        {
            try
            {
                send.WriteInt(this.mActivityId);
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
            if (datas == null || datas.Length < 1)
                return false;
            // The element must be a boxed int; any other type makes this unboxing cast throw
            // InvalidCastException.
            this.mActivityId = (int)datas[0];

            return true;
        }
    }
}
