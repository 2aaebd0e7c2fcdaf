/*
 * Builds the outgoing start-game request. Init stores the room id from the caller's argument
 * array, and Write then puts it on the wire as one unsigned int.
 */
namespace selneRo.Generic.Assets.Scripts.RemoteScript.Struct.RoomCommand.Send
{
    using selneRo.Project.Assets.Scripts.RemoteScript;
    using System;
    using xGameUtility;

    internal class RequestStartGameSend : AutoISender<RequestStartGameSend>, ISender
    {
        private uint m_iRoomID;

        public RequestStartGameSend()
        {
        }

        public bool Write(BaseStructSend send)
        {
            try
            {
                send.WriteUint(this.m_iRoomID);
            }
            catch (Exception exception)
            {
                ConnectProtocoolHelper.WriteError(this, exception);
                return false;
            }
            return true;
        }

        public bool Init(object[] datas)
        {
            if (datas.Length < 1)
            {
                return false;
            }
            // Unboxing needs the exact type, so datas[0] must be a boxed uint. A boxed int throws
            // InvalidCastException here.
            this.m_iRoomID = (uint)datas[0];
            return true;
        }

        public bool ShouldSend(object[] datas)
        {
            return true;
        }
    }
}
