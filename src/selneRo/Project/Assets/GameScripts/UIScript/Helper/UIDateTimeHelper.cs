/*
 * Turns server timestamps in seconds into local times and short labels for message receive times.
 * GetTime converts a timestamp to local time, GetDayCount measures how many days ago it was, and
 * GetTimeLog picks between an "hour:minute" label and a day-count string taken from UIHelper.
 */
using System;

namespace selneRo.Project.Assets.GameScripts.UIScript.Helper
{
    public class UIDateTimeHelper
    {
        static private UIDateTimeHelper _instance;
        static public UIDateTimeHelper Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new UIDateTimeHelper();
                }
                return _instance;
            }
        }

        /// <summary>
        /// 获取邮件接收时间标签
        /// </summary>
        /// <returns></returns>
        public string GetTimeLog(long iReceiveTime)
        {
            string strTime = string.Empty;

            // Anything under a day, and also a future time for which GetDayCount returns -1, shows
            // as a clock time.
            if (GetDayCount(iReceiveTime) < 1)
            {
                DateTime time = GetTime(iReceiveTime);

                // Only minutes are padded, so 9:05 shows as "9:05" and 14:30 as "14:30".
                if (time.Minute > 9)
                {
                    strTime = string.Format("{0}:{1}", time.Hour, time.Minute);
                }
                else
                {
                    strTime = string.Format("{0}:0{1}", time.Hour, time.Minute);
                }
            }
            else
            {
                // String 248 is used as a format with the day count as its first argument.
                strTime = string.Format(UIHelper.getString(248), GetDayCount(iReceiveTime));
            }
            return strTime;
        }

        /// <summary>
        /// 时间戳转本地时间
        /// </summary>
        /// <param name="timeStamp">时间戳</param>
        /// <returns></returns>
        public static DateTime GetTime(long timeStamp)
        {
            DateTime dtStart = TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(1970, 1, 1));
            // Appending seven zeros multiplies by 10,000,000, turning seconds into TimeSpan ticks
            // of 100 ns.
            long lTime = long.Parse(timeStamp + "0000000");
            TimeSpan toNow = new TimeSpan(lTime);
            return dtStart.Add(toNow);
        }

        public static int GetDayCount(long iReceiveTime)
        {
            DateTime receiveTime;
            DateTime nowTime;
            DateTime dtStart = TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(1970, 1, 1));
            nowTime = DateTime.Now;
            TimeSpan diffResult = nowTime - dtStart;
            double dayCount = 0;
            // A timestamp that is not in the past returns -1.
            if (diffResult.TotalSeconds > iReceiveTime)
            {
                dayCount = (diffResult.TotalSeconds - iReceiveTime) / (60 * 60 * 24);
                receiveTime = GetTime(iReceiveTime);

                // When the receive hour is later than the current hour, a day boundary was
                // crossed, so one is added. For example, 30 hours ago gives 1.25, which becomes
                // 2.25 and then 2 after truncation.
                if (receiveTime.Hour > nowTime.Hour)
                {
                    dayCount += 1;
                }
            }
            else
            {
                dayCount = -1;
            }
            return (int)dayCount;
        }
    }
}
