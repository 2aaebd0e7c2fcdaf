/*
 * Builds the ready request, whose payload is a single operation-type byte taken from the first
 * argument.
 */
namespace selneRo.RemoteScript.Struct.RoomCommand.Send
{
    using selneRo.Project.Assets.Scripts.RemoteScript;
    using System;
    using xGameUtility;

    internal class RequstRoomReadySend : AutoISender<RequstRoomReadySend>, ISender
    {
        private byte m_byteOpType;

        public RequstRoomReadySend()
        {
        }

        public bool Write(BaseStructSend send)
        {
            try
            {
                // This one byte is the whole message body. A failed write is reported and returns
                // false.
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
            if (datas.Length < 1)
            {
                return false;
            }
            // The element must be a boxed byte.
            this.m_byteOpType = (byte)datas[0];
            return true;
        }
    }
}
