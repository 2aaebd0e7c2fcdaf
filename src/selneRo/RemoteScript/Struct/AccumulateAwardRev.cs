/*
 * Handles the server's reply to a claim of the daily accumulate award. Read takes a single int
 * result code, and Invoke runs afterwards. For a nonzero code Invoke shows the error; for zero it
 * pushes the new claim state to the sign manager of PackageSystem and to PackageAwardSystem, then
 * refreshes the item package. The award table is read only to count the accumulate rewards, and
 * that count decides whether the month award red point is shown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using selneRo.Project.Assets.Scripts.RemoteScript;
using selneRo.GameLogic.UILogic;
using selneRo.GameLogic.Others.PackageSystem;
using selneRo.DataManager.Others;
using xGameUtility;

namespace selneRo.RemoteScript.Struct
{
    class AccumulateAwardRev : AutoIReceriver<AccumulateAwardRev>, IReceriver
    {
        //void The result of getting a day accumulate award
        private int mResult;

        public AccumulateAwardRev() { }


        /// <summary>
        /// Returns false after reporting through ConnectProtocoolHelper.ReadError when the int
        /// cannot be read; mResult then keeps the value it held before.
        /// </summary>
        public bool Read(BaseStructRev mRev)
        {

            try
            {
                mResult = mRev.ReadInt();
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
                // The filter accepts every entry, so values holds the whole TotalLoginRewards
                // table and only its Count is used below.
                List<AccumulateAwardData> values =
                        TSingleton<XmlDataManager>.GetInstance().GetDataListByFunc<AccumulateAwardData>(XmlFileName.TotalLoginRewards, new XmlDataManager.XmlDataFilter<AccumulateAwardData>(
                            (AccumulateAwardData data) =>
                            {
                                return true;
                            }
                        ));

                TSingleton<PackageSystem>.GetInstance().signMgr.OnNotifyAccumulateAwardCanGet(false);
                // Reports one more claimed day than CurGotDays currently holds, e.g. 3 is sent as
                // 4.
                TSingleton<PackageSystem>.GetInstance().signMgr.OnNotifyAccumulateAwardDays(TSingleton<PackageSystem>.GetInstance().signMgr.CurGotDays.Value + 1);//Refresh interface
                //Has already get all of the accumulate award , show the month repair award red point
                // (after the day count: OnNotifyTodayMonthIsGet recomputes the sign-in type from it)
                if (TSingleton<PackageSystem>.GetInstance().signMgr.CurGotDays.Value >= values.Count)
                {
                    TSingleton<PackageSystem>.GetInstance().signMgr.OnNotifyTodayMonthIsGet(true);
                }
                TSingleton<selneRo.GameLogic.Others.PackageAwardSystem>.GetInstance().OnNotifyAccumulateAwardCanGet(false);
                // CurGotDays is read again after the sign manager was notified, so this passes
                // whatever value it holds now, not the +1 value computed above.
                TSingleton<selneRo.GameLogic.Others.PackageAwardSystem>.GetInstance().OnNotifyAccumulateAwardDays(TSingleton<PackageSystem>.GetInstance().signMgr.CurGotDays.Value);
                TSingleton<UILogicManager>.GetInstance().NotifyAcquireProp();//Refresh item package
            }
            else
            {
                // Any nonzero code goes straight to ShowErrorMessage and no claim state is
                // touched.
                TSingleton<UILogicManager>.GetInstance().ShowErrorMessage(mResult);
            }


        }

        public bool ShouldInvoke()
        {
            return true;
        }
    }
}
