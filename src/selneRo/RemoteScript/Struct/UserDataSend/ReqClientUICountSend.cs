/*
 * Sends one UI type byte, which Init takes from its first argument and Write emits with WriteByte.
 */
using System;
using selneRo.Project.Assets.Scripts.RemoteScript;

namespace selneRo.RemoteScript.Struct.UserDataSend
{
    class ReqClientUICountSend : ISender
    {
        private byte typeUI;

        public ReqClientUICountSend()
        {
        }

        public bool Write(BaseStructSend send)
        {
            try
            {
                send.WriteByte(typeUI);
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

            // The entry must be boxed as a byte. A boxed int such as 3 throws InvalidCastException
            // even though the value fits.
            typeUI = (byte)datas[0];

            return true;
        }
    }
}
