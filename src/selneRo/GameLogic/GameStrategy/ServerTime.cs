/*
 * Keeps a static estimate of server time. The server sends seconds since 1970.
 * OnServerNotifyUpdateBaseTime turns that into a base DateTime measured from minTime and records
 * Time.realtimeSinceStartup. CurServerTime adds the local seconds elapsed since then. minTime is
 * the epoch shifted by timeZone hours, so changing timeZone rebuilds both minTime and the base
 * from LastSyncTime.
 */
using System;
using UnityEngine;
using selneRo.GameLogic.UILogic;
using static selneRo.GameLogic.UILogic.UILogicEventDefine;
using xGameUtility;

namespace selneRo.GameLogic.GameStrategy
{
    public class ServerTime
    {
        private static DateTime mBaseServerTime;
        private static float mBaseNativeTime = 0;

        private static float mTimeOffset = 0;
        public static int LastSyncTime = 0;

        private static int mTimeZone = 0;

        private static int mOffsetTimeZone = 0;

        private static DateTime mMinTime;

        public static int timeZone
        { 
            get { return mTimeZone; } 
            internal set 
            {
                if (mTimeZone != value)
                {
                    mTimeZone = value;
                    DateTime buffer = new DateTime(1970, 1, 1);
                    // Example: timeZone 8 and LastSyncTime 3600 give a minTime of 08:00 on the
                    // epoch day and a base one hour later, at 09:00.
                    mMinTime = buffer.AddHours(mTimeZone);
                    mBaseServerTime = mMinTime +TimeSpan.FromSeconds(LastSyncTime);
                }
            }
        }

        public static int offsetTimeZone
        {
            get { return mOffsetTimeZone; }
            internal set
            {
                if (mOffsetTimeZone != value)
                {
                    mOffsetTimeZone = value;

                    TSingleton<UILogicManager>.GetInstance().RaiseUIEvent(UILogicEventDefine.EUILogicEvent.UILogicEvent_NotifyOffsetTimeZoneChanged, mOffsetTimeZone);
                }
            }
        }

        public static DateTime minTime
        {
            get { return mMinTime; }
        }

        public static DateTime CurServerTime
        {
            get
            {
                // Uses real time since startup, so Time.timeScale changes to game time do not slow
                // this clock.
                mTimeOffset = Time.realtimeSinceStartup - mBaseNativeTime;
                return mBaseServerTime + TimeSpan.FromSeconds(mTimeOffset);
            }
        }

        public static DateTime GetServerTimeFromSeconds(int seconds)
        {
            return minTime + TimeSpan.FromSeconds(seconds);
        }

        internal static void OnServerNotifyUpdateBaseTime(int secondsFrom1970)
        {
            LastSyncTime = secondsFrom1970;
            mBaseServerTime = ServerTime.minTime + TimeSpan.FromSeconds(secondsFrom1970);
            mBaseNativeTime = Time.realtimeSinceStartup;
        }

        static ServerTime()
        {
            DateTime buffer = new DateTime(1970, 1, 1);
            // timeZone is still 0 here, so minTime starts at the bare epoch until timeZone is set.
            mMinTime = buffer.AddHours(timeZone);
        }

        public static DateTime AddOffsetTimeZone(DateTime time)
        {
            return  time.AddHours(mOffsetTimeZone);
        }
    }
}
