/*
 * Decodes the server's answer to agreeing to or refusing a friend application, then applies it to
 * the friend system. Read takes the operation, a result code and, on success, the applicant's char
 * id. Only a successful agree also carries a full friend record. Invoke then adds the friend,
 * removes the pending application and raises the agree or refuse UI event. friendData is dropped
 * afterwards.
 */
namespace selneRo.Generic.Assets.Scripts.RemoteScript.Struct.SocialRev
{
    using selneRo.Project.Assets.Scripts.GameLogic.FriendSystem;
    using selneRo.GameLogic.UILogic;
    using selneRo.Project.Assets.Scripts.DataManager.Friend;
    using selneRo.Project.Assets.Scripts.RemoteScript;
    using selneRo.Generic.Assets.Scripts.RemoteScript.Struct.SocialSend;
    using System;
    using xGameUtility;

    internal class AcknowledgeApplyRev : AutoIReceriver<AcknowledgeApplyRev>, IReceriver
    {
        /// <summary>
        /// operationType and result are read from every message, charId only when result is 0, and
        /// friendData only for a successful agree.
        /// </summary>
        private ApplyResult operationType;
        private int result;
        private int charId;
        private FriendData friendData;

        public AcknowledgeApplyRev()
        {
        }

        public bool Read(BaseStructRev mRev)
        {
            try
            {
                this.operationType = (ApplyResult)mRev.ReadByte();
                this.result = mRev.ReadInt();
                // A nonzero result ends the message here, so charId and friendData are not updated
                // by this read.
                if (this.result != 0)
                {
                    return true;
                }
                this.charId = mRev.ReadInt();
                // A successful refusal carries only the char id, so reading stops before the
                // record.
                if (this.operationType != ApplyResult.Agree)
                {
                    return true;
                }
                this.friendData = new FriendData();
                this.friendData.CharID = this.charId;
                this.friendData.BelongServerID = mRev.ReadShort();
                this.friendData.CooperateCombatCount = mRev.ReadInt();
                this.friendData.ladderValue = mRev.ReadInt();
                this.friendData.CurrentStatus = (FriendStatus)mRev.ReadByte();
                this.friendData.CharIcon = mRev.ReadInt();
                // Each string is a short length followed by that many bytes for ReadFixedString.
                // These reads must stay in exactly this order to match the incoming layout.
                int friendNameLength = mRev.ReadShort();
                this.friendData.FriendName = mRev.ReadFixedString(friendNameLength);
                int serverNameLength = mRev.ReadShort();
                this.friendData.BelongServer = mRev.ReadFixedString(serverNameLength);
                this.friendData.Level = mRev.ReadShort();
                this.friendData.HonorValue = mRev.ReadShort();
                this.friendData.IsChecked = mRev.ReadByte();
                this.friendData.HeadFrame = mRev.ReadInt();
                this.friendData.CountryID = mRev.ReadInt();
                // This int is read but not stored, which keeps the following fields aligned.
                mRev.ReadInt();
                this.friendData.corpsIconID = mRev.ReadInt();
                this.friendData.corpsServerID = mRev.ReadShort();
                int faceBookNameLength = mRev.ReadShort();
                this.friendData.FaceBookName = mRev.ReadFixedString(faceBookNameLength);
                int faceBookIconLength = mRev.ReadShort();
                this.friendData.FaceBookIcon = mRev.ReadFixedString(faceBookIconLength);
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
            if (this.result == 0)
            {
                if (this.operationType == ApplyResult.Agree)
                {
                    // The friend is added before the pending application is looked up. The agree
                    // event fires only if the applicant was still in ApplyList, and RemoveApply
                    // runs either way.
                    FriendSystem.Instance.AddFriend(this.friendData);
                    FriendData data = FriendSystem.Instance.ApplyList.Find((pendingApply) =>
                    {
                        return pendingApply.CharID == this.charId;

                    });
                    if (data != null)
                    {
                        UILogicManager.GetInstance().RaiseUIEvent(UILogicEventDefine.EUILogicEvent.UILogicEvent_NotifyAgreeApplyResult, this.result);
                    }
                    FriendSystem.Instance.RemoveApply(this.charId);
                }
                else
                {
                    // A successful refusal adds nothing. It raises the refuse event only for an
                    // applicant still pending, then removes the application.
                    FriendData data = FriendSystem.Instance.ApplyList.Find((pendingApply) =>
                    {
                        return pendingApply.CharID == this.charId;

                    });
                    if (data != null)
                    {
                        UILogicManager.GetInstance().RaiseUIEvent(UILogicEventDefine.EUILogicEvent.UILogicEvent_NotifyRefuseApplyResult, this.result);
                    }
                    FriendSystem.Instance.RemoveApply(this.charId);
                }
            }
            else if (this.operationType == ApplyResult.Agree)
            {
                // On failure charId was not read, so no list is touched and only the error code
                // goes to the UI in the matching event.
                UILogicManager.GetInstance().RaiseUIEvent(UILogicEventDefine.EUILogicEvent.UILogicEvent_NotifyAgreeApplyResult, this.result);
            }
            else
            {
                UILogicManager.GetInstance().RaiseUIEvent(UILogicEventDefine.EUILogicEvent.UILogicEvent_NotifyRefuseApplyResult, this.result);
            }
            // Cleared after every Invoke so this message's record does not outlive it.
            this.friendData = null;
        }

        public bool ShouldInvoke()
        {
            return true;
        }
    }
}
