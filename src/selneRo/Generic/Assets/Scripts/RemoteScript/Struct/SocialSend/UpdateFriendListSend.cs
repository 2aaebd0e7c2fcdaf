/*
 * Sends a request for the friend list with an empty body. Write writes nothing, and Init and
 * ShouldSend accept any input.
 */
using selneRo.Project.Assets.Scripts.RemoteScript;

namespace selneRo.Generic.Assets.Scripts.RemoteScript.Struct.SocialSend
{
    class UpdateFriendListSend : AutoISender<UpdateFriendListSend>, ISender
    {
        public UpdateFriendListSend() { }

        public bool Write(selneRo.Project.Assets.Scripts.RemoteScript.BaseStructSend send)
        {
            return true;
        }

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
