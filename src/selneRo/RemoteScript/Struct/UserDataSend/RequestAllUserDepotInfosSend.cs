/*
 * A request with no fields. Write writes nothing, and Init and ShouldSend return true for any
 * arguments.
 */
using selneRo.Project.Assets.Scripts.RemoteScript;

namespace selneRo.RemoteScript.Struct.UserDataSend
{
    class RequestAllUserDepotInfosSend : AutoISender<RequestAllUserDepotInfosSend>, ISender
    {
        public RequestAllUserDepotInfosSend()
        {
        }

        /// <summary>
        /// No bytes are added, so the write step reports success unconditionally.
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
