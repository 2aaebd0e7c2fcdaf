/*
 * Collects the KingsActivityInfo entries of one page. It takes the page's title, menu and
 * description from the first entry that has table data, and widens its time window to span every
 * entry's window. isValid tests the current server time against that combined window.
 */
using System;
using System.Collections.Generic;
using selneRo.DataManager.Others.Package;
using selneRo.GameLogic.GameStrategy;
using selneRo.GameLogic.Helper;

namespace selneRo.GameLogic.Others.PackageSystem
{
    public class KingsActivityPage
    {
        /// <summary>
        /// Set once title, menu and desc are copied, so later activities never overwrite them.
        /// </summary>
        private bool mIsInit = false;

        private List<KingsActivityInfo> mActivityList = new List<KingsActivityInfo>();

        private DateTime mBeginTime = new DateTime();
        private DateTime mEndTime = new DateTime();

        public int page { get; internal set; }

        /// <summary>
        /// 开始时间
        /// </summary>
        public DateTime beginTime
        {
            get { return mBeginTime; }
        }

        /// <summary>
        /// 结束时间
        /// </summary>
        public DateTime endTime
        {
            get { return mEndTime; }
        }

        /// <summary>
        /// 标题
        /// </summary>
        public string title { get; private set; }

        /// <summary>
        /// 菜单
        /// </summary>
        public string menu { get; private set; }

        /// <summary>
        /// 描述
        /// </summary>
        public string desc { get; private set; }

        /// <summary>
        /// 是否开启
        /// </summary>
        public bool isValid
        {
            get { return TimeHelper.IsInTime(ServerTime.CurServerTime, beginTime, endTime); }
        }

        public List<KingsActivityInfo> activityList
        {
            get { return mActivityList; }
        }

        /// <summary>
        /// 添加活动
        /// </summary>
        internal void AddActivity(KingsActivityInfo info)
        {
            if (info == null)
            {
                return;
            }

            // An activity whose ID is already present is ignored, keeping the first info for that
            // ID. An info without data is still stored but affects neither the text nor the time
            // window.
            if (!mActivityList.Exists(delegate(KingsActivityInfo item) { return item.ID == info.ID; }))
            {
                mActivityList.Add(info);

                if (info.data != null)
                {
                    if (!mIsInit)
                    {
                        title = info.data.title;
                        menu = info.data.menu;
                        desc = info.data.desc;

                        mIsInit = true;
                    }

                    UpdateActivityTime(info.data);
                }
            }
        }

        /// <summary>
        /// 更新此page的有效时间
        /// </summary>
        private void UpdateActivityTime(KingsActivityData data)
        {
            if (data != null)
            {
                // A default DateTime marks an unset bound. The window grows to the earliest begin
                // and the latest end; windows 1st–5th and 3rd–10th give 1st–10th.
                if (mBeginTime == new DateTime())
                    mBeginTime = data.beginTime;
                else if (DateTime.Compare(mBeginTime, data.beginTime) > 0)
                    mBeginTime = data.beginTime;

                if (mEndTime == new DateTime())
                    mEndTime = data.endTime;
                else if (DateTime.Compare(mEndTime, data.endTime) < 0)
                    mEndTime = data.endTime;
            }
        }

        public delegate bool KingsActivityInfoFilter(KingsActivityInfo info);
        /// <summary>
        /// Returns the first activity in insertion order that satisfies the filter, or null when
        /// the filter is null or nothing matches.
        /// </summary>
        public KingsActivityInfo GetActivityInfoByFunc(KingsActivityInfoFilter filter)
        {
            if (filter == null)
            {
                return null;
            }

            if (mActivityList != null)
            {
                for (int i = 0, len = mActivityList.Count; i < len; ++i)
                {
                    if (filter(mActivityList[i]))
                    {
                        return mActivityList[i];
                    }
                }
            }

            return null;
        }
    }
}
