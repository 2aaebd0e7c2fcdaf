/*
 * Passes the server's result code for opening the story link to the operator activity manager;
 * Read takes one int, and Invoke forwards it whether it signals success or failure.
 */
using System;
using selneRo.GameLogic.Others.PackageSystem;
using selneRo.Project.Assets.Scripts.RemoteScript;
using xGameUtility;

namespace selneRo.RemoteScript.Struct.PackageAward
{
    class NotifyOpenUrlRev : IReceriver
    {
        private int result;


        public bool Read(BaseStructRev mRev)
        {

            try
            {
                // If the read fails, result keeps its previous value and Read returns false.
                result = mRev.ReadInt();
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
            TSingleton<PackageSystem>.GetInstance().operatorActivityMgr.OnServerNotifyOpenStoryUrlResult(result);
        }

        public bool ShouldInvoke()
        {
            return true;
        }
    }
}
