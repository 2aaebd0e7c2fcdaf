/*
 * A request with no payload: Write leaves the send buffer as it is, and every method returns true.
 */
using selneRo.Project.Assets.Scripts.RemoteScript;

namespace selneRo.RemoteScript.Struct.UserDataSend
{
    class ReqUserTagsInfoSend : ISender
    {
       
        public ReqUserTagsInfoSend()
        {
        }



        /// <summary>
        /// Nothing is written, so this request needs no prior Init.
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
