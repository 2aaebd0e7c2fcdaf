/*
 * Holds the sign-in reward state for the package screens as observable notifiers, beside two
 * reward tables loaded from XML: every accumulated-login row, and the monthly rows for the current
 * server month. Server-driven OnNotify methods write the notifiers, and those that change a
 * claimable flag also refresh PackageSystem's warning marker. OnNotifyTodayMonthIsGet recomputes
 * the sign-in type before the monthly claimable flag, because that flag reads the type. The
 * Request methods only send activity sub-protocols and leave the state to the later notifications.
 */
namespace selneRo.GameLogic.Others.PackageSystem
{
    using System;
    using System.Collections.Generic;
    using selneRo.DataManager.Others;
    using selneRo.GameLogic.GameStrategy;
    using selneRo.Project.Assets.Scripts.RemoteScript;
    using xGameUtility;
    using xGameUtility.Unilua;
    using xGameUtility.UniluaManager;

    public class SignActivityMgr : IDisposable
    {
        private List<AccumulateAwardData> mAccumulateList;
        private List<MonthAwardData> mMonthAwardList;
        private SignTestMgr mTestMgr = null;
        private xGameLuaMgr mLuaState = null;
        public bool mDailyAwardOpen = true;
        private TSimpleNotifier<bool> mDailyAwardCanGet = new TSimpleNotifier<bool>(true);
        private TSimpleNotifier<bool> mAccumulateAwardCanGet = new TSimpleNotifier<bool>(true);
        private TSimpleNotifier<bool> mChargeAwardCanGet = new TSimpleNotifier<bool>(true);
        private TSimpleNotifier<int> mCurGotDays = new TSimpleNotifier<int>(0);
        private TSimpleNotifier<int> mMonthSignDayCount = new TSimpleNotifier<int>(0);
        private TSimpleNotifier<bool> mTodayMonthIsGet = new TSimpleNotifier<bool>(true);
        private TSimpleNotifier<int> mMendSignCount = new TSimpleNotifier<int>(0);
        private TSimpleNotifier<bool> mMonthSignCanGet = new TSimpleNotifier<bool>(false);
        private static string LUA_FILE_PATH = "MonthSignAward";
        private static string Func_ReLoginPrice = "ReLoginPrice";

        public SignActivityMgr()
        {
            this.InitData();
            // A null state is logged, and GetMonthSignAwardPrice then returns 0 for every count.
            this.mLuaState = TSingleton<UniluaManager>.GetInstance().GetStateFromPackage(LUA_FILE_PATH);
            if (this.mLuaState == null)
            {
                DevDebug.LogError(string.Format("加载脚本{0}失败，未找到脚本", LUA_FILE_PATH));
            }
        }

        public void Dispose()
        {
            this.mDailyAwardCanGet.Clear();
            this.mAccumulateAwardCanGet.Clear();
            this.mChargeAwardCanGet.Clear();
            this.mCurGotDays.Clear();
            this.mMonthSignDayCount.Clear();
            this.mTodayMonthIsGet.Clear();
            this.mMendSignCount.Clear();
            this.mLuaState = null;
            this.mAccumulateList = null;
            this.mMonthSignCanGet.Clear();
        }

        /// <summary>
        /// Returns 0 when the script did not load or when a Lua call throws; the exception is
        /// logged, not rethrown.
        /// </summary>
        public int GetMonthSignAwardPrice(int mendSignCount)
        {
            if (this.mLuaState == null)
            {
                return 0;
            }
            int mendSignPrice = 0;
            try
            {
                this.mLuaState.GetGlobal(Func_ReLoginPrice);
                this.mLuaState.PushInteger(mendSignCount);
                mendSignPrice = this.mLuaState.ToInteger(1);
                this.mLuaState.Pop(1);
            }
            catch (Exception exception)
            {
                DevDebug.LogError(string.Format("Invoke lua {0} function {1} failed {2}", LUA_FILE_PATH, Func_ReLoginPrice, exception));
            }
            return mendSignPrice;
        }

        private void InitData()
        {
            this.mAccumulateList = TSingleton<XmlDataManager>.GetInstance().GetDataListByFunc<AccumulateAwardData>(XmlFileName.TotalLoginRewards, data => true);
            // Server time is shifted back by the zone offset before taking the month. With an
            // offset of 8, 02:00 on the first of a month becomes 18:00 on the previous day, so the
            // previous month's rows are chosen.
            int serverMonth = ServerTime.CurServerTime.AddHours((double) (ServerTime.offsetTimeZone * -1)).Month;
            this.mMonthAwardList = TSingleton<XmlDataManager>.GetInstance().GetDataListByFunc<MonthAwardData>(XmlFileName.MonthLogin, data => data.Month == serverMonth);
        }

        internal void OnNotifyAccumulateAwardCanGet(bool state)
        {
            this.mAccumulateAwardCanGet.Value = state;
            // Changing a claimable flag also calls UpdateWarn so that PackageSystem's warning
            // state follows it.
            TSingleton<PackageSystem>.GetInstance().UpdateWarn();
        }

        internal void OnNotifyAccumulateAwardDays(int days)
        {
            this.mCurGotDays.Value = days;
        }

        public void OnNotifyDailyAwardCanGet(bool state)
        {
            this.mDailyAwardCanGet.Value = state;
            TSingleton<PackageSystem>.GetInstance().UpdateWarn();
        }

        internal void OnNotifyDailyAwardOpenState(bool openState)
        {
            this.DailyAwardOpen = openState;
        }

        internal void OnNotifyMendSignCount(int count)
        {
            this.mMendSignCount.Value = count;
        }

        internal void OnNotifyMonthSignCanGet()
        {
            // True only when the monthly sign-in is active and today's monthly reward is still
            // unclaimed.
            this.mMonthSignCanGet.Value = (this.signInTypeNotifier.Value == SignInType.Month) && !this.TodayMonthIsGet.Value;
        }

        internal void OnNotifyMonthSignCount(int days)
        {
            this.mMonthSignDayCount.Value = days;
        }

        internal void OnNotifyTodayMonthIsGet(bool bState)
        {
            this.mTodayMonthIsGet.Value = bState;
            // Order matters: the sign-in type is updated first, then the claimable flag that reads
            // it, then the warning marker.
            this.UpdateSignInType();
            this.OnNotifyMonthSignCanGet();
            TSingleton<PackageSystem>.GetInstance().UpdateWarn();
        }

        public void ReInit()
        {
            // Reloads both tables so the monthly list follows the current server month; the
            // notifier values stay as they are.
            this.InitData();
        }

        public void RequestGetAccumulateAward()
        {
            TSingleton<NetManager>.GetInstance().SendToServerActivityProtcol((short)EActivitySubProtcal.ACTIVITY_SUB_ACCUMULATEAWARD_GET, null);
        }

        public void RequestGetMonthAccumulateAward()
        {
            TSingleton<NetManager>.GetInstance().SendToServerActivityProtcol((short)EActivitySubProtcal.ACTIVITY_SUB_ACCUMULATEAWARD_MONTH_GET, null);
        }

        internal void UpdateSignInType()
        {
            // Accumulate stays active until the claimed days reach the row count. With 7 rows, 5
            // days gives Accumulate. At 7 days the type becomes Month if today's monthly reward is
            // unclaimed or any monthly days exist; otherwise the type is left unchanged.
            if (this.CurGotDays.Value < this.mAccumulateList.Count)
            {
                this.signInTypeNotifier.Value = SignInType.Accumulate;
            }
            else if (!this.TodayMonthIsGet.Value || (this.MonthSignDayCount.Value > 0))
            {
                this.signInTypeNotifier.Value = SignInType.Month;
            }
        }

        public bool DailyAwardOpen
        {
            get
            {
                return this.mDailyAwardOpen;
            }
            private set
            {
                this.mDailyAwardOpen = value;
            }
        }

        public TSimpleNotifier<bool> DailyAwardCanGet
        {
            get
            {
                return this.mDailyAwardCanGet;
            }
        }

        public TSimpleNotifier<bool> AccumulateAwardCanGet
        {
            get
            {
                return this.mAccumulateAwardCanGet;
            }
        }

        public List<AccumulateAwardData> accumulateAwardList
        {
            get
            {
                return this.mAccumulateList;
            }
        }

        public TSimpleNotifier<int> CurGotDays
        {
            get
            {
                return this.mCurGotDays;
            }
        }

        public TSimpleNotifier<int> MendSignCount
        {
            get
            {
                return this.mMendSignCount;
            }
        }

        public TSimpleNotifier<int> MonthSignDayCount
        {
            get
            {
                return this.mMonthSignDayCount;
            }
        }

        public List<MonthAwardData> monthAwardList
        {
            get
            {
                return this.mMonthAwardList;
            }
        }

        public TSimpleNotifier<bool> monthSignAwardCanGet
        {
            get
            {
                return this.mMonthSignCanGet;
            }
        }

        private TSimpleNotifier<SignInType> mSignInTypeNotifier = new TSimpleNotifier<SignInType>();
        public TSimpleNotifier<SignInType> signInTypeNotifier
        {
            get
            {
                return this.mSignInTypeNotifier;
            }
        }

        public TSimpleNotifier<bool> TodayMonthIsGet
        {
            get
            {
                return this.mTodayMonthIsGet;
            }
        }

        /// <summary>
        /// Created on first access and then reused.
        /// </summary>
        public SignTestMgr testMgr
        {
            get
            {
                if (this.mTestMgr == null)
                {
                    this.mTestMgr = new SignTestMgr();
                }
                return this.mTestMgr;
            }
        }
        public enum SignInType
        {
            Accumulate,
            Month
        }
    }
}
