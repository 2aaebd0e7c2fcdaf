/*
 * Reads a single integer result from the server reply, then on Invoke either turns off the daily
 * gift's red dot and shows a fixed UI message, or shows the error that matches the code.
 */
using System;
using selneRo.Project.Assets.Scripts.RemoteScript;
using selneRo.GameLogic.UILogic;
using selneRo.GameLogic.Others;
using xGameUtility;

namespace selneRo.RemoteScript.Struct
{
    /// <summary>
    /// Result of claiming the daily gift; 0 means success.
    /// </summary>
    class DailyAwardRev : AutoIReceriver<DailyAwardRev>, IReceriver
    {
        //void Acquisition of every day gift results
        private int mResult;

        public DailyAwardRev() { }


        public bool Read(BaseStructRev mRev)
        {

            try
            {
                // The reply carries only this one int, so nothing else is read.
                mResult = mRev.ReadInt();
               
            }
            catch (Exception e)
            {
                ConnectProtocoolHelper.ReadError(this, e);
                // Any read failure is reported through ConnectProtocoolHelper, and returning false
                // marks the message as unreadable.
                return false;
            }
            return true;

        }

        public void Invoke()
        {
            //void The reward was redeemed successfully 
            if (0 == mResult)
            {
                //red dot
                TSingleton<PackageAwardSystem>.GetInstance().OnNotifyDailyAwardCanGet(false);
                TSingleton<UILogicManager>.GetInstance().ShowUIMessage(UIStringHelper.GetUIStringInfo(548));
            }
            else
            {
                // Every nonzero result is passed through unchanged as the error code to show.
                TSingleton<UILogicManager>.GetInstance().ShowErrorMessage(this.mResult);
            }
        }

        public bool ShouldInvoke()
        {
            return true;
        }
    }
}
