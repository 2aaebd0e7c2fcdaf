/*
 * Builds the create-room request. Its single int member id is stored by Init from the first
 * argument and written by Write.
 */
namespace selneRo.RemoteScript.Struct.RoomCommand.Send
{
    using selneRo.GameLogic.Others;
    using selneRo.Project.Assets.Scripts.RemoteScript;
    using System;
    using xGameUtility;

    internal class RequestCreateRoomSend : AutoISender<RequestCreateRoomSend>, ISender
    {
        private int m_iMemberID;

        public RequestCreateRoomSend()
        {
        }

        public bool Write(BaseStructSend send)
        {
            try
            {
                // Any exception from the writer is reported through ConnectProtocoolHelper and
                // turned into false rather than escaping.
                send.WriteInt(this.m_iMemberID);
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
            // The first argument must be a boxed int.
            this.m_iMemberID = (int) datas[0];
            return true;
        }
    }
}
