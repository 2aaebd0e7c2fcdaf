/*
 * Processes the server's notice that an invited player answered a team invitation. Read decodes a
 * result, a friend id, a short server id and an error code, and it already changes invite state
 * there, before Invoke runs. With error code zero, result 1 marks the friend as joined and result
 * 0 as refused. When the friend id is the local character, the pending invite message from the
 * current teammate is removed instead. Invoke sends the result to the UI on success. On an error
 * it shows the error text, clears InviteResponseAgree and raises the error event.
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

    public class NotifyGroupInviteResponseRev : AutoIReceriver<NotifyGroupInviteResponseRev>
    {
        private int _result;
        private int _friendId;
        private int _errorNum;
        private int _serverId;

        public bool Read(BaseStructRev mRev)
        {
            try
            {
                _result = mRev.ReadInt();
                _friendId = mRev.ReadInt();
                // CurResponseFriendId is set right after the friend id is read, so it is updated
                // even if a later read fails.
                TSingleton<MsgInviteDataMgr>.GetInstance().CurResponseFriendId = this._friendId;
                // The server id is read into _serverId but nothing else in this class uses it.
                _serverId = mRev.ReadShort();
                _errorNum = mRev.ReadInt();
                // Invite state changes only when no error code came back; with an error, no friend
                // or message state is touched here.
                if (_errorNum == 0)
                {
                    // Result 1 means the invite was accepted; result 0 means it was refused. Any
                    // other result changes no state here, but Invoke still passes it to the UI.
                    if (_result == 1)
                    {
                        // When the friend id is someone else, the local player is the inviter and
                        // that friend's entry is updated.
                        if (_friendId != TSingleton<UserData>.GetInstance().charId)
                        {
                            GroupInviteDataMgr.InviteFriendStateInfo inviteFriendState = new GroupInviteDataMgr.InviteFriendStateInfo
                            {
                                friendId = _friendId,
                                state = GroupInviteDataMgr.eInviteState.InviteState_In
                            };
                            TSingleton<GroupInviteDataMgr>.GetInstance().SetInviteFriendState(inviteFriendState);
                        }
                        else
                        {
                            // When the friend id is the local character, the local player answered
                            // an invite. The message from CurTeamnerId is dropped whether the
                            // invite was accepted or refused.
                            TSingleton<MsgInviteDataMgr>.GetInstance().RemoveMsg(TSingleton<MsgInviteDataMgr>.GetInstance().CurTeamnerId);
                        }
                    }
                    else if (_result == 0)
                    {
                        // Same split as the accept case, except that the friend's state is set to
                        // refused.
                        if (_friendId != TSingleton<UserData>.GetInstance().charId)
                        {
                            GroupInviteDataMgr.InviteFriendStateInfo inviteFriendState = new GroupInviteDataMgr.InviteFriendStateInfo
                            {
                                friendId = _friendId,
                                state = GroupInviteDataMgr.eInviteState.InviteState_Refuse
                            };
                            TSingleton<GroupInviteDataMgr>.GetInstance().SetInviteFriendState(inviteFriendState);
                        }
                        else
                        {
                            TSingleton<MsgInviteDataMgr>.GetInstance().RemoveMsg(TSingleton<MsgInviteDataMgr>.GetInstance().CurTeamnerId);
                        }
                    }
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
            // The UI gets the accept/refuse result only when the error code is zero.
            if (_errorNum == 0)
            {
                TSingleton<UILogicManager>.GetInstance().RaiseUIEvent(EUILogicEvent.UILogicEvent_NotifyResponseInviteResult, this._result);
            }
            else
            {
                ErrorData data;
                TSingleton<ErrorManager>.GetInstance().GetData(_errorNum, out data);
                if (data != null)
                {
                    TSingleton<UILogicManager>.GetInstance().RaiseUIEvent(EUILogicEvent.UILogicEvent_NotifyMessage, data.ErrorDesc);
                }
                // InviteResponseAgree is reset before the error event, so listeners see it
                // cleared.
                TSingleton<MsgInviteDataMgr>.GetInstance().InviteResponseAgree = false;
                TSingleton<UILogicManager>.GetInstance().RaiseUIEvent(EUILogicEvent.UILogicEvent_NotifyResponseInviteError, null);
            }
        }

        public bool ShouldInvoke()
        {
            return true;
        }
    }
}
