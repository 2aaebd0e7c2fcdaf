/*
 * Handles the result of buying from the employer store. On success Invoke reports the bought item
 * id to EmployerFriendMgr.storeMgr, and on failure it shows the error message for the code.
 */
namespace selneRo.RemoteScript.Struct.UserDataRev
{
    using System;
    using selneRo.GameLogic.Employer;
    using selneRo.GameLogic.UILogic;
    using selneRo.Project.Assets.Scripts.RemoteScript;
    using xGameUtility;

    internal class NotifyEmployerStoreBuyRev : IReceriver
    {
        private int result;
        private int itemId;

        public bool Read(BaseStructRev mRev)
        {
            try
            {
                this.result = mRev.ReadInt();
                // The item id is read only in a success reply; on failure, itemId keeps whatever
                // an earlier Read left in it.
                if(result == 0)
                {
                    this.itemId = mRev.ReadInt();
                }
            }
            catch (Exception sock)
            {
                ConnectProtocoolHelper.ReadError(this, sock);
                return false;
            }
            return true;
        }

        public void Invoke()
        {
            if(result == 0)
            {
                TSingleton<EmployerFriendMgr>.GetInstance().storeMgr.ServerNotifyBuyResult(this.itemId);
            }
            else
            {
                TSingleton<UILogicManager>.GetInstance().ShowErrorMessage(this.result);
            }
        }

        public bool ShouldInvoke() {
            return true;
        }
    }
}
