/*
 * Asks for a name list with no payload. All three methods return true and write nothing.
 */
using selneRo.Project.Assets.Scripts.RemoteScript;

namespace selneRo.Generic.Assets.Scripts.RemoteScript.Struct.UserDataSend
{
    class ReqNewComerNameListSend : ISender
    {
        public ReqNewComerNameListSend()
        {
        }

        /// <summary>
        /// No fields are written, so this request's body is whatever the send buffer already holds.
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
