/*
 * Sends a request to claim one mail's attachments, writing the int instance id that Init took from
 * the first data element.
 */
using System;
using selneRo.Project.Assets.Scripts.RemoteScript;

namespace selneRo.RemoteScript.Struct.MailAndNoticeSend
{
    class RequestGetMailAccessorySend : AutoISender<RequestGetMailAccessorySend>
    {
        private int m_iMailInstanceID;

        public bool Write(BaseStructSend send)
        {
            try
            {
                send.WriteInt(m_iMailInstanceID);
            }
            catch (Exception ex)
            {
                ConnectProtocoolHelper.WriteError(this, ex);
                return false;
            }

            return true;
        }

        public bool ShouldSend(object[] datas)
        {
            return true;
        }

        public bool Init(object[] datas)
        {
            // An empty array returns false and leaves the previously stored id in place. The
            // element must be a boxed int.
            if (datas.Length < 1)
            {
                return false;
            }
            m_iMailInstanceID = (int)datas[0];
            return true;
        }
    }
}
