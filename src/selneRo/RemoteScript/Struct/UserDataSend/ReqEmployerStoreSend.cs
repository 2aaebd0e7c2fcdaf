/*
 * Requests the store with one version int. Init copies it from the first argument, and Write emits
 * it.
 */
using System;
using selneRo.Project.Assets.Scripts.RemoteScript;

namespace selneRo.RemoteScript.Struct.UserDataSend
{
    class ReqEmployerStoreSend : ISender
    {
        /// <summary>
        /// Holds 0 until Init succeeds.
        /// </summary>
        private int ver;

        public ReqEmployerStoreSend()
        {
        }

        public bool Write(BaseStructSend send)
        {
            try
            {
                send.WriteInt(ver);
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
            // Null or empty input fails before ver changes; otherwise the entry must be a boxed
            // int.
            if (datas == null || datas.Length < 1)
                return false;

            ver = (int)datas[0];

            return true;
        }
    }
}
