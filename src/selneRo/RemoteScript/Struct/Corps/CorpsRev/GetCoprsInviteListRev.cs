/*
 * Decodes the list of corps invitations waiting for the player and passes it to the invitation
 * manager. The reply has no result code, so Invoke always forwards the list.
 */
using System;
using System.Collections.Generic;
using selneRo.GameLogic.Others.CorpsSystem;

namespace selneRo.RemoteScript.Struct.Corps.CorpsRev
{
    class GetCoprsInviteListRev : Project.Assets.Scripts.RemoteScript.IReceriver
    {
        List<CorpsInviteInfo> inviteList = new List<CorpsInviteInfo>();
        public bool Read(Project.Assets.Scripts.RemoteScript.BaseStructRev mRev)
        {
            try
            {
                // The list is reused between reads, so it is emptied before each read.
                inviteList.Clear();
                // The count is a signed short, so zero or a negative value leaves the list empty,
                // and that empty list is still forwarded.
                int count = mRev.ReadShort();
                for (int i = 0; i < count; i++)
                {
                    CorpsInviteInfo info = new CorpsInviteInfo();
                    info.corpsID = mRev.ReadInt();
                    info.corpsName = mRev.ReadBString();
                    info.inviterName = mRev.ReadBString();
                    info.corpsIconID = mRev.ReadInt();
                    info.corpsServerID = mRev.ReadShort();
                    inviteList.Add(info);
                }
            }
            catch (Exception ex)
            {
                Project.Assets.Scripts.RemoteScript.ConnectProtocoolHelper.ReadError(this, ex);
                return false;
            }
            return true;
        }
        public void Invoke()
        {
            CorpsSystem.GetInstance().inviteMgr.OnServerNotifyInviteList(inviteList);
        }

        public bool ShouldInvoke()
        {
            return true;
        }
    }
}
