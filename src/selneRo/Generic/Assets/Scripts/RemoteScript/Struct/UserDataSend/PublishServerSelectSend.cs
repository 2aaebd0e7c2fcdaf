/*
 * Sends the chosen server id as one int, set by Init from its first argument. ShouldSend accepts
 * every call.
 */
using System;
using selneRo.Project.Assets.Scripts.RemoteScript;

namespace selneRo.Generic.Assets.Scripts.RemoteScript.Struct.UserDataSend
{
    //长连服务器选项
    class PublishServerSelectSend : AutoISender<PublishServerSelectSend>, ISender
    {
        /// <summary>
        /// Stays 0 until Init succeeds, so a Write before that sends 0.
        /// </summary>
        int serverId;
        public PublishServerSelectSend()
        {}
        public bool Write(BaseStructSend send)
        {
            try
            {
                send.WriteInt(serverId);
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
            if(datas.Length<1)
                return false;
            // The cast needs a boxed int; a boxed long or short throws InvalidCastException.
            serverId = (int)datas[0];

            return true;
        }

        public bool ShouldSend(object[] datas)
        {
            return true;
        }
    }
}
