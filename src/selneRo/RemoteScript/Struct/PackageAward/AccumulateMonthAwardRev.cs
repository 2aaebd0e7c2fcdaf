using System;
using selneRo.Project.Assets.Scripts.RemoteScript;
using selneRo.GameLogic.UILogic;
using selneRo.GameLogic.Others.PackageSystem;
using xGameUtility;

namespace selneRo.RemoteScript.Struct.PackageAward
{
    /// <summary>
    /// Result of claiming the monthly sign-in award, along with the new month counters.
    /// </summary>
    class AccumulateMonthAwardRev : AutoIReceriver<AccumulateMonthAwardRev>, IReceriver
    {
        //void The result of getting a month award
        private int mResult;
        //void Whether today has been got
        private bool doDayIsGet;
        //void Acquired the number of
        private int endGetCount;
        //void The number of repaired
        private int repairSignCount;



        public AccumulateMonthAwardRev() { }


        public bool Read(BaseStructRev mRev)
        {

            try
            {
                mResult = mRev.ReadInt();

                // The three counters follow only on success, each a single byte, so 0 to 255.
                if (0 == mResult)
                {
                    // Here 1 means today's award has been got. The sign-in state reply uses the
                    // reverse, where 0 means got.
                    doDayIsGet = 1 == mRev.ReadByte() ? true : false;
                    endGetCount = (int)mRev.ReadByte();
                    repairSignCount = (int)mRev.ReadByte();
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
            //void Success
            if (0 == mResult)
            {
                // The counts are applied before today's flag so that the refresh triggered by the
                // flag sees the new numbers.
                TSingleton<PackageSystem>.GetInstance().signMgr.OnNotifyMonthSignCount(this.endGetCount);//Reading current month count
                TSingleton<PackageSystem>.GetInstance().signMgr.OnNotifyMendSignCount(this.repairSignCount);//Updated number of repair card
                TSingleton<PackageSystem>.GetInstance().signMgr.OnNotifyTodayMonthIsGet(this.doDayIsGet);//Refresh today get month award

                TSingleton<UILogicManager>.GetInstance().NotifyAcquireProp();//Refresh item package
            }
                //void Error
            else
            {
                TSingleton<UILogicManager>.GetInstance().ShowErrorMessage(this.mResult);
            }


        }

        public bool ShouldInvoke()
        {
            return true;
        }
    }
}
