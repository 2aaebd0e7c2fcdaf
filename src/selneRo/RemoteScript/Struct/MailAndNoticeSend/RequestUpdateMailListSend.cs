/*
 * Requests a mail list update by sending a single mail-type byte supplied to Init.
 */
using System;
using selneRo.Project.Assets.Scripts.RemoteScript;

namespace selneRo.RemoteScript.Struct.MailAndNoticeSend
{
    class RequestUpdateMailListSend : AutoISender<RequestUpdateMailListSend>
    {
        private byte m_mailType;

        public bool Write(BaseStructSend send)
        {
            try
            {
                send.WriteByte(m_mailType);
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
            if (datas.Length < 1)
            {
                return false;
            }
            // The element must be a boxed byte. A boxed int fails the unboxing cast with
            // InvalidCastException.
            m_mailType = (byte)datas[0];
            return true;
        }
    }
}
