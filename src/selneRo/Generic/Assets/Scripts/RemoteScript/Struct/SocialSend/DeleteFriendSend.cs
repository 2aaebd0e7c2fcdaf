/*
 * Sends a delete-friend request that names the friend by char id and server id. Write sends them
 * as an int and then a short, after Init has stored them.
 */
using System;
using selneRo.Project.Assets.Scripts.RemoteScript;

namespace selneRo.Generic.Assets.Scripts.RemoteScript.Struct.SocialSend
{
    class DeleteFriendSend : AutoISender<DeleteFriendSend>, ISender
    {
        private int charId;
        private short serverId;

        public DeleteFriendSend() { }

        public bool Write(selneRo.Project.Assets.Scripts.RemoteScript.BaseStructSend send)
        {
            try
            {
                send.WriteInt(charId);
                send.WriteShort(serverId);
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
            // With fewer than two values, Init returns false and leaves the fields as they were.
            if (datas == null || datas.Length < 2)
            {
                return false;
            }
            charId = (int)datas[0];
            // The value must be exactly short-typed. An int passed by the caller throws on
            // unboxing.
            serverId = (short)datas[1];

            return true;
        }

        public bool ShouldSend(object[] datas)
        {
            return true;
        }
    }
}
