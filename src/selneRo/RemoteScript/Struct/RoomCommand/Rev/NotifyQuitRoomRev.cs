/*
 * Handles the quit-room notice by reading one unsigned room id and telling RoomManager that room
 * was left.
 */
namespace selneRo.RemoteScript.Struct.RoomCommand.Rev
{
    using selneRo.GameLogic.Others;
    using selneRo.Project.Assets.Scripts.RemoteScript;
    using System;
    using xGameUtility;

    internal class NotifyQuitRoomRev : AutoIReceriver<NotifyQuitRoomRev>, IReceriver
    {
        private int m_iErrorID;
        private uint m_iRoomID;

        public NotifyQuitRoomRev()
        {
        }

        public bool Read(BaseStructRev mRev)
        {
            try
            {
                this.m_iRoomID = mRev.ReadUnInt();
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
            // The call is gated on m_iErrorID being 0. The room id is the only value passed on.
            if (this.m_iErrorID == 0)
            {
                RoomManager.GetInstance().OnServerNotifyQuitRoom(this.m_iRoomID);
            }
        }

        public bool ShouldInvoke()
        {
            return true;
        }
    }
}
