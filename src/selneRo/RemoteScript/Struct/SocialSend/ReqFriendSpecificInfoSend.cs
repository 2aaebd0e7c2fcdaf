/*
 * Requests one friend's detailed profile by char id and server id, written as an int and then a
 * short. Init must have stored both first.
 */
using System;
using selneRo.Project.Assets.Scripts.RemoteScript;

namespace selneRo.RemoteScript.Struct.SocialSend
{
    class ReqFriendSpecificInfoSend : AutoISender<ReqFriendSpecificInfoSend>, ISender
    {
        private int m_iFriendID;
        private short _FriendServerID;
        public ReqFriendSpecificInfoSend() { }

        public bool Write(selneRo.Project.Assets.Scripts.RemoteScript.BaseStructSend send)
        {
            try
            {
                send.WriteInt(m_iFriendID);
                send.WriteShort(_FriendServerID);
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
            // With fewer than two values, Init returns false and the fields keep their earlier
            // values.
            if (datas == null || datas.Length < 2)
            {
                return false;
            }

            m_iFriendID = (int)datas[0];
            // The second value must be a boxed short. An int from the caller throws on unboxing,
            // outside any try.
            _FriendServerID = (short)datas[1];

            return true;
        }
    }
}
