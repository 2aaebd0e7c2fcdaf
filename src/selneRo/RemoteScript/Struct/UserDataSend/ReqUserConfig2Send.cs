/*
 * Sends one int type, which Init stores from its first argument and Write emits.
 */
using System;
using selneRo.Project.Assets.Scripts.RemoteScript;

namespace selneRo.RemoteScript.Struct.UserDataSend
{
    class ReqUserConfig2Send : ISender
    {
        /// <summary>
        /// Holds 0 until a successful Init.
        /// </summary>
        int type;

        public ReqUserConfig2Send()
        {
        }

        public bool Write(BaseStructSend send)
        {
            try
            {
                send.WriteInt(type);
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
            // Null or empty input fails with type unchanged, and the entry must be a boxed int.
            if (datas == null || datas.Length < 1)
                return false;

            type = (int)datas[0];

            return true;
        }
    }
}
