/*
 * Tracks a once-a-day promotion window for one promotion type. A saved timestamp is read lazily
 * from PlayerPrefs under key and marks the start of a period. The window is open during the hour
 * that begins 24 hours after that timestamp, measured either on the local clock or on server time.
 * Callers must set key and time before reading playerPrefsTime, and UpdatePlayerPrefsTime moves
 * the window forward.
 */
namespace selneRo.GameLogic.Others.PackageSystem
{
    using System;
    using UnityEngine;
    using selneRo.GameLogic.GameStrategy;

    public class PromoteActivityInfo
    {
        /// <summary>
        /// The default DateTime value means not yet loaded; once set, the value is reused until
        /// UpdatePlayerPrefsTime replaces it.
        /// </summary>
        private DateTime mSaveTime = new DateTime();

        public PromoteActivityInfo(PromoteType type)
        {
            this.type = type;
        }

        public bool couldActivePromote
        {
            get
            {
                TimeSpan span = System.DateTime.Now - this.playerPrefsTime;
                // Example: saved at 10:00, now 10:30 the next day gives 24.5 hours, so true; at
                // 11:00 the span is 25 hours, so false.
                return (span.TotalHours >= 24.0) && (span.TotalHours < 25.0);
            }
        }

        public bool couldActivePromoteGAT
        {
            get
            {
                TimeSpan span = ServerTime.CurServerTime - this.playerPrefsTime;
                return (span.TotalHours >= 24.0) && (span.TotalHours < 25.0);
            }
        }

        public string content { get; internal set; }

        public string key { get; internal set; }

        public System.DateTime playerPrefsTime
        {
            get
            {
                if (this.mSaveTime.Equals(new DateTime()))
                {
                    string str = PlayerPrefs.GetString(this.key, string.Empty);
                    if (!string.IsNullOrEmpty(str))
                    {
                        // DateTime.Parse throws on a stored string it cannot read, and the
                        // exception is not caught here.
                        this.mSaveTime = DateTime.Parse(str);
                        if (!this.mSaveTime.Date.Equals(this.time.Date))
                        {
                            // A saved day other than time's day is replaced by time minus one day
                            // and written back, so the window opens exactly at time.
                            this.mSaveTime = this.time.AddDays(-1.0);
                            PlayerPrefs.SetString(this.key, this.mSaveTime.ToString());
                        }
                    }
                    else
                    {
                        // Without a saved value the same fallback is used but nothing is written.
                        this.mSaveTime = this.time.AddDays(-1.0);
                    }
                }
                return this.mSaveTime;
            }
        }

        public PromoteType type { get; private set; }

        public System.DateTime time { get; internal set; }

        public void UpdatePlayerPrefsTime()
        {
            this.mSaveTime = this.time;
            PlayerPrefs.SetString(this.key, this.mSaveTime.ToString());
        }

        public enum PromoteType
        {
            Type_A = 1,
            Type_B = 2
        }
    }
}
