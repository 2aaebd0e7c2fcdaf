/*
 * Runs the hero-select clock in two phases: a 60-second opening count started by Reset, then a
 * final count of mFinalCountTime seconds started by a confirm notification. The owner must call
 * Update every frame to advance the timer. Each change to the timer's time goes to
 * OnCurTimeChanged, which dispatches on the phase when time reaches zero. In PVE, when the opening
 * phase ends, the user's pick is confirmed, or hero selection is quit if nothing was picked.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using selneRo.Project.Assets.Scripts.DataManager;
using selneRo.Project.Assets.Scripts.DataManager.Combat;
using selneRo.Utility;
using xGameUtility;

namespace selneRo.GameLogic.GameHallLogic.SelectHero
{
    public class SelectHeroTimeMgr : IDisposable
    {
        #region ExternMethod
        public event Action OnFinalCountDown
        {
            add { mOnFinalCountDown += value; }
            remove { mOnFinalCountDown -= value; }
        }

        /// <summary>
        /// Created on first read and cached afterwards.
        /// </summary>
        public TValueNotifier<float> CurTime
        {
            get
            {
                if (mCurTime == null)
                {
                    mCurTime = new TValueNotifier<float>(mTimer.CurTime);
                }
                return mCurTime;
            }
        }

        public TValueNotifier<float> CurTotalTime
        {
            get
            {
                if (mCurTotalTime == null)
                {
                    mCurTotalTime = new TValueNotifier<float>(mTimer.CurTotalTime);
                }
                return mCurTotalTime;
            }
        }

        /// <summary>
        /// Length in seconds of the next final countdown. It starts at FinalTime and the server can
        /// replace it.
        /// </summary>
        public int FinalCountTime
        {
            get { return mFinalCountTime; }
        }


        public void Dispose()
        {
        }

        /// <summary>
        /// The phase is set to Stop before mTimer.Reset, so time dropping to 0 through the
        /// still-attached listener ends no phase. Listeners are removed before being added so they
        /// are never doubled. The user-seat listener attaches only if PlayerSelectInfoMgr has
        /// already seated the user.
        /// </summary>
        internal void Reset()
        {
            mFinalCountTime = FinalTime;
            mTimeState = TimeState.Stop;
            mSelfHasSelectHero = false;
            mTimer.Reset();
            RemoveEvent();
            InitEvent();
            RunBeginningCountdown();
        }

        /// <summary>
        /// Changes only the remaining time; the total time and the phase stay as they are.
        /// </summary>
        internal void RestartTime(int newTime)
        {
            mTimer.RestartCount(newTime);
        }

        /// <summary>
        /// Stops the countdown and detaches the listeners, so Reset is needed to start again.
        /// </summary>
        internal void Clear()
        {
            mTimer.Stop();
            RemoveEvent();
        }

        internal void Update()
        {
            mTimer.Update();
        }

        private void InitEvent()
        {
            mTimer.CurTime.AddListener(OnCurTimeChanged);
            TSingleton<SelectHeroSystem>.GetInstance().PlayerSelectMgr
            .AddUserSelectHeroListener(OnSelfSelectHeroChanged);
        }

        private void RemoveEvent()
        {
            TSingleton<SelectHeroSystem>.GetInstance().PlayerSelectMgr
            .RemoveUserSelectHeroListener(OnSelfSelectHeroChanged);
            mTimer.CurTime.RemoveListener(OnCurTimeChanged);
        }

        /// <summary>
        /// Only a positive pick sets the flag, and nothing clears it until Reset.
        /// </summary>
        private void OnSelfSelectHeroChanged(int cur, int last)
        {
            if (cur > 0)
            {
                mSelfHasSelectHero = true;
            }
        }
        #endregion

        #region ServerDataUpdate

        internal void OnServerNotifyPveConfirmHero()
        {
            if (TSingleton<CombatDataRemoteManager>.GetInstance().comBatModel ==
                CombatModel.PVE)
            {
                RunFinalCountdown();
            }
        }

        internal void OnServerNotifyPvpAllConfirm()
        {
            // 执行最后的倒计时
            RunFinalCountdown();
        }

        /// <summary>
        /// Affects only the next RunFinalCountdown; a final countdown already running keeps its
        /// length.
        /// </summary>
        internal void OnServerNotifyLastCountTime(int time)
        {
            mFinalCountTime = time;
        }
        #endregion

        private void RunBeginningCountdown()
        {
            mTimer.StartCount(BeginTime);
            mTimeState = TimeState.FirstCountDown;
        }

        /// <summary>
        /// Sets both the current and total time to mFinalCountTime before notifying subscribers.
        /// </summary>
        private void RunFinalCountdown()
        {
            mTimer.StartCount(mFinalCountTime);
            mTimeState = TimeState.SecondCountDown;
            if (mOnFinalCountDown != null)
            {
                mOnFinalCountDown();
            }
        }

        /// <summary>
        /// Fires once per crossing. Update subtracts whole frame deltas, so time may go from 0.01
        /// to about -0.006, and only the step from above zero to zero or below counts.
        /// </summary>
        private void OnCurTimeChanged(float cur, float last)
        {
            if (cur <= 0 && last > 0)
            {
                if (mTimeState == TimeState.FirstCountDown)
                {
                    OnCountDownEnd_First();
                }
                else if (mTimeState == TimeState.SecondCountDown)
                {
                    OnCountDownEnd_Second();
                }
            }
        }

        /// <summary>
        /// Only PVE acts here. With a pick, the final countdown starts and the user's seat is
        /// confirmed; without one, hero selection is quit. In PVP the end of the first phase does
        /// nothing.
        /// </summary>
        private void OnCountDownEnd_First()
        {
            if (TSingleton<CombatDataRemoteManager>.GetInstance().comBatModel ==
                CombatModel.PVE)
            {
                if (mSelfHasSelectHero)
                {
                    OnServerNotifyPveConfirmHero();
                    TSingleton<SelectHeroSystem>.GetInstance().PlayerSelectMgr.OnServerNotifyPveConfirmHero();
                }
                else
                {
                    TSingleton<SelectHeroSystem>.GetInstance().QuitSelectHero();
                }
            }
        }

        private void OnCountDownEnd_Second()
        {

        }

        private enum TimeState
        {
            Stop,
            FirstCountDown,
            SecondCountDown,
        }


        private const float BeginTime = 60f;
        private const int FinalTime = 10;
        private TimeState mTimeState;
        private bool mSelfHasSelectHero;

        private TValueNotifier<float> mCurTime;
        private TValueNotifier<float> mCurTotalTime;
        private Action mOnFinalCountDown;
        private int mFinalCountTime = FinalTime;

        private SelectHeroTimer mTimer = new SelectHeroTimer();
    }


    /// <summary>
    /// Counts down by Unity frame time while not stopped; CurTotalTime holds the length of the
    /// current count.
    /// </summary>
    class SelectHeroTimer
    {
        public SelectHeroTimer()
        {

        }

        internal TSimpleNotifier<float> CurTime { get { return mCurTime; } }
        internal TSimpleNotifier<float> CurTotalTime { get { return mCurTotalTime; } }

        /// <summary>
        /// Zeroes the remaining time and clears the stop flag, so Update does nothing until
        /// StartCount sets a positive time.
        /// </summary>
        public void Reset()
        {
            mCurTime.Value = 0;
            mCurTotalTime.Value = 1;
            mStop = false;
        }

        public void StartCount(float startTime)
        {
            mCurTotalTime.Value = startTime;
            mCurTime.Value = startTime;
            mStop = false;
        }

        internal void RestartCount(float fStartTime)
        {
            mCurTime.Value = fStartTime;
            mStop = false;
        }

        public void Stop()
        {
            mStop = true;
        }

        /// <summary>
        /// Stops subtracting once the value is 0 or below, so it rests at the first non-positive
        /// value.
        /// </summary>
        internal void Update()
        {
            if (mStop)
            {
                return;
            }

            if (mCurTime.Value > 0)
            {
                mCurTime.Value -= Time.deltaTime;
            }
        }

        private bool mStop = false;
        private TSimpleNotifier<float> mCurTime = new TSimpleNotifier<float>(0);
        private TSimpleNotifier<float> mCurTotalTime = new TSimpleNotifier<float>(1);
    }
}
