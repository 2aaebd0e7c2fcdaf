/*
 * Feeds chosen values into the sign-in manager held by PackageSystem through the same notify
 * methods that carry server state, so the sign-in screens can run without a server response.
 */
namespace selneRo.GameLogic.Others.PackageSystem
{
    using System;
    using selneRo.GameLogic.UILogic;
    using xGameUtility;

    public class SignTestMgr : IDisposable
    {
        public void Dispose()
        {
        }

        public void InitSignState(bool bOpenAccumulate, int accumulateDays, int monthDays, bool bTodayIsGet, int mendCount)
        {
            TSingleton<PackageSystem>.GetInstance().signMgr.OnNotifyAccumulateAwardCanGet(bOpenAccumulate);
            TSingleton<PackageSystem>.GetInstance().signMgr.OnNotifyAccumulateAwardDays(accumulateDays);
            TSingleton<PackageSystem>.GetInstance().signMgr.OnNotifyMonthSignCount(monthDays);
            // Called after the accumulate days and monthly count are set, because it recomputes
            // the sign-in type from those values.
            TSingleton<PackageSystem>.GetInstance().signMgr.OnNotifyTodayMonthIsGet(bTodayIsGet);
            TSingleton<PackageSystem>.GetInstance().signMgr.OnNotifyMendSignCount(mendCount);
        }

        public void NotifyGetAccumulateResult()
        {
            var accumulateAwardList = TSingleton<PackageSystem>.GetInstance().signMgr.accumulateAwardList;
            TSingleton<PackageSystem>.GetInstance().signMgr.OnNotifyAccumulateAwardCanGet(false);
            TSingleton<PackageSystem>.GetInstance().signMgr.OnNotifyAccumulateAwardDays(TSingleton<PackageSystem>.GetInstance().signMgr.CurGotDays.Value + 1);
            // Example: with 7 accumulate rows, days go from 6 to 7, which reaches the count, so
            // today's monthly reward is marked as claimed and the type is rechecked.
            if (TSingleton<PackageSystem>.GetInstance().signMgr.CurGotDays.Value >= accumulateAwardList.Count)
            {
                TSingleton<PackageSystem>.GetInstance().signMgr.OnNotifyTodayMonthIsGet(true);
            }
            TSingleton<UILogicManager>.GetInstance().ShowUIMessage(UIStringHelper.GetUIStringInfo(0x224));
        }

        public void NotifyGetMonthResult(int endGetCount, int repairSignCount, bool todayIsGet)
        {
            TSingleton<PackageSystem>.GetInstance().signMgr.OnNotifyMonthSignCount(endGetCount);
            TSingleton<PackageSystem>.GetInstance().signMgr.OnNotifyMendSignCount(repairSignCount);
            // Set last so that the type and claimable flag are recomputed from the new counts.
            TSingleton<PackageSystem>.GetInstance().signMgr.OnNotifyTodayMonthIsGet(todayIsGet);
            TSingleton<UILogicManager>.GetInstance().ShowUIMessage("领取成功");
        }
    }
}
