/*
 * A request with no fields: Write writes nothing, and Init and ShouldSend accept any arguments,
 * including null.
 */
using selneRo.Project.Assets.Scripts.RemoteScript;

namespace selneRo.Generic.Assets.Scripts.RemoteScript.Struct.UserDataSend
{
    class ReqBindAccountAwardSend : ISender
    {

        public ReqBindAccountAwardSend()
        {
        }

        /// <summary>
        /// Returns true without touching send, so the buffer is left as it was.
        /// </summary>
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
