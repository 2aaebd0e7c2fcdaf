/*
 * Sends one state byte taken from the first Init argument.
 */
using System;
using selneRo.Project.Assets.Scripts.RemoteScript;


namespace selneRo.RemoteScript.Struct.UserDataSend
{
    class NotifyClientHangupState : AutoISender<NotifyClientHangupState>, ISender
    {
        private byte m_byteState;

        public bool Write(BaseStructSend send)
        {
            try
            {
                // A null send skips the write, but Write still returns true.
                if (send != null)
                {
                    send.WriteByte(m_byteState);
                }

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
            //先检测数据是否有效
            if (datas.Length < 1)
            {
                return false;
            }
            // The entry must be a boxed byte; an empty array fails above, and a null array throws
            // there.
            this.m_byteState = (byte)datas[0];

            return true;
        }
    }
}
