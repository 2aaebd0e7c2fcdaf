/*
 * Sends an add-friend request with the target's char id as an int and server id as a short, both
 * taken from Init. If Write runs before a successful Init, both values go out as 0.
 */
using System;
using selneRo.Project.Assets.Scripts.RemoteScript;

namespace selneRo.Generic.Assets.Scripts.RemoteScript.Struct.SocialSend
{
    class RequestAddFriendSend : AutoISender<RequestAddFriendSend>, ISender
    {
        private int _friendCharId;
        private short _friendServerId;

        public RequestAddFriendSend() { }

        public bool Write(selneRo.Project.Assets.Scripts.RemoteScript.BaseStructSend send)
        {
            try
            {
                send.WriteInt(_friendCharId);
                send.WriteShort(_friendServerId);
            }
            catch (Exception ex)
            {
                ConnectProtocoolHelper.WriteError(this, ex);
                return false;
            }
            return true;
        }

        public bool Init(object[] datas)
        {
            if (datas == null || datas.Length < 2)
            {
                return false;
            }
            _friendCharId = (int)datas[0];
            // Unboxing requires datas[0] to be a boxed int and datas[1] a boxed short. Mismatched
            // types throw from Init, which has no try.
            _friendServerId = (short)datas[1];
            
            return true;
        }

        public bool ShouldSend(object[] datas)
        {
            return true;
        }
    }
}
