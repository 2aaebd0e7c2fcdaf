/*
 * Converts second counts from 1970 to local DateTime values and picks the later or earlier of two
 * times, where a zero-tick value counts as unset. It also tests range membership and same-day, and
 * formats millisecond durations as colon-separated fields. In TimeToString, each format token goes
 * to GetValueByStringFormat for its field value and to GetRemainSecondByFormat for the seconds
 * left over for the next token. Both rely on the floor and ceiling hour and minute helpers.
 */
using System;

namespace selneRo.GameLogic.Helper
{
    /// <summary>
    /// 时间辅助工具类
    /// </summary>
    public class TimeHelper
    {
		/// <summary>
		/// Computed once at type initialisation, so a local offset change after that is not
		/// reflected.
		/// </summary>
		public static System.DateTime MinTime = TimeZone.CurrentTimeZone.ToLocalTime(new System.DateTime(1970, 1, 1));
        public static System.DateTime GetTimeFromSeconds(int secondsFrom1970)
        {
            // For example, 3600 returns MinTime plus one hour.
            return TimeHelper.MinTime + TimeSpan.FromSeconds(secondsFrom1970);
        }

        /// <summary>
        /// 最大时间
        /// </summary>
        public static System.DateTime MaxDateTime(System.DateTime timeA, System.DateTime timeB)
        {
            // Zero ticks, as in default(DateTime), means unset; with both set, the later one wins
            // and a tie returns timeB.
            if (timeA.Ticks > 0 && timeB.Ticks > 0)
            {
                if (timeA.CompareTo(timeB) > 0)
                {
                    return timeA;
                }
                else
                {
                    return timeB;
                }
            }
            else if (timeA.Ticks > 0)
            {
                // Only timeA is set, so it is returned; MinDateTime does the same.
                return timeA;
            }

            // Reached when timeA is unset, so timeB comes back whether or not it is set.
            return timeB;
        }

        /// <summary>
        /// 最小时间
        /// </summary>
        public static System.DateTime MinDateTime(System.DateTime timeA, System.DateTime timeB)
        {
            // With both set, the earlier one wins and a tie returns timeA; a set value always
            // beats an unset one.
            if (timeA.Ticks > 0 && timeB.Ticks > 0)
            {
                if (timeA.CompareTo(timeB) > 0)
                {
                    return timeB;
                }
                else
                {
                    return timeA;
                }
            }
            else if (timeA.Ticks > 0)
            {
                return timeA;
            }

            return timeB;
        }

        /// <summary>
        /// 是否在此时间内
        /// </summary>
        public static bool IsInTime(DateTime t, DateTime begin, DateTime end)
        {
            // Both bounds are exclusive, and a zero-tick bound leaves that side open; t equal to
            // begin gives false.
            bool gtBegin = (begin.Ticks == 0 || t.CompareTo(begin) > 0);
            bool ltEdn = (end.Ticks == 0 || t.CompareTo(end) < 0);
            return (gtBegin && ltEdn);
        }

        /// <summary>
        /// 是否是同一天
        /// </summary>
        public static bool IsSameDay(DateTime timeA, DateTime timeB)
        {
            DateTime main = timeA;
            DateTime small = timeB;

            // Orders the pair so that main is the later time.
            if (timeA.CompareTo(timeB) < 0)
            {
                main = timeB;
                small = timeA;
            }

            // A gap of one whole day or more rejects at once; under that, the day-of-month
            // decides, so 23:00 and 01:00 the next day give false.
            if (System.Math.Floor((main - small).TotalDays) > 0)
            {
                return false;
            }

            if (main.Day != small.Day)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// 时间保存天时分秒/根据格式保存
        /// </summary>
        public static string TimeToString(double ms, string format)
        {
            string result = string.Empty;
            // Rounds up to whole seconds: 1500 ms becomes 2.
            ms = Math.Ceiling(ms / 1000);
            if (format != string.Empty)
            {
                // Tokens are separated by '-', as in "h-m-s".
                string[] formats = format.Split('-');
                if (formats != null)
                {
                    for (int i = 0, size = formats.Length; i < size; ++i)
                    {
                        int value = GetValueByStringFormat(ms, formats[i]);
                        // Trace: 3725000 ms with "h-m-s" gives 3725 s, then h=1 with 125 left, m=2
                        // with 5 left, s=5, for "01:02:05".
                        ms = GetRemainSecondByFormat(ms, formats[i]);
                        if (result != string.Empty)
                        {
                            result += @":";
                        }
                        // Values below 10 get two digits; larger ones print as they are, so 125
                        // hours shows as "125".
                        if (value < 10)
                        {
                            result += value.ToString("D2");
                        }
                        else
                        {
                            result += value.ToString();
                        }
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// 根据字符串获取对应的value
        /// FLOOR_H_temp = floor(总时间(秒)/3600)  （向下取整：小时数）
        /// CEIL_H_temp = CEIL(总时间(秒)/3600)    （向上取整：小时数）
        /// FLOOR_M_temp = floor(总时间(秒)/60)  （向下取整：分钟数）
        /// CEIL_M_temp = CEIL（总时间(秒)/60）  （向上取整：分钟数）
        /// s = 秒数%60  （剩余的秒数）
        /// 
        /// 
        /// hh = floor(总时间(秒)/3600) + "h"
        /// mm = floor(总时间(秒)/60) + "m"
        /// ss = (秒数%60 >0)?CEIL(秒数%60):FLOOR(秒数%60)
        /// </summary>
        private static int GetValueByStringFormat(double s, string format)
        {
            switch (format)
            {
                // The upper-case tokens round up; an unknown token falls back to ceiling seconds,
                // the same as "s".
                case @"H": return CeilToHour(s);
                case @"h": return FloorToHour(s);
                case @"M": return CeilToMinute(s);
                case @"m": return FloorToMinute(s);
                case @"s": return (int)Math.Ceiling(s);
            }
            return (int)Math.Ceiling(s);
        }

        /// <summary>
        /// 根据格式获取剩余的时间
        /// </summary>
        private static int GetRemainSecondByFormat(double s, string format)
        {
            switch (format)
            {
                // The rounded-up part is never below s, so for "H" and "M" the remainder is zero
                // or negative.
                case @"H": return (int)(s - CeilToHour(s) * 3600);                    
                case @"h": return (int)(s - FloorToHour(s) * 3600);
                case @"M": return (int)(s - CeilToMinute(s) * 60);
                case @"m": return (int)(s - FloorToMinute(s) * 60);
                // For "s" and any unknown token, the whole ceiling seconds carries forward as the
                // remainder.
                case @"s": return (int)Math.Ceiling(s);
            }
            return (int)Math.Ceiling(s);
        }

        public static int FloorToHour(double s)
        {
            // The int cast truncates, which equals floor for non-negative s.
            return (int)(s / 3600);
        }

        public static int CeilToHour(double s)
        {
            int H = FloorToHour(s);
            // A part hour counts as a whole one: 3601 gives 2, and 3600 gives 1.
            if (s - H * 3600 > 0)
            {
                H += 1;
            }
            return H;
        }

        public static int FloorToMinute(double second)
        {
            return (int)(second / 60);
        }

        public static int CeilToMinute(double second)
        {
            // The same rule for minutes: 61 gives 2, and 60 gives 1.
            int H = FloorToMinute(second);
            if (second - H * 60 > 0)
            {
                H += 1;
            }
            return H;
        }

    }
}
