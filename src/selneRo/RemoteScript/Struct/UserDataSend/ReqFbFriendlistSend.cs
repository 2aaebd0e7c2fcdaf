/*
 * Sends a short slot count followed by a list of strings, both given to Init as the first two
 * arguments.
 */
using System;
using selneRo.Project.Assets.Scripts.RemoteScript;

namespace selneRo.RemoteScript.Struct.UserDataSend
{
    class ReqFbFriendlistSend : ISender
    {
        short iSlotCount;
        string[] InsList;

        public ReqFbFriendlistSend() { }
        public bool Write(BaseStructSend send)
        {
            try
            {
                // The short written here comes from datas[0], not from InsList.Length. Every
                // element of InsList follows, one WriteBString each.
                send.WriteShort(iSlotCount);

                foreach (var value in InsList)
                {
                    send.WriteBString(value);
                }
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

            iSlotCount = (short)datas[0];
            // The direct cast needs a string[]; a List<string> throws InvalidCastException.
            InsList = (string[])datas[1];

            return true;
        }
    }
}
