/*
 * Sends a friend-state request with no body. Write adds nothing, and Init and ShouldSend accept
 * any input, including null.
 */
using selneRo.Project.Assets.Scripts.RemoteScript;

namespace selneRo.Generic.Assets.Scripts.RemoteScript.Struct.SocialSend
{
    class ReqFriendStateSend : ISender
    {
        public ReqFriendStateSend() { }

        public bool Write(BaseStructSend send)
        {
            return true;
        }

        public bool ShouldSend(object[] datas)
        {
            return true;
        }

        public bool Init(object[] datas)
        {
            return true;
        }
    }
}
