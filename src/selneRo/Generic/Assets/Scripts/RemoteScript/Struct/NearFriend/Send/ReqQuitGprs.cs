/*
 * Sends a request with no payload: Init and Write only return true, so this class puts no body
 * fields into the packet.
 */
using selneRo.Project.Assets.Scripts.RemoteScript;

namespace selneRo.Generic.Assets.Scripts.RemoteScript.Struct.NearFriend.Send
{
    class ReqQuitGprs:AutoISender<ReqQuitGprs>
    {
        /// <summary>
        /// 拼包
        /// </summary>
        public bool Write(BaseStructSend send)
        {
            return true;
        }

        /// <summary>
        /// 传入数据
        /// </summary>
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
