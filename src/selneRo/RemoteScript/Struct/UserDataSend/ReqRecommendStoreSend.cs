/*
 * Holds two request types. ReqConfigSend sends one type byte taken from Init's first argument.
 * ReqRecommendStoreSend writes nothing and accepts any arguments.
 */
using System;
using selneRo.Project.Assets.Scripts.RemoteScript;

namespace selneRo.RemoteScript.Struct.UserDataSend
{
    class ReqConfigSend : ISender
    {
        byte type;
        public ReqConfigSend()
        {
        }

        public bool Write(BaseStructSend send)
        {
            try
            {
                send.WriteByte(type);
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
            // Null or empty input fails before type changes, so a later Write would send the
            // earlier value, or 0.
            if (datas == null || datas.Length < 1)
                return false;

            // The entry must be boxed as a byte: (byte)2 passes, while a boxed int 2 throws
            // InvalidCastException.
            type = (byte)datas[0];

            return true;
        }
    }

    class ReqRecommendStoreSend : ISender
    {
        public ReqRecommendStoreSend()
        {
        }

        /// <summary>
        /// Returns true without writing anything.
        /// </summary>
        public bool Write(BaseStructSend send)
        {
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
