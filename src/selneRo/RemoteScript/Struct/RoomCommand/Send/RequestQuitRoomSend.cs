/*
 * Builds the quit-room request. Init takes a room id and a member id, and Write sends both as
 * unsigned ints, room first.
 */
namespace selneRo.RemoteScript.Struct.RoomCommand.Send
{
    using selneRo.GameLogic.Others;
    using selneRo.Project.Assets.Scripts.RemoteScript;
    using System;
    using xGameUtility;

    internal class RequestQuitRoomSend : AutoISender<RequestQuitRoomSend>, ISender
    {
        private uint m_iRoomID;
        private uint m_iMemberID;

        public RequestQuitRoomSend()
        {
        }

        public bool Write(BaseStructSend send)
        {
            try
            {
                send.WriteUint(this.m_iRoomID);
                send.WriteUint(this.m_iMemberID);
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
            // Fewer than two arguments returns false without touching the stored ids.
            if (datas.Length < 2)
            {
                return false;
            }
            // Both elements must be boxed uint values. Unboxing a boxed int here throws.
            this.m_iRoomID =(uint) datas[0];
            this.m_iMemberID =(uint) datas[1];
            return true;
        }
    }
}
