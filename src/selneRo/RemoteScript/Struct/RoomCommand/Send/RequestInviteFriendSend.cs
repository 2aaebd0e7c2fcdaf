/*
 * Builds the room invitation request. Init reads a room id and a friend id from the argument
 * array. Write sends the room id as an unsigned int, followed by the friend id as a signed int.
 */
namespace selneRo.RemoteScript.Struct.RoomCommand.Send
{
    using selneRo.GameLogic.Others;
    using selneRo.Project.Assets.Scripts.RemoteScript;
    using System;
    using xGameUtility;

    internal class RequestInviteFriendSend : AutoISender<RequestInviteFriendSend>, ISender
    {
        private uint m_iRoomID;
        private int m_iFriendID;

        public RequestInviteFriendSend()
        {
        }

        public bool Write(BaseStructSend send)
        {
            try
            {
                send.WriteUint(this.m_iRoomID);
                send.WriteInt(this.m_iFriendID);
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
            // datas[0] must be a boxed uint and datas[1] a boxed int. A mismatch throws
            // InvalidCastException from Init.
            this.m_iRoomID =(uint) datas[0];
            this.m_iFriendID =(int) datas[1];
            return true;
        }
    }
}
