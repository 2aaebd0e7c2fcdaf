/*
 * Reads a ready-state notice: a room id as an unsigned int, then a seat byte and a state byte. All
 * three are forwarded unchanged to RoomManager.
 */
namespace selneRo.RemoteScript.Struct.RoomCommand.Rev
{
    using selneRo.GameLogic.Others;
    using selneRo.Project.Assets.Scripts.RemoteScript;
    using System;
    using xGameUtility;

    internal class NotifyReadyRev : AutoIReceriver<NotifyReadyRev>, IReceriver
    {
        private uint m_uiRoomID;
        private byte m_bytePos;
        private byte m_byteState;

        public NotifyReadyRev()
        {
        }

        public bool Read(BaseStructRev mRev)
        {
            try
            {
                // Field order matches the message layout: the unsigned room id first, then the two
                // single bytes.
                this.m_uiRoomID = mRev.ReadUnInt();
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
            RoomManager.GetInstance().OnServerNotifyMemberReady(this.m_uiRoomID, this.m_bytePos, this.m_byteState);
        }

        public bool ShouldInvoke()
        {
            return true;
        }
    }
}
