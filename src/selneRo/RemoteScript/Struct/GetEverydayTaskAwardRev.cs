/*
 * Reads the result of a daily task reward claim and either tells the daily task manager that the
 * reward was gained or shows an error to the user.
 */
using System;
using selneRo.Project.Assets.Scripts.RemoteScript;
using selneRo.GameLogic.UILogic;
using selneRo.GameLogic.Others.PackageSystem;
using xGameUtility;
using selneRo.Project.Assets.Scripts.DataManager.Error;

namespace selneRo.RemoteScript.Struct
{
    /// <summary>
    /// Reply to a daily task reward claim; the body is only a result code.
    /// </summary>
    class GetEverydayTaskAwardRev : IReceriver
    {
        /// <summary>
        /// Stays at zero until Read runs, so Invoke treats it as success by default.
        /// </summary>
        int result = 0;

        public GetEverydayTaskAwardRev()
        { }

        public bool Read(BaseStructRev mRev)
        {
            try
            {
                result = mRev.ReadInt();
            }
            catch (System.Exception e)
            {
                ConnectProtocoolHelper.ReadError(this, e);

                return false;
            }

            return true;
        }

        public void Invoke()
        {
            if (0 != result)
            {
                ErrorData data;
                // An error code with no error data falls back to showing the raw code.
                if (TSingleton<ErrorManager>.GetInstance().GetData(result,out data))
                {
                    TSingleton<UILogicManager>.GetInstance().RaiseUIEvent(GameLogic.UILogic.UILogicEventDefine.EUILogicEvent.UILogicEvent_NotifyMessage, data.ErrorDesc);
                }
                else
                {
                    // A code with no error data, such as 5, is shown as "Error Code = 5".
                    TSingleton<UILogicManager>.GetInstance().ShowUIMessage(string.Format("Error Code = {0}", result));
                }
            }
            else
            {
                // No task id or reward data comes with success, so the manager is only told that
                // it happened.
                TSingleton<PackageSystem>.GetInstance().everydayTaskMgr.OnNotifyGainEverydayTaskAward();
            }
        }

        public bool ShouldInvoke()
        {
            return true;
        }
    }
}
