/*
 * Handles the create-room reply. Read takes the new room id as one unsigned int. Invoke then
 * either shows an error description or passes the id and room name to RoomManager.
 */
namespace selneRo.RemoteScript.Struct.RoomCommand.Rev
{
    using selneRo.GameLogic.Others;
    using selneRo.GameLogic.UILogic;
    using selneRo.Project.Assets.Scripts.DataManager.Error;
    using selneRo.Project.Assets.Scripts.RemoteScript;
    using System;
    using xGameUtility;

    internal class NotifyCreateRoomRev : AutoIReceriver<NotifyCreateRoomRev>, IReceriver
    {
        private int m_iErrorID;
        private uint m_iRoomID;
        private string m_strRoomName = string.Empty;

        public NotifyCreateRoomRev()
        {
        }

        public bool Read(BaseStructRev mRev)
        {
            try
            {
                // Only the room id is read from the message.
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
            // A nonzero error id is looked up in ErrorManager. If no entry exists nothing is
            // shown, and RoomManager is not called in either case.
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
                RoomManager.GetInstance().OnServerNotifyCreateRoom(this.m_iRoomID, this.m_strRoomName);
            }
        }

        public bool ShouldInvoke()
        {
            return true;
        }
    }
}
