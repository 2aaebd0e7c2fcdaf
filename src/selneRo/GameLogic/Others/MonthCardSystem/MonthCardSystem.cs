/*
 * Tracks when each month-card service ends and answers whether it is still active.
 * OnServerNotifyUpdateMonthCardTime turns the server's seconds value into a DateTime and stores it
 * for that service. GetRemainingTime subtracts the current server time, and IsCardEffective checks
 * that the result is positive.
 */
using System;
using selneRo.GameLogic.GameStrategy;
using xGameUtility;

namespace selneRo.GameLogic.Others.MonthCardSystem
{
    public class MonthCardSystem : TSingleton<MonthCardSystem> , IDisposable
    {
        /// <summary>
        /// Both default to DateTime.MinValue until the server sends an end time, which gives a
        /// negative remaining time and so an inactive card.
        /// </summary>
        private DateTime mPowerEndTime;
        private DateTime mCombatAwardEndTime;

        //底部通用组合UI
        public string baseWinCardTexName = "winCard";

        public MonthCardSystem()
        {
           
        }

        public void Dispose()
        {
            
        }

        /// <summary>
        /// 月卡是否生效
        /// </summary>
        public bool IsCardEffective(MonthCardServiceType serviceType)
        {
            // Example: an end time 30 minutes ahead gives +30 minutes, so the card is effective;
            // an end time equal to now gives zero, so it is not.
            return GetRemainingTime(serviceType).CompareTo(TimeSpan.Zero) >0;
        }
        /// <summary>
        /// 剩余服务时间
        /// </summary>
        public TimeSpan GetRemainingTime(MonthCardServiceType serviceType)
        {
            switch (serviceType)
            {
                    //增加体力
                    case MonthCardServiceType.Power:
                        return mPowerEndTime - ServerTime.CurServerTime;
                    //扫荡收益
                    case MonthCardServiceType.CombatAward:
                        return mCombatAwardEndTime - ServerTime.CurServerTime;
            }
            // Service types other than the two handled ones report zero and are never effective.
            return TimeSpan.Zero;
        }

        //通知月卡时间
        internal void OnServerNotifyUpdateMonthCardTime(MonthCardServiceType serviceType, int endTime)
        {
            DateTime data = ServerTime.GetServerTimeFromSeconds(endTime);
            switch (serviceType)
            {
                    //增加体力
                    case MonthCardServiceType.Power:
                        mPowerEndTime = data;
                        break;
                    //扫荡收益
                    case MonthCardServiceType.CombatAward:
                        mCombatAwardEndTime = data;
                        // Other service types are ignored.
                        break;
            }

        }
    }
}
