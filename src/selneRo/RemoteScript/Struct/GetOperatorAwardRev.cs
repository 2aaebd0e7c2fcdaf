/*
 * Reads the reply to an operator activity award claim, a result code plus the activity id on
 * success, and passes both to the operator activity manager.
 */
using System;
using selneRo.GameLogic.Others.PackageSystem;
using selneRo.Project.Assets.Scripts.RemoteScript;
using xGameUtility;

namespace selneRo.RemoteScript.Struct
{
    class GetOperatorAwardRev : IReceriver
    {
        private int result;
        private int activityID;

        public bool Read(BaseStructRev mRev)
        {

            try
            {
                result = mRev.ReadInt();
                if (result == 0)
                {
                    activityID = mRev.ReadInt();
                }
            }
            catch (Exception e)
            {
                ConnectProtocoolHelper.ReadError(this, e);
                return false;
            }
            return true;
        }

        public void Invoke()
        {
            // Success and failure both go to the manager, which receives the raw result; on
            // failure activityID holds whatever value was last stored.
            TSingleton<PackageSystem>.GetInstance().operatorActivityMgr.OnServerNotifyGetAwardResult(result, activityID);
        }

        public bool ShouldInvoke()
        {
            return true;
        }
    }
}
