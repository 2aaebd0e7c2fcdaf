/*
 * Builds the seat change request. Init takes the room id, source seat and destination seat from
 * the argument array. Write sends them as an unsigned int and two bytes, in that order.
 */
namespace selneRo.RemoteScript.Struct.RoomCommand.Send
{
    using selneRo.Project.Assets.Scripts.RemoteScript;
    using System;
    using xGameUtility;

    internal class RequestChangePosSend : AutoISender<RequestChangePosSend>, ISender
    {
        private uint m_uiRoomID;
        private byte m_bytePosSrc;
        private byte m_bytePosDes;

        public RequestChangePosSend()
        {
        }

        public bool Write(BaseStructSend send)
        {
            try
            {
                send.WriteUint(m_uiRoomID);
                send.WriteByte(this.m_bytePosSrc);
                send.WriteByte(this.m_bytePosDes);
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
            // Fewer than three arguments fails before any field changes. The elements must be
            // boxed as exactly uint, byte and byte, or unboxing throws.
            if (datas.Length < 3)
            {
                return false;
            }
            this.m_uiRoomID =(uint) datas[0];
            this.m_bytePosSrc =(byte) datas[1];
            this.m_bytePosDes =(byte) datas[2];
            return true;
        }
    }
}
