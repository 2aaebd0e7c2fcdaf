/*
 * Handles the server's answer to a daily task award claim: a status int, followed by an activity
 * id only when the status is zero. Invoke shows any nonzero status as an error message. Otherwise
 * it tells the everyday task manager inside PackageSystem which activity's award was granted.
 */
using System;
using selneRo.RemoteScript;
using selneRo.Project.Assets.Scripts.RemoteScript;
using selneRo.Project.Assets.Scripts.DataManager.Error;
using selneRo.GameLogic.UILogic;
using xGameUtility;
using selneRo.GameLogic.Others.PackageSystem;

namespace selneRo.RemoteScript.Struct.EverydayTask
{
    class NotifyGetEverydayTaskAwardRev : IReceriver
    {
        private int result;
        private int activityId;
        public bool Read(BaseStructRev mRev)
        {
            try
            {
                result = mRev.ReadInt();
                if (result == 0)
                {
                    this.activityId = mRev.ReadInt();
                }

            }
            catch (Exception e)
            {
                ConnectProtocoolHelper.ReadError(this, e);
                // When parsing throws, Read returns false after ReadError has been called.
                return false;
            }
            return true;
        }

        public void Invoke()
        {
            if (this.result != 0)
            {
                TSingleton<UILogicManager>.GetInstance().ShowErrorMessage(result);
            }
            else
            {
                TSingleton<PackageSystem>.GetInstance().everydayTaskMgr.OnServerNotifyGetAwardResult(activityId);
            }
        }

        public bool ShouldInvoke()
        {
            return true;
        }
    }
}
