/*
 * Sends a request with no payload: Write adds nothing to the send buffer and returns true, and
 * Init and ShouldSend accept any arguments.
 */
using System;
using selneRo.Project.Assets.Scripts.RemoteScript;

namespace selneRo.Generic.Assets.Scripts.RemoteScript.Struct.UserDataSend
{
    class ReqNormalVersionSend : AutoISender<ReqNormalVersionSend>, ISender
    {
        public ReqNormalVersionSend()
        {
        }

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

        /// <summary>
        /// No arguments are read, so passing null or an empty array makes no difference.
        /// </summary>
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
