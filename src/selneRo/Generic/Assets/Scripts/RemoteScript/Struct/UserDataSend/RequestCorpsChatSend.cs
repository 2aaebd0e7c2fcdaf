/*
 * A payload-free request: Write leaves the send buffer untouched, and every method returns true.
 */
using selneRo.Project.Assets.Scripts.RemoteScript;


namespace selneRo.Generic.Assets.Scripts.RemoteScript.Struct.UserDataSend
{
    class RequestCorpsChatSend : ISender
    {
        public RequestCorpsChatSend()
        {
        }

        /// <summary>
        /// Writes nothing and returns true, so a write of this request never fails.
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
