/*
 * Sends a name and an icon string. Init sets them from the first two arguments, and Write sends
 * them in that order with WriteBString.
 */
using System;
using selneRo.Project.Assets.Scripts.RemoteScript;

namespace selneRo.RemoteScript.Struct.UserDataSend
{
    class ReqFbInfoSend : ISender
    {
        string name;
        string icon;

        public ReqFbInfoSend() { }
        public bool Write(BaseStructSend send)
        {
            try
            {
                send.WriteBString(name);
                send.WriteBString(icon);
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
            if (datas == null || datas.Length < 2)
                return false;

            // Direct casts accept null entries but throw InvalidCastException on non-string
            // values, unlike the as-casts used in some senders here.
            name = (string)datas[0];
            icon = (string)datas[1];

            return true;
        }
    }
}
