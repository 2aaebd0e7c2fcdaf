/*
 * Handles the NotifyExpendFriend reply by its result code. A result of 0 increments FriendSystem's
 * expendFriendTime counter. Any other value is passed to UILogicManager to show as an error.
 */
namespace selneRo.RemoteScript.Struct.SocialRev
{
    using selneRo.Project.Assets.Scripts.GameLogic.FriendSystem;
    using selneRo.GameLogic.UILogic;
    using selneRo.Project.Assets.Scripts.RemoteScript;
    using System;
    using xGameUtility;

    /// <summary>
    /// Unlike the other receivers here, it implements IReceriver directly, without the
    /// AutoIReceriver base.
    /// </summary>
    internal class NotifyExpendFriendRev : IReceriver
    {
        private int result;

        public NotifyExpendFriendRev()
        {
        }

        public bool Read(BaseStructRev mRev)
        {
            try
            {
                this.result = mRev.ReadInt();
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
                // The counter rises by one per successful reply, and nothing else in FriendSystem
                // is touched here.
                FriendSystem.Instance.expendFriendTime++;
            }
            else
            {
                UILogicManager.GetInstance().ShowErrorMessage(this.result);
            }
        }

        public bool ShouldInvoke()
        {
            return true;
        }
    }
}
