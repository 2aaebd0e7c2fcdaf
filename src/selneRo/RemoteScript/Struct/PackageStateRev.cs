/*
 * Reads the summary of sign-in and charge rewards and passes each value to signMgr, chargeMgr or
 * PackageAwardSystem in Invoke. Wire layout: four flag bytes, a short count of accumulated days,
 * three more flag bytes, then two count bytes for month sign-ins and make-up sign-ins. Read only
 * stores fields, so nothing changes until Invoke runs. Invoke forces the daily award to "cannot
 * claim" while it is hidden. It also sends the accumulated award state and day count both to
 * signMgr and to PackageAwardSystem.
 */
using UnityEngine;
using selneRo.GameLogic.Others.PackageSystem;
using selneRo.Project.Assets.Scripts.RemoteScript;
using xGameUtility;

namespace selneRo.RemoteScript.Struct
{
    using System;

    internal class PackageStateRev : AutoIReceriver<PackageStateRev>
    {
        private bool mDailyAwardIsShow;
        private bool mDailyAwardState;
        private bool mAccumulateLoginIsShow;
        private bool mAccumulateAwardState;
        private int mAccumulateGotDays;
        private bool bGotChargeAwardOfFirst;
        private bool bGotChargeAwardOfAccumulate;
        private bool bTodayIsGet;
        private int monthSignDayCount;
        private int mendSignCount;
        public bool Read(BaseStructRev mRev)
        {
            try
            {
                // A flag is true only when the byte is exactly 1; for example, a byte of 2 reads
                // as false.
                this.mDailyAwardIsShow = 1 == mRev.ReadByte();
                this.mDailyAwardState = 1 == mRev.ReadByte();
                this.mAccumulateLoginIsShow = 1 == mRev.ReadByte();
                this.mAccumulateAwardState = 1 == mRev.ReadByte();
                // The accumulated day count is a short, while the sign-in counts at the end are
                // single bytes.
                this.mAccumulateGotDays = mRev.ReadShort();

                bGotChargeAwardOfFirst = mRev.ReadByte() == 1;
                bGotChargeAwardOfAccumulate = mRev.ReadByte() == 1;
                // The today-claimed flag comes before the two counts on the wire, even though
                // Invoke reports it after the month count.
                bTodayIsGet = mRev.ReadByte() == 1;
                monthSignDayCount = mRev.ReadByte();
                mendSignCount = mRev.ReadByte();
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
            //1、显示
            TSingleton<PackageSystem>.GetInstance().signMgr.OnNotifyDailyAwardOpenState(this.mDailyAwardIsShow);
            //2、开启
            if (!this.mDailyAwardIsShow)
            {
                // A hidden daily award is never reported as claimable, even if mDailyAwardState
                // came in as true.
                TSingleton<PackageSystem>.GetInstance().signMgr.OnNotifyDailyAwardCanGet(false);
            }
            else
            {
                TSingleton<PackageSystem>.GetInstance().signMgr.OnNotifyDailyAwardCanGet(this.mDailyAwardState);
            }
            //3、可领取
            TSingleton<PackageSystem>.GetInstance().signMgr.OnNotifyAccumulateAwardCanGet(this.mAccumulateAwardState);
            //4、领取数量
            TSingleton<PackageSystem>.GetInstance().signMgr.OnNotifyAccumulateAwardDays(this.mAccumulateGotDays);
            // The same accumulated award state and day count also go to PackageAwardSystem, so
            // both managers hold matching values.
            TSingleton<selneRo.GameLogic.Others.PackageAwardSystem>.GetInstance().OnNotifyAccumulateAwardCanGet(this.mAccumulateAwardState);
            TSingleton<selneRo.GameLogic.Others.PackageAwardSystem>.GetInstance().OnNotifyAccumulateAwardDays(this.mAccumulateGotDays);

            //5、首充和累计充值
            TSingleton<PackageSystem>.GetInstance().chargeMgr.OnNotifyChargeAwardState(bGotChargeAwardOfFirst,bGotChargeAwardOfAccumulate);

            //6、签到信息
            TSingleton<PackageSystem>.GetInstance().signMgr.OnNotifyMonthSignCount(this.monthSignDayCount);
            // The today-claimed flag is reported after the month sign-in count.
            TSingleton<PackageSystem>.GetInstance().signMgr.OnNotifyTodayMonthIsGet(this.bTodayIsGet);

            //7、补签日数
            TSingleton<PackageSystem>.GetInstance().signMgr.OnNotifyMendSignCount(this.mendSignCount);
        }

        public bool ShouldInvoke()
        {
            return true;
        }
    }
}
