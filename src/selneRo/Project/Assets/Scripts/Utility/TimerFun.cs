using System;

namespace selneRo.Project.Assets.Scripts.Utility
{
    /// <summary>
    /// Time formatting for the battle and selection clocks.
    /// </summary>
    public static class TimerFun
    {
        /// <summary>
        /// A time in milliseconds as a stopwatch reads it, minutes and seconds: 125000 gives
        /// "02:05". Minutes keep counting past the hour (3725000 gives "62:05").
        /// </summary>
        public static string getStopwatchString(double milliseconds)
        {
            TimeSpan time = TimeSpan.FromMilliseconds(milliseconds);
            return string.Format("{0:D2}:{1:D2}", (int)time.TotalMinutes, time.Seconds);
        }
    }
}
