/*
 * Builds the join-room request, whose only payload is the room id written as one unsigned int.
 */
namespace selneRo.RemoteScript.Struct.RoomCommand.Send
{
    using selneRo.GameLogic.Others;
    using selneRo.Project.Assets.Scripts.RemoteScript;
    using System;
    using xGameUtility;

    internal class RequestJoinRoomSend : AutoISender<RequestJoinRoomSend>, ISender
    {
        private uint m_iRoomID;

        public RequestJoinRoomSend()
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

        public bool ShouldSend(object[] datas)
        {
            return true;
        }

        public bool Init(object[] datas)
        {
            // An empty argument array returns false and leaves the previous room id in place,
            // while a null array throws on Length.
            if (datas.Length < 1)
            {
                return false;
            }
            // The element must be a boxed uint.
            this.m_iRoomID =(uint) datas[0];
            return true;
        }
    }
}
