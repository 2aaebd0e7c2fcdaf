/*
 * Keeps a per-character local file of server-sent activity entries, one separator-joined line per
 * activity, mirrored in an in-memory list. InitData loads the file into mDataList, and
 * RequestActivityConfig asks the server for changes newer than maxVersion. UpdateConfigFile merges
 * the reply by ID into memory and into the file buffer, then rewrites the file;
 * RemoveInvalidConfig rewrites the file with only a given list. Loaded or merged entries whose
 * time window is valid are passed to activityState, and ProcessStrings and UpdateConfigFile end by
 * notifying ServerConfigFileManager.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using selneRo.DataManager.Others;
using selneRo.GameLogic.UILogic;
using selneRo.Project.Assets.Scripts.DataManager;
using selneRo.Project.Assets.Scripts.RemoteScript;
using xGameUtility;

namespace selneRo.GameLogic.ConfigFile
{
    public class ActivityConfigFileMgr : System.IDisposable
    {
        /// <summary>
        /// Field separator for one activity line; lines are split on it when loaded and matched by
        /// field 0 when merged.
        /// </summary>
        internal const char SPLIT = '`';

        ActivityConfigState mActivityState;
        internal static readonly string ACTIVITY_DIRECTORY = Application.persistentDataPath + "/ServerConfigFiles";
        /// <summary>
        /// The file name is built from the current charId on each read, so a character switch
        /// uses that character's path.
        /// </summary>
        internal static string FILE_NAME { get { return "ActivityConfig_" + TSingleton<UserData>.GetInstance().charId; } }
        internal static string FILE_PATH { get { return ACTIVITY_DIRECTORY + "/" + FILE_NAME; } }

        /// <summary>
        /// Caches only a positive existence check; while false, hasConfigFile tests the disk again
        /// on each read.
        /// </summary>
        bool mHasFile = false;
        ConfigFileDocument mFile = null;

        /// <summary>
        /// Highest version seen, with -1 meaning none; this value is sent to the server as the
        /// request baseline.
        /// </summary>
        int mMaxVersion = -1;
        readonly List<OperatorActivityData> mDataList = new List<OperatorActivityData>();
        /// <summary>
        /// Entries received since the last RequestActivityConfig, which clears it after sending.
        /// </summary>
        readonly List<OperatorActivityData> mUpdateList = new List<OperatorActivityData>();

        public bool hasConfigFile
        {
            get
            {
                if (!mHasFile)
                {
                    mHasFile = File.Exists(FILE_PATH);
                }

                return mHasFile;
            }
        }

        public List<OperatorActivityData> dataList
        {
            get { return mDataList; }
        }

        public List<OperatorActivityData> updateList
        {
            get { return mUpdateList; }
        }

        public int maxVersion
        {
            get { return mMaxVersion; }
            // Only raises the stored value, so assigning each item's version in turn yields the
            // maximum; for example, 3, 7, 5 leaves 7. Lower assignments, including -1, are
            // ignored, and Dispose writes the field directly to reset it.
            private set
            {
                if (value > mMaxVersion)
                {
                    mMaxVersion = value;
                }
            }
        }

        /// <summary>
        /// Created and initialized on first access.
        /// </summary>
        public ActivityConfigState activityState
        {
            get
            {
                if (mActivityState == null)
                {
                    mActivityState = new ActivityConfigState();
                    mActivityState.Init();
                }
                return mActivityState;
            }
        }

        /// <summary>
        /// The same document is created either way; lines are parsed only when the file exists. The
        /// -1 assignment goes through the raising setter.
        /// </summary>
        internal void InitData()
        {
            maxVersion = -1;
            if (!hasConfigFile)
            {
                mFile = new ConfigFileDocument(ACTIVITY_DIRECTORY, FILE_NAME);
            }
            else
            {
                mFile = new ConfigFileDocument(ACTIVITY_DIRECTORY, FILE_NAME);

                List<string> allStrings = mFile.allStringsList;
                ProcessStrings(allStrings);
            }
        }

        /// <summary>
        /// Rebuilds mDataList from scratch; a null list returns without notifying, while an empty
        /// list still notifies.
        /// </summary>
        private void ProcessStrings(List<string> strings)
        {
            if (strings == null)
                return;

            mDataList.Clear();

            for (int index = 0, count = strings.Count; index < count; ++index)
            {
                string[] activity = strings[index].Split(SPLIT);
                var item = new OperatorActivityData();
                item.LoadAttributesFromNode(activity);

                maxVersion = item.version;
                mDataList.Add(item);

                // Only activities inside their valid time window update version and preheat state;
                // the rest are still kept in mDataList.
                if (activityState.CheckActivityTimeIsValid(item))
                {
                    activityState.CheckActivityVersion(item.activityPage, item.version);
                    activityState.CheckActivityIsPreheat(item);
                }
            }

            OnNotifyLoadFinished();
        }

        /// <summary>
        /// Each item replaces the in-memory entry with the same ID or is appended, and its file
        /// line is replaced or appended the same way; null items are skipped. The whole buffer is
        /// written once after the loop, then listeners are notified.
        /// </summary>
        internal void UpdateConfigFile(List<OperatorActivityData> list)
        {
            if (list == null) return;

            mUpdateList.AddRange(list);

            for (int i = 0, imax = list.Count; i < imax; i++)
            {
                var item = list[i];
                if (item == null) continue;

                // An existing entry with the same ID is replaced in mDataList, and its
                // file line is overwritten below.
                int existingIndex = mDataList.FindIndex(x => x.ID == item.ID);
                if (existingIndex < 0)
                {
                    mDataList.Add(item);
                }
                else
                {
                    mDataList[existingIndex] = item;
                }

				string[] nodes = item.stringArray;
                UpdateFileStringBuffer(nodes);

                maxVersion = item.version;

                if (activityState.CheckActivityTimeIsValid(item))
                {
                    activityState.CheckActivityVersion(item.activityPage, item.version);
                    activityState.CheckActivityIsPreheat(item);
                }

                // Runs for every merged item; ClearActivityTexture acts only on the HTTP texture
                // activity type.
                ClearActivityTexture(item);
            }

            if (mFile != null)
            {
                mFile.WriteAllLine(mFile.allStringsList.ToArray());
            }

            OnNotifyLoadFinished();
        }

        /// <summary>
        /// Matches on the first field of each stored line split on SPLIT. A match is overwritten in
        /// place; otherwise the combined line is appended unless an identical line is already
        /// present. A missing document or line list makes this a no-op.
        /// </summary>
        private void UpdateFileStringBuffer(string[] newNode)
        {
            if (newNode == null) return;

            if (mFile == null) return;

            var strings = mFile.allStringsList;
            if (strings == null) return;

            if (strings.Count == 0)
            {
                strings.Add(ConfigFileHelper.CombineAndInvertTag(newNode, SPLIT));
                return;
            }

            int index = 0;
            int count = strings.Count;
            for (; index < count; ++index)
            {
                var old = strings[index].Split(SPLIT);

                int idIndex = 0;//ID
                if (newNode.Length > idIndex && old.Length > idIndex
                    && newNode[idIndex] == old[idIndex])
                {
                    strings[index] = ConfigFileHelper.CombineAndInvertTag(newNode, SPLIT);
                    return;
                }
            }

            if (index >= count)
            {
                //如果id不存在，则添加到list中
                string newStr = ConfigFileHelper.CombineAndInvertTag(newNode, SPLIT);
                if (!strings.Contains(newStr))
                {
                    strings.Add(ConfigFileHelper.CombineAndInvertTag(newNode, SPLIT));
                }
            }
        }

        /// <summary>
        /// 如果服务器上的活动列表和该配置中的不一致
        /// 则activeState需要将服务器上的移掉
        /// 以更新配置列表，减少配置存量
        /// </summary>
        internal void RemoveInvalidConfig(List<OperatorActivityData> validActivitylist)
        {
            // Replaces the file's lines with exactly the given activities and writes them;
            // mDataList and activityState are not changed here.
            if (validActivitylist == null) return;

            var validNodes = new List<string>();
            //保存合法数据列表
            for (int i = 0, imax = validActivitylist.Count; i < imax; i++)
            {
                var item = validActivitylist[i];
                if (item == null) continue;

                string[] nodes = item.stringArray;
                validNodes.Add(ConfigFileHelper.CombineAndInvertTag(nodes, SPLIT));
            }

            //覆盖flle的相关stringlist
            if (mFile != null)
            {
                mFile.allStringsList.Clear();
                mFile.allStringsList.AddRange(validNodes);

                mFile.WriteAllLine(mFile.allStringsList.ToArray());
            }
        }

        private void ClearActivityTexture(OperatorActivityData activity)
        {
            if (activity != null && activity.activityType == (int)AC_TYPE.AC_TYPE_HTTP_TEXTURE)
            {
                //海报更新时需要将对应的图片删除，否则找不到图片
                string filePath = HttpTextureManager.rootPath + HttpTextureManager.activityTextureDir + activity.ID + ".jpg";
                ConfigFileHelper.DeleteFile(filePath);
            }
        }

        /// <summary>
        /// The update list is cleared right after sending, so it starts empty for the entries
        /// UpdateConfigFile adds afterwards.
        /// </summary>
        public void RequestActivityConfig()
        {
            TSingleton<NetManager>.GetInstance().SendToServerActivityProtcol((int)AC_REQ.REQ_GET_ACTIVITY_TYPE_CONFIG, new object[] { maxVersion });
            mUpdateList.Clear();
        }

        public void ClearActivityConfig()
        {
            if (mFile != null)
            {
                mFile.ClearFile();
            }
        }

        void OnNotifyLoadFinished()
        {
            TSingleton<ServerConfigFileManager>.GetInstance().OnNotifyLoadFileFinished(ServerConfigFileManager.FileType.ActivityConfig);
        }

        /// <summary>
        /// Resets in-memory state and disposes activityState; mFile and the file on disk are left
        /// as they are.
        /// </summary>
        public void Dispose()
        {
            mDataList.Clear();
            mMaxVersion = -1;
            mHasFile = false;

            mUpdateList.Clear();

            if (mActivityState != null)
            {
                mActivityState.Dispose();
            }
        }
    }
}
