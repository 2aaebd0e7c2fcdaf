/*
 * Decodes a room member change and passes it to RoomManager in one call. The message holds an
 * operation code, room id, seat and member id, plus a name for any operation other than delete.
 */
namespace selneRo.RemoteScript.Struct.RoomCommand.Rev
{
    using selneRo.GameLogic.Others;
    using selneRo.GameLogic.UILogic;
    using selneRo.Project.Assets.Scripts.DataManager.Error;
    using selneRo.Project.Assets.Scripts.RemoteScript;
    using System;
    using xGameUtility;

    internal class NotifyUpdateRoomMemberRev : AutoIReceriver<NotifyUpdateRoomMemberRev>, IReceriver
    {
        public uint m_RoomID;
        private uint m_MemberID;
        private RoomManager.RoomMemberOperation m_Op;
        private int m_Pos;
        private string m_strMemberName = string.Empty;

        public NotifyUpdateRoomMemberRev()
        {
        }

        public bool Read(BaseStructRev mRev)
        {
            try
            {
                // The operation byte comes first because it decides whether the name tail is
                // present.
                this.m_Op = (RoomManager.RoomMemberOperation) mRev.ReadByte();
                this.m_RoomID = mRev.ReadUnInt();
                this.m_Pos = (int) mRev.ReadByte();
                this.m_MemberID = mRev.ReadUnInt();
                // Only non-delete operations carry a skipped byte and a name. For a delete no name
                // is read, so m_strMemberName is not updated by that message.
                if (this.m_Op != RoomManager.RoomMemberOperation.RoomMemberOp_Delete)
                {
                    byte unusedMemberByte = mRev.ReadByte();
                    this.m_strMemberName = mRev.ReadBString();
                }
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
            RoomManager.GetInstance().OnServerNotifyUpdateRoomInfo(this.m_RoomID, this.m_Op, this.m_MemberID, this.m_Pos, this.m_strMemberName);
        }

        public bool ShouldInvoke()
        {
            return true;
        }
    }
}
