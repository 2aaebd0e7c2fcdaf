/*
 * Tracks, for each character, which operational activities count as new for red-dot notifications
 * and which are in their preheat window. Activity versions newer than the stored maximum and not
 * yet read are grouped by page. Each such page gets its own notifier, and a global notifier shows
 * whether any new page remains. Read versions, the maximum version and preheat pages are kept in
 * PlayerPrefs under keys prefixed with charId, and Init has to run before the check methods so
 * stored reads are in memory. Most changes end in CheckAll, which turns the global flag off when
 * every new page is preheating. When the last new page goes away, CheckAll also saves the config's
 * max version and clears the stored reads.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text;
using xGameUtility;
using selneRo.DataManager.Others;
using selneRo.GameLogic.GameStrategy;
using selneRo.GameLogic.Others.PackageSystem;
using selneRo.Project.Assets.Scripts.DataManager;

namespace selneRo.GameLogic.ConfigFile
{
    /// <summary>
    /// 运营类活动配置并管理新活动状态类
    /// </summary>
    public class ActivityConfigState : System.IDisposable
    {
        #region 红点管理
        /// <summary>
        /// 是否有新活动通知
        /// </summary>
        private TSimpleNotifier<bool> mHaveNewNotifier = new TSimpleNotifier<bool>(false);

        /// <summary>
        /// 是否有新活动通知改变时，会触发此方法
        /// PS：通知回调代理时需要检测实际值是否改变
        /// </summary>
        public TSimpleNotifier<bool> haveNewNotifier
        {
            get
            {
                return mHaveNewNotifier;
            }
        }

        /// <summary>
        /// 红点字典
        /// </summary>
        private Dictionary<int, TSimpleNotifier<bool>> mNewPageNotifierDict = new Dictionary<int, TSimpleNotifier<bool>>();


        /// <summary>
        /// 获取某页签的红点通知器
        /// </summary>
        /// <param name="page"></param>
        /// <returns></returns>
        public TSimpleNotifier<bool> GetNewPageNotifier(int page)
        {
            // Returns null for a page that has never had a new version, so callers must check
            // before subscribing.
            if(mNewPageNotifierDict.ContainsKey(page))
            {
                return mNewPageNotifierDict[page];
            }
            return null;
        }
        //增加红点通知
        private void AddNewPageNotifier(int page)
        {

            // A second call for the same page neither replaces nor resets its notifier. CheckAll
            // then runs so the global flag follows the new state.
            if (!mNewPageNotifierDict.ContainsKey(page))
            {
                mNewPageNotifierDict.Add(page, new TSimpleNotifier<bool>(true));
            }
            CheckAll();
        }
        #endregion

        #region 活动显示版本管理

        #region 最大版本
        /// <summary>
        /// 最大版本号的存储KEY
        /// </summary>
        public string mLastMaxVerKey
        {
            get
            {
                // The key is rebuilt on every read from the current charId, so each character has
                // its own stored value; charId 1234 gives "1234_Activity_LastMaxVersion".
                int chardId = TSingleton<UserData>.GetInstance().charId;
                return string.Format("{0}_{1}", chardId, "Activity_LastMaxVersion");
            }
        }
        /// <summary>
        /// -1 means either "not loaded yet" or "nothing stored".
        /// </summary>
        private int mLastMaxVersion = -1;
        /// <summary>
        /// 上次游戏结束时保存的最大版本号
        /// </summary>
        public int lastMaxVersion
        {
            get
            {
                // While the cached value is -1, the getter goes back to PlayerPrefs. With no
                // stored key it returns -1 each time, so every version of 0 or above passes the
                // comparison in CheckActivityVersion.
                if (mLastMaxVersion == -1)
                {
                    mLastMaxVersion = PlayerPrefs.GetInt(mLastMaxVerKey, -1);
                }
                return mLastMaxVersion;
            }
            internal set
            {
                // Writes to PlayerPrefs only when the value changes. PlayerPrefs.Save is not
                // called here, so the value reaches disk on a later Save, such as the one in
                // SavePreheatActivitiesFromList, or on application quit.
                if (mLastMaxVersion != value)
                {
                    mLastMaxVersion = value;
                    PlayerPrefs.SetInt(mLastMaxVerKey, mLastMaxVersion);
                }
            }
        }
        #endregion 最大版本

        #region 处理活动读取
        /// <summary>
        /// 通过去服容错登录成功后需要执行的当前需要的初始化
        /// </summary>
        internal void Init()
        {
            // Read versions are loaded before the preheat records. Both must be in memory before
            // CheckActivityVersion or CheckActivityIsPreheat run, so that IsRead and the preheat
            // list see stored data.
            InitReadActivityVersion();
            InitRecordPreheatActivity();
        }

        /// <summary>
        /// 已读取的活动版本号存储KEY
        /// </summary>
        public string mReadVerKey
        {
            get
            {
                int chardId = TSingleton<UserData>.GetInstance().charId;
                return string.Format("{0}_{1}", chardId, "Activity_ReadActivityVersion");
            }
        }
        /// <summary>
        /// 已读的活动活动版本集合
        /// </summary>
        private List<int> mReadVerList = new List<int>();
        /// <summary>
        /// 初始化已读活动缓存
        /// </summary>
        private void InitReadActivityVersion()
        {
            // The stored form is ints joined by '|', for example "12|15|20". Pieces that fail
            // int.TryParse are skipped, and the list is cleared only when something is stored.
            string readVersions = PlayerPrefs.GetString(mReadVerKey, string.Empty);
            if (!string.IsNullOrEmpty(readVersions))
            {
                mReadVerList.Clear();
                string[] versions = readVersions.Split('|');
                int ver = 0;
                for (int i = 0, max = versions.Length; i < max; i++)
                {
                    if (int.TryParse(versions[i], out ver))
                    {
                        mReadVerList.Add(ver);
                    }
                }
            }
        }
        //把已读活动保存到缓存
        private void AddReadActivityVersion(int ver)
        {
            // The in-memory list holds no duplicates. The stored string, however, is extended from
            // the current PlayerPrefs value and gains one entry on every call.
            if (!mReadVerList.Contains(ver))
            {
                mReadVerList.Add(ver);
            }
            string readVersions = PlayerPrefs.GetString(mReadVerKey, string.Empty);
            StringBuilder stringBuilder = new StringBuilder(readVersions);
            if (!string.IsNullOrEmpty(readVersions))
            {
                stringBuilder.Append('|');
            }
            stringBuilder.Append(ver);
            PlayerPrefs.SetString(mReadVerKey, stringBuilder.ToString());
        }

        /// <summary>
        /// 检测活动显示时间是否有效
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        internal bool CheckActivityTimeIsValid(OperatorActivityData data)
        {
            // Both show bounds are inclusive. With showBeginTime 100 and showEndTime 200, times
            // 100 and 200 are valid and 201 is not.
            var now = ServerTime.CurServerTime; //当前服务器时间
            if (now >= data.showBeginTime && now <= data.showEndTime)
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// Maps each page to its new, unread versions. ReadPage removes a page's whole entry, so a
        /// page stays here only until it is read.
        /// </summary>
        private Dictionary<int, List<int>> mNewActiviyDict = new Dictionary<int, List<int>>();

        /// <summary>
        /// 检测活动版本是否需要提示新活动
        /// </summary>
        /// <param name="page"></param>
        /// <param name="ver"></param>
        internal void CheckActivityVersion(int page, int ver) //如果活动存在那么需要更新此活动
        {
            // Only pages 100 to 900 inclusive are tracked; any other page returns without touching
            // state.
            if(page > PreheatPageMaxValue || page < PreheatPageMinValue)
            {
                return;
            }
            // Example with lastMaxVersion 5 and page 200: an unread version 7 is added and page
            // 200 gets a true notifier. Version 5, or a version 7 already in the read list, is
            // ignored. A version already listed for the page adds nothing.
            if (ver > lastMaxVersion && !IsRead(ver)) //如果这个版本号比上次登录时最大版本要高，且未读
            {
                if (mNewActiviyDict.ContainsKey(page))
                {
                    if (!mNewActiviyDict[page].Contains(ver))
                    {
                        mNewActiviyDict[page].Add(ver);
                        AddNewPageNotifier(page);
                    }
                }
                else
                {
                    mNewActiviyDict.Add(page, new List<int>());
                    mNewActiviyDict[page].Add(ver);
                    AddNewPageNotifier(page);
                }
            }
        }

        /// <summary>
        /// 检测该活动版本是否读取过
        /// </summary>
        /// <param name="ver"></param>
        /// <returns></returns>
        private bool IsRead(int ver)
        {
            return mReadVerList.Contains(ver);
        }

        /// <summary>
        /// 把某页签的新活动标记为已读
        /// </summary>
        /// <param name="page"></param>
        public void ReadPage(int page)
        {
            // Every version of the page is stored as read before the entry is removed, so IsRead
            // rejects those versions on later checks.
            if (mNewActiviyDict.ContainsKey(page))
            {
                for (int i = 0, max = mNewActiviyDict[page].Count; i < max; i++)
                {
                    int ver = mNewActiviyDict[page][i];
                    AddReadActivityVersion(ver);
                }
                mNewActiviyDict.Remove(page);
            }
            if (mNewPageNotifierDict.ContainsKey(page))
            {
                mNewPageNotifierDict[page].Value = false;
            }
            CheckAll();
        }

        /// <summary>
        /// 检查是否有新活动
        /// </summary>
        private void CheckAll()
        {
            // Preheat takes priority. When every new page is also preheating, the flag is forced
            // off and the max-version sync below is skipped.
            bool isInPreheat = CheckNewActivitiesIsInPreheat();
            if (isInPreheat)
            {
                mHaveNewNotifier.Value = false;
                return;
            }
            // The sync runs only on a true-to-false change, that is, when the last new page
            // disappears while the flag was still set.
            if (mNewActiviyDict.Count == 0)
            {
                if (mHaveNewNotifier.Value)
                {
                    mHaveNewNotifier.Value = false;
                    SyncMaxVersion();
                }
            }
            else if (!mHaveNewNotifier.Value)
            {
                mHaveNewNotifier.Value = true;
            }
        }

        /// <summary>
        /// 检测是否新活动都在预热
        /// </summary>
        /// <returns>新活动是否全在预热</returns>
        private bool CheckNewActivitiesIsInPreheat()
        {
            // Example: new pages {200, 400} with preheat pages {200} return false here by count;
            // new pages {200} with preheat pages {200, 300} pass both checks and return true.
            if (mNewActiviyDict.Count > mPreheatPageNotifierDict.Count) 
            {
                return false; //时间新活动数多，不可能是全部新活动都在预热
            }
            if (mNewActiviyDict.Count == 0 || mPreheatPageNotifierDict.Count == 0) 
            {
                return false;//新活动0或预热中的活动0
            }
            bool isInPreheat = true;
            foreach (var key in mNewActiviyDict.Keys)
            {
                if (!mPreheatPageNotifierDict.ContainsKey(key))
                {
                    isInPreheat = false;
                    break;
                }
            }
            return isInPreheat;
        }
        /// <summary>
        /// 保存最大活动版本号
        /// </summary>
        private void SyncMaxVersion()
        {
            // Raises the stored baseline to the config manager's max version, so later
            // CheckActivityVersion calls compare against it, and empties the stored read-version
            // string.
            lastMaxVersion = TSingleton<ServerConfigFileManager>.GetInstance().activityConfigMgr.maxVersion;
            PlayerPrefs.SetString(mReadVerKey, string.Empty);
        }
        #endregion

        #region 预热活动管理

        /// <summary>
        /// Per-character key for the preheat records, for example "1234_mRecordPreheatActivityKey".
        /// </summary>
        public string mRecordPreheatActivityKey
        {
            get
            {
                int chardId = TSingleton<UserData>.GetInstance().charId;
                return string.Format("{0}_{1}", chardId, "mRecordPreheatActivityKey");
            }
        }
        private void InitRecordPreheatActivity()
        {
            // The list is always cleared first. Stored pages are ints joined by '-', for example
            // "200-300", and pieces that do not parse are skipped.
            mlistPreheatActivities.Clear();
            string activitiesStr = PlayerPrefs.GetString(mRecordPreheatActivityKey, string.Empty);
            if (!string.IsNullOrEmpty(activitiesStr))
            {
                string[] activites = activitiesStr.Split('-');
                int value = 0;
                for (int i = 0; i < activites.Length; i++)
                {
                    if (int.TryParse(activites[i], out value))
                    {
                        mlistPreheatActivities.Add(value);
                    }
                }
            }
        }
        /// <summary>
        /// Pages recorded as preheating. This list is written to PlayerPrefs so it survives a
        /// restart, whereas the notifier dictionary below lives only in memory.
        /// </summary>
        private List<int> mlistPreheatActivities = new List<int>();
        /// <summary>
        /// Per-page preheat notifiers. Their keys are what CheckNewActivitiesIsInPreheat compares
        /// against the new-activity pages.
        /// </summary>
        private Dictionary<int, TSimpleNotifier<bool>> mPreheatPageNotifierDict = new Dictionary<int, TSimpleNotifier<bool>>();
        /// <summary>
        /// 获取某页签的预热红点通知器
        /// </summary>
        /// <param name="page"></param>
        /// <returns></returns>
        public TSimpleNotifier<bool> GetPreheatPageNotifier(int page)
        {
            // Returns null when the page is not currently preheating.
            if (mPreheatPageNotifierDict.ContainsKey(page))
            {
                return mPreheatPageNotifierDict[page];
            }
            return null;
        }

        //增加预热红点通知
        private void AddPreheatPageNotifier(int page)
        {
            // The notifier is created with Value true. Unlike AddNewPageNotifier, this method does
            // not call CheckAll; its caller does.
            if (!mPreheatPageNotifierDict.ContainsKey(page))
            {
                mPreheatPageNotifierDict.Add(page, new TSimpleNotifier<bool>(true));
            }            
        }
        /// <summary>
        /// 预热活动最小值
        /// </summary>
        const int PreheatPageMinValue = 100;
        /// <summary>
        /// 预热活动最大值
        /// </summary>
        const int PreheatPageMaxValue = 900;
        /// <summary>
        /// 检测某活动是否在预热期
        /// </summary>
        /// <param name="data"></param>
        internal void CheckActivityIsPreheat(OperatorActivityData data)
        {
            // Null data is ignored, and in that case CheckAll is not run.
            if(data == null)
            {
                return;
            }
            if(data.activityPage > PreheatPageMaxValue || data.activityPage < PreheatPageMinValue)
            {
                return;
            }
            var now = ServerTime.CurServerTime; //当前服务器时间
            var endTime = data.beginTime;//开始时间就是预热结束时间
            // The preheat window runs from showBeginTime (inclusive) to beginTime (exclusive).
            // Example with showBeginTime 1000 and beginTime 2000: at time 1500 the page gets a
            // notifier and is recorded. At time 2000 the else branch turns off and removes the
            // notifier and drops the saved record, but only if the page had been recorded.
            if (now >= data.showBeginTime && now < endTime)
            {
                AddPreheatPageNotifier(data.activityPage);
                RecordPreheatActivity(data.activityPage);
            }
            else if(mlistPreheatActivities.Contains(data.activityPage))
            {
                if (mPreheatPageNotifierDict.ContainsKey(data.activityPage))
                {
                    mPreheatPageNotifierDict[data.activityPage].Value = false;
                    mPreheatPageNotifierDict.Remove(data.activityPage);
                }
                mlistPreheatActivities.Remove(data.activityPage);
                SavePreheatActivitiesFromList(mlistPreheatActivities);
            }
            CheckAll();
        }
        /// <summary>
        /// 记录在预热期的活动类型
        /// </summary>
        /// <param name="activityType"></param>
        internal void RecordPreheatActivity(int activityType)
        {
            // Saves only when the page is newly added, so repeated calls during preheat do not
            // rewrite PlayerPrefs.
            if (!mlistPreheatActivities.Contains(activityType))
            {
                mlistPreheatActivities.Add(activityType);
                SavePreheatActivitiesFromList(mlistPreheatActivities);
            }
        }
        /// <summary>
        /// 监测预热的活动是否到了开始时间
        /// </summary>
        /// <param name="activityType"></param>
        public void SyncPreheatActivity(int activityType)
        {
            // An unrecorded type does nothing at all, not even CheckAll.
            if (mlistPreheatActivities.Contains(activityType))
            {
                var now = ServerTime.CurServerTime; //当前服务器时间
                // activityType serves as the key into the package system's activity dictionary,
                // the same value used as a page elsewhere.
                OperatorActivityInfo operatorActivityInfo = TSingleton<PackageSystem>.GetInstance().operatorActivityMgr.activityDic[activityType];
                var endTime = operatorActivityInfo.beginTime;//开始时间就是预热结束时间
                // Only the start time is checked here. Once it is reached, the cleanup matches the
                // else branch of CheckActivityIsPreheat.
                if (now >= endTime)
                {
                    if(mPreheatPageNotifierDict.ContainsKey(activityType))
                    {
                        mPreheatPageNotifierDict[activityType].Value = false;
                        mPreheatPageNotifierDict.Remove(activityType);
                    }                    
                    mlistPreheatActivities.Remove(activityType);
                    SavePreheatActivitiesFromList(mlistPreheatActivities);
                }
                CheckAll();
            }
        }
        /// <summary>
        /// 把预热中的活动列表存储到配置文件中
        /// </summary>
        /// <param name="listActivites"></param>
        private void SavePreheatActivitiesFromList(List<int> listActivites)
        {
            if (listActivites == null)
            {
                return;
            }
            // An empty list is stored as an empty string, which InitRecordPreheatActivity reads as
            // "no records".
            if (listActivites.Count == 0)
            {
                PlayerPrefs.SetString(mRecordPreheatActivityKey, string.Empty);
            }
            else
            {
                StringBuilder stringBuilder = new StringBuilder();
                // The separator goes only between items, so [200, 300] becomes "200-300" with no
                // trailing '-'.
                for (int i = 0, max = listActivites.Count; i < max; i++)
                {
                    stringBuilder.Append(listActivites[i]);
                    if ( i < max - 1)
                    {
                        stringBuilder.Append('-');
                    }
                }
                PlayerPrefs.SetString(mRecordPreheatActivityKey, stringBuilder.ToString());
            }
            // Flushes PlayerPrefs to disk, which also writes any pending read-version or
            // max-version changes.
            PlayerPrefs.Save();
        }
        #endregion

        #endregion

        public void Dispose()
        {
            // Clears memory only. PlayerPrefs data stays, so a later Init restores read versions
            // and preheat records.
            mNewActiviyDict.Clear();
            mReadVerList.Clear();
            mHaveNewNotifier.Clear();
            mNewPageNotifierDict.Clear();
            mlistPreheatActivities.Clear();
            mPreheatPageNotifierDict.Clear();
        }
    }
}
