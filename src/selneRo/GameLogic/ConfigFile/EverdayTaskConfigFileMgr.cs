/*
 * Keeps the daily-task configuration for the current character in a per-character file under the
 * persistent data directory, one backtick-separated record per line. InitData points the static
 * paths at the current charId and, when the file exists, parses its lines into dataList.
 * UpdateConfigFile merges server records into dataList by ID and into the file buffer by first
 * field, then rewrites the file, while RemoveInvalidConfig rebuilds the file from a given list.
 * Parsing and UpdateConfigFile both end by telling ServerConfigFileManager that the
 * EverydayTaskConfig file finished loading.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using selneRo.DataManager.Others;
using selneRo.Project.Assets.Scripts.RemoteScript;
using selneRo.Project.Assets.Scripts.DataManager;
using xGameUtility;

namespace selneRo.GameLogic.ConfigFile
{
    public class EverdayTaskConfigFileMgr : IDisposable
    {
        /// <summary>
        /// Static initializers run in textual order, so FILE_NAME and FILE_PATH below can build on
        /// this directory. Every character's file sits here, and
        /// ServerConfigFileManager.ClearConfigFile scans this same directory.
        /// </summary>
        internal static string EVERY_TASK_DIRECTORY = Application.persistentDataPath + "/ServerConfigFiles";
        /// <summary>
        /// Set when the class is first used and refreshed by InitData with the charId current at
        /// that moment.
        /// </summary>
        internal static string FILE_NAME = "EverdayTaskConfig_" + TSingleton<UserData>.GetInstance().charId;
        /// <summary>
        /// Derived once at type initialization from the values above. InitData rebuilds it together
        /// with FILE_NAME so the two stay in step.
        /// </summary>
        internal static string FILE_PATH = EVERY_TASK_DIRECTORY + "/" + FILE_NAME;
        /// <summary>
        /// Separates the fields of one record inside a single file line.
        /// </summary>
        internal const char SPLIT = '`';

        /// <summary>
        /// Only a positive result is cached. While mHasFile is false, every read calls File.Exists
        /// again. Once it is true it stays true until InitData resets it, even if
        /// ClearActivityConfig later empties the file.
        /// </summary>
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

        public List<EverydayTaskData> dataList
        {
            get
            {
                return mDataList;
            }
        }

        public List<EverydayTaskData> updateList
        {
            get
            {
                return mUpdateList;
            }
        }

        /// <summary>
        /// The setter only ever raises the stored value: setting 5 and then 3 leaves 5. Only
        /// Dispose lowers it, by writing mMaxVersion directly.
        /// </summary>
        public int maxVersion
        {
            get
            {
                return mMaxVersion;
            }
            private set
            {
                if (value > mMaxVersion)
                {
                    mMaxVersion = value;
                }
            }
        }

        internal void InitData()
        {
            // Recomputed here because the static initializer captured whichever charId was current
            // when the type was first touched.
            FILE_NAME = "EverdayTaskConfig_" + TSingleton<UserData>.GetInstance().charId;
            FILE_PATH = EVERY_TASK_DIRECTORY + "/" + FILE_NAME;
            // Makes hasConfigFile check the new path instead of reusing a true result cached for a
            // previous character.
            mHasFile = false;
            maxVersion = -1;
            if (!hasConfigFile)
            {
                //create file
                mFile = new ConfigFileDocument(EVERY_TASK_DIRECTORY, FILE_NAME);
            }
            else
            {
                // Both branches build the same document. Only an existing file has lines to parse,
                // and only this branch raises the load-finished notification, through
                // ProcessStrings.
                mFile = new ConfigFileDocument(
                    EVERY_TASK_DIRECTORY, FILE_NAME);
                List<string> fileNameList = mFile.allStringsList;
                ProcessStrings(fileNameList);
            }
        }

        /// <summary>
        /// Replaces dataList with one record per line. Each line is split on the backtick and
        /// handed to EverydayTaskData.LoadAttributesFromNode. A null list leaves dataList untouched
        /// and sends no notification; an empty list clears it and still notifies.
        /// </summary>
        private void ProcessStrings(List<string> strings)
        {
            if (strings == null)
            {
                return;
            }
            mDataList.Clear();
            for (int i = 0, length = strings.Count; i < length; i++)
            {
                string[] node = strings[i].Split(SPLIT);
                EverydayTaskData data = new EverydayTaskData();
                data.LoadAttributesFromNode(node);
                mDataList.Add(data);
            }
            OnNotifyLoadFinished();
        }

        /// <summary>
        /// Every entry, nulls included, is appended to updateList, which RequestTaskConfig empties
        /// before each query. Non-null records are merged into dataList by ID and into the file
        /// buffer by first field. The buffer is then written out once and listeners are notified.
        /// </summary>
        internal void UpdateConfigFile(List<EverydayTaskData> list)
        {
            if (list == null)
            {
                return;
            }
            mUpdateList.AddRange(list);
            for (int i = 0, length = list.Count; i < length; i++)
            {
                EverydayTaskData data = list[i];
                if (data != null)
                {
                    // A record whose ID is already present replaces the old one in dataList, and
                    // its line in the file buffer is updated.
                    int index = mDataList.FindIndex(x => { return x.ID == data.ID; });
                    if (index < 0)
                    {
                        mDataList.Add(data);
                    }
                    else
                    {
                        mDataList[index] = data;
                    }
                    string[] newNode = data.stringArray;
                    UpdateFileStringBuffer(newNode);
                }
            }
            // A single write after the loop rather than one per record. Without mFile the merge
            // stays in memory only, yet listeners are still notified.
            if (mFile != null)
            {
                mFile.WriteAllLine(mFile.allStringsList.ToArray());
            }
            OnNotifyLoadFinished();
        }

        /// <summary>
        /// Keeps at most one buffer line per first field. A line whose first backtick-separated
        /// field equals newNode[0] is overwritten in place; otherwise the combined line is
        /// appended. Example: with lines whose first fields read 7 and 9, a node starting with 9
        /// replaces the second line, and one starting with 12 is added at the end.
        /// </summary>
        private void UpdateFileStringBuffer(string[] newNode)
        {
            if (newNode == null ||
                mFile == null)
            {
                return;
            }
            List<string> fileStringList = mFile.allStringsList;
            if (fileStringList != null)
            {
                // An empty buffer needs no search, so the record is added directly.
                if (fileStringList.Count == 0)
                {
                    fileStringList.Add(
                        ConfigFileHelper.CombineAndInvertTag(newNode, SPLIT));
                    return;
                }

                int i = 0, length = fileStringList.Count;
                for (; i < length; i++)
                {
                    string[] node = fileStringList[i].Split(SPLIT);
                    int nameIndex = 0;
                    if (newNode.Length > nameIndex &&
                        node.Length > nameIndex &&
                        newNode[nameIndex] == node[nameIndex])
                    {
                        fileStringList[i] = ConfigFileHelper.CombineAndInvertTag(newNode, SPLIT);
                        return;
                    }
                }

                if (i >= length)
                {

                    string newStr = ConfigFileHelper.CombineAndInvertTag(newNode, SPLIT);
                    // Stops an identical line from being added twice. A different line with the
                    // same first field would already have been replaced in the loop.
                    if (!fileStringList.Contains(newStr))
                    {
                        fileStringList.Add(
                            ConfigFileHelper.CombineAndInvertTag(newNode, SPLIT));
                    }
                }
            }
        }

        /// <summary>
        /// Rebuilds the file buffer from only the given records, in their order, and writes it, so
        /// any line not represented there is dropped from disk. dataList is not changed and no load
        /// notification is sent. An empty list empties the file.
        /// </summary>
        internal void RemoveInvalidConfig(List<EverydayTaskData> validActivitylist)
        {
            if (validActivitylist == null)
            {
                return;
            }

            List<string> tempFileStrList = new List<string>();
            for (int i = 0, length = validActivitylist.Count; i < length; i++)
            {
                EverydayTaskData data = validActivitylist[i];
                if (data != null)
                {
                    string[] tempNode = data.stringArray;
                    tempFileStrList.Add(
                        ConfigFileHelper.CombineAndInvertTag(tempNode, SPLIT));
                }
            }

            if (mFile != null)
            {
                mFile.allStringsList.Clear();
                mFile.allStringsList.AddRange(tempFileStrList);
                mFile.WriteAllLine(mFile.allStringsList.ToArray());
            }
        }

        /// <summary>
        /// 请求每日任务配置
        /// </summary>
        public void RequestTaskConfig()
        {
            // Empties updateList so it collects only the records delivered by UpdateConfigFile
            // calls after this query.
            mUpdateList.Clear();
            TSingleton<NetManager>.GetInstance().SendToServerActivityProtcol((int)ActivityProtocolType.QueryEverydayTask, null);
        }

        /// <summary>
        /// 清除文件
        /// </summary>
        public void ClearActivityConfig()
        {
            if (mFile != null)
            {
                // Only the file is cleared; dataList, updateList and the cached hasConfigFile
                // result keep their values.
                mFile.ClearFile();
            }
        }

        private void OnNotifyLoadFinished()
        {
            // Goes through the singleton's onLoadFileFinished event so listeners learn which file
            // type changed.
            TSingleton<ServerConfigFileManager>.GetInstance().OnNotifyLoadFileFinished(
                ServerConfigFileManager.FileType.EverydayTaskConfig);
        }

        /// <summary>
        /// Resets in-memory state only. The document, the file on disk and the static paths are
        /// left for the next InitData.
        /// </summary>
        public void Dispose()
        {
            mDataList.Clear();
            mMaxVersion = -1;
            mUpdateList.Clear();
        }

        

        private bool mHasFile;
        private ConfigFileDocument mFile;
        private int mMaxVersion = -1;
        private List<EverydayTaskData> mDataList = new List<EverydayTaskData>();
        private List<EverydayTaskData> mUpdateList = new List<EverydayTaskData>();
    }
}
