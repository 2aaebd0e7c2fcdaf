/*
 * Handles invite traffic with a leading one-byte flag that chooses the layout. Flag 1 is followed
 * by an int error id, which Invoke turns into a UI message. Any other flag is followed by a room
 * id and a member name, which Invoke passes to RoomManager as an invitation to that room.
 */
namespace selneRo.RemoteScript.Struct.RoomCommand.Rev
{
    using selneRo.GameLogic.Others;
    using selneRo.GameLogic.UILogic;
    using selneRo.Project.Assets.Scripts.DataManager.Error;
    using selneRo.Project.Assets.Scripts.RemoteScript;
    using System;
    using xGameUtility;

    internal class NotifyInviteFriendRev : AutoIReceriver<NotifyInviteFriendRev>, IReceriver
    {
        private int m_iErrorID;
        private uint m_iRoomID;
        private byte m_byteBeInvited;
        private string m_strMemberName = string.Empty;

        public NotifyInviteFriendRev()
        {
        }

        public bool Read(BaseStructRev mRev)
        {
            try
            {
                this.m_byteBeInvited = mRev.ReadByte();
                // Only the branch chosen by the flag is read, so the fields of the other branch
                // keep their previous values.
                if (this.m_byteBeInvited == 1)
                {
                    this.m_iErrorID = mRev.ReadInt();
                }
                else
                {
                    this.m_iRoomID = mRev.ReadUnInt();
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
            if (this.m_byteBeInvited == 1)
            {
                // Under flag 1, a nonzero id shows its ErrorManager description, or nothing if
                // none is found. An id of 0 shows the fixed UI string 0x22f instead.
                if (this.m_iErrorID != 0)
                {
                    ErrorData data;
                    if (ErrorManager.GetInstance().GetData(this.m_iErrorID, out data))
                    {
                        UILogicManager.GetInstance().RaiseUIEvent(UILogicEventDefine.EUILogicEvent.UILogicEvent_NotifyMessage, data.ErrorDesc);
                    }
                }
                else
                {
                    UILogicManager.GetInstance().RaiseUIEvent(UILogicEventDefine.EUILogicEvent.UILogicEvent_NotifyMessage, UIStringHelper.GetUIStringInfo(0x22f));
                }
            }
            else
            {
                RoomManager.GetInstance().OnServerNotifyBeInvitedToRoom(this.m_iRoomID, this.m_strMemberName);
            }
        }

        public bool ShouldInvoke()
        {
            return true;
        }
    }
}
