/*
 * Builds a seat operation request of two bytes, seat number then operation type, with no room id
 * in the payload.
 */
namespace selneRo.RemoteScript.Struct.RoomCommand.Send
{
    using selneRo.Project.Assets.Scripts.RemoteScript;
    using System;
    using xGameUtility;

    internal class RequestOpRoomPosSend : AutoISender<RequestOpRoomPosSend>, ISender
    {
        private byte m_bytePos;
        private byte m_byteOpType;

        public RequestOpRoomPosSend()
        {
        }

        public bool Write(BaseStructSend send)
        {
            try
            {
                // Write order is the message layout: seat first, operation type second.
                send.WriteByte(this.m_bytePos);
                send.WriteByte(this.m_byteOpType);
            }
            catch (Exception exception)
            {
                ConnectProtocoolHelper.WriteError(this, exception);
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
            if (datas.Length < 2)
            {
                return false;
            }
            // Both elements must be boxed bytes. A boxed int such as 2 fails to unbox and throws.
            this.m_bytePos = (byte)datas[0];
            this.m_byteOpType = (byte)datas[1];
            return true;
        }
    }
}
