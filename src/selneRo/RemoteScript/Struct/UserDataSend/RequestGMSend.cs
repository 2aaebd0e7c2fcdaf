/*
 * Sends one GM command string. Init stores the first argument through an as-cast, and Write emits
 * it with WriteBString.
 */
using selneRo.Project.Assets.Scripts.RemoteScript;

namespace selneRo.RemoteScript.Struct.UserDataSend
{
    class RequestGMSend : AutoISender<RequestGMSend>,ISender
    {
        string m_GM;

        public RequestGMSend()
        {
        }

        public bool Write(BaseStructSend send)
        {            	
            // Unlike most senders here, this write has no try/catch, so any exception from
            // WriteBString reaches the caller.
            send.WriteBString(m_GM);
            return true;
        }

        public bool ShouldSend(object[] datas)
        {
            return true;
        }

        public bool Init(object[] datas)
        {
            if (datas.Length == 0)
                return false;

            m_GM = datas[0] as string;

            return true;
        }
    }
}
