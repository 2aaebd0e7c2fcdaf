/*
 * Handles the server's answer to an invite the player sent. Read takes a result code and the
 * invited id. Invoke either shows the error text, or marks that friend as waiting and raises the
 * invite-result event with the id. Unlike the kick and exit-match replies, both fields are read
 * whatever the result.
 */
namespace selneRo.Project.Assets.Scripts.RemoteScript.Struct
{
    using System;
    using selneRo.GameLogic.UILogic;
    using static selneRo.GameLogic.UILogic.UILogicEventDefine;
    using selneRo.Project.Assets.Scripts.DataManager;
    using selneRo.Project.Assets.Scripts.DataManager.Error;
    using selneRo.Project.Assets.Scripts.DataManager.Friend;
    using xGameUtility;

    /// <summary>
    /// Reply to sending an invite; on success the invited friend is marked as waiting.
    /// </summary>
    public class NotifyGroupInviteRev : AutoIReceriver<NotifyGroupInviteRev>
    {
        private int _result;
        private int _beInviteId;

        public bool Read(BaseStructRev mRev)
        {
            try
            {
                _result = mRev.ReadInt();
                // Read even on failure, but Invoke uses it only when the result is 0.
                _beInviteId = mRev.ReadInt();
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
            if (_result != 0)
            {
                ErrorData data;
                // On failure the friend's invite state is left untouched; only the message is
                // shown, and only when one is found.
                TSingleton<ErrorManager>.GetInstance().GetData(_result, out data);
                if (data != null)
                {
                    TSingleton<UILogicManager>.GetInstance().RaiseUIEvent(EUILogicEvent.UILogicEvent_NotifyMessage, data.ErrorDesc);
                }
            }
            else
            {
                // The waiting state is set before the interface event, so listeners read the new
                // state.
                GroupInviteDataMgr.InviteFriendStateInfo inviteFriendState = new GroupInviteDataMgr.InviteFriendStateInfo
                {
                    friendId = _beInviteId,
                    state = GroupInviteDataMgr.eInviteState.InviteState_Waiting
                };
                TSingleton<GroupInviteDataMgr>.GetInstance().SetInviteFriendState(inviteFriendState);
                // The id, not the result, is the event argument, so listeners know which friend
                // was invited.
                TSingleton<UILogicManager>.GetInstance().RaiseUIEvent(EUILogicEvent.UILogicEvent_NotifyInviteGroupResult, _beInviteId);
            }
        }

        public bool ShouldInvoke()
        {
            return true;
        }
    }
}
