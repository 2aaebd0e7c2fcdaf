/*
 * Decodes the reply to a delete-friend request and updates the friend list. Read takes a result
 * code and, on success, the friend's char id and server id. Invoke reports the result to the UI
 * and, on success, removes that friend from FriendSystem.
 */
namespace selneRo.Generic.Assets.Scripts.RemoteScript.Struct.SocialRev
{
    using selneRo.Project.Assets.Scripts.GameLogic.FriendSystem;
    using selneRo.GameLogic.UILogic;
    using selneRo.Project.Assets.Scripts.RemoteScript;
    using System;
    using System.Collections.Generic;
    using xGameUtility;

    internal class DeleteFriendRev : AutoIReceriver<DeleteFriendRev>, IReceriver
    {
        private int result;
        private int charId;
        private int serverId;

        public DeleteFriendRev()
        {
        }

        public bool Read(BaseStructRev mRev)
        {
            try
            {
                this.result = mRev.ReadInt();
                // The ids follow only on success, and the server id is read as a short.
                if (this.result == 0)
                {
                    this.charId = mRev.ReadInt();
                    this.serverId = mRev.ReadShort();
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
            List<int> preDeleteList = FriendSystem.Instance.PreDeleteList;
            // This check ignores result: any reply whose charId is in PreDeleteList raises the
            // result event, failures included.
            if ((preDeleteList != null) && ((preDeleteList.Count > 0) && preDeleteList.Contains(this.charId)))
            {
                UILogicManager.GetInstance().RaiseUIEvent(UILogicEventDefine.EUILogicEvent.UILogicEvent_NotifyDeleteFriendResult, this.result);
            }
            if (this.result == 0)
            {
                // Removal from FriendSystem happens only when result is 0.
                UILogicManager.GetInstance().RaiseUIEvent(UILogicEventDefine.EUILogicEvent.UILogicEvent_NotifyDeleteFriendResult, this.result);
                FriendSystem.Instance.RemoveFriend(this.charId);
            }
        }

        public bool ShouldInvoke()
        {
            return true;
        }
    }
}
