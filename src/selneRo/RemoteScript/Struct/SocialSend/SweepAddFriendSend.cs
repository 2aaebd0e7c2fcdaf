/*
 * Sends a sweep add-friend request as a short server id followed by an int id, both taken from
 * Init.
 */
using selneRo.Project.Assets.Scripts.RemoteScript;

namespace selneRo.RemoteScript.Struct.SocialSend
{
    public class SweepAddFriendSend : AutoISender<SweepAddFriendSend>, ISender
    {
        public  struct AddFriendData
        {
            public short serverId;
            public int sumId;
        }

        private AddFriendData _info;

        public SweepAddFriendSend() { }

        public bool Write(selneRo.Project.Assets.Scripts.RemoteScript.BaseStructSend send)
        {
            send.WriteShort(_info.serverId);
            send.WriteInt(_info.sumId);
            return true;
        }

        public bool ShouldSend(object[] datas)
        {
            return true;
        }

        public bool Init(object[] datas)
        {
            // Values are stored only when there are exactly two. Any other length keeps the
            // previous values, 0 on a new instance, yet Init still returns true.
            if (datas.Length == 2)
            {
                _info.serverId = (short)datas[0];
                _info.sumId = (int)datas[1];
            }
           
            return true;
        }
    }
}
