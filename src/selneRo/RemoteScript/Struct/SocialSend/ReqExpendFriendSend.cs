/*
 * Sends a single int type, stored by Init, as the whole request body.
 */
using System;
using selneRo.Project.Assets.Scripts.RemoteScript;

namespace selneRo.RemoteScript.Struct.SocialSend
{
    class ReqExpendFriendSend : ISender
    {
        private int type;

        public ReqExpendFriendSend() { }


        public bool Write(selneRo.Project.Assets.Scripts.RemoteScript.BaseStructSend send)
        {
            try
            {
                // Before Init, the value written is 0.
                send.WriteInt(type);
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
            if (datas == null || datas.Length < 1)
            {
                return false;
            }

            // datas[0] must be a boxed int. Init returns false only when datas is null or empty,
            // and a value of any other type throws.
            type = (int)datas[0];
            return true;
        }
    }
}
