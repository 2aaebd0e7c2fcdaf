/*
 * Reads a seat operation notice, a seat number byte then a state byte, and forwards both to
 * RoomManager.
 */
namespace selneRo.RemoteScript.Struct.RoomCommand.Rev
{
    using selneRo.GameLogic.Others;
    using selneRo.GameLogic.UILogic;
    using selneRo.Project.Assets.Scripts.DataManager.Error;
    using selneRo.Project.Assets.Scripts.RemoteScript;
    using System;
    using xGameUtility;

    internal class NotifyOpRoomPosRev : AutoIReceriver<NotifyOpRoomPosRev>, IReceriver
    {
        private byte m_bytePos;
        private byte m_byteState;

        public NotifyOpRoomPosRev()
        {
        }

        public bool Read(BaseStructRev mRev)
        {
            try
            {
                this.m_bytePos = mRev.ReadByte();
                this.m_byteState = mRev.ReadByte();
            }
            catch (Exception exception)
            {
                ConnectProtocoolHelper.ReadError(this, exception);
                return false;
            }
            return true;
        }

        public void Invoke()
        {
            // The raw state byte is cast to PostionSate without a range check, so any byte value
            // reaches RoomManager.
            RoomManager.GetInstance().OnServerNotifyOpRoomSate(this.m_bytePos, (RoomMember.PostionSate) this.m_byteState);
        }

        public bool ShouldInvoke()
        {
            return true;
        }
    }
}
