/*
 * Reads and writes line-based text files under Application.persistentDataPath: chat history per
 * conversation, plus locally cached chip-store and employer-store records per character.
 * ConfigFileDocument owns one file path and an in-memory list of that file's lines. The managers
 * either append to the file directly or change that list and rewrite the whole file. A record is a
 * single line with its fields joined by a separator through CombineAndInvertTag, and
 * ConfigFileHelper.Parse reads them back, falling back to a default for missing or bad fields.
 * ChatFileMgr keeps the current document in a field set by InitData, so each read and write calls
 * InitData first; the store managers need InitData before UpdateFile so the document exists and
 * the highest stored version is known.
 */
using UnityEngine;
using System.Text;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System;
using selneRo.GameLogic.GameStrategy;
using selneRo.GameLogic.Others.PackageSystem;
using xGameUtility;
using selneRo;
using selneRo.GameLogic.GameHallLogic.Chip;
using selneRo.GameLogic.GameHallLogic.ChatSystem;
using selneRo.GameLogic.Employer;
using selneRo.Project.Assets.Scripts.DataManager;

namespace selneRo.GameLogic.ConfigFile
{
    /// <summary>
    /// 配置文件辅助类
    /// </summary>
    public class ConfigFileHelper
    {
        /// <summary>
        /// 解析字符
        /// </summary>
        /// <param name="node"></param>
        /// <param name="index"></param>
        /// <param name="defaultValue"></param>
        /// <returns></returns>
        public static object Parse(string[] node, int index, object defaultValue)
        {
            // A null array or an index past the end returns defaultValue unchanged. A negative
            // index throws inside the try below and also ends up returning the default.
            if (node == null
                || index >= node.Length)
            {
                return defaultValue;
            }
            object result;
            try
            {
                // The conversion target is defaultValue's runtime type, so the default decides the
                // result type. Parse(["7","x"], 0, 0) gives a boxed int 7, while index 1 fails to
                // convert and gives 0.
                result = System.Convert.ChangeType(node[index], defaultValue.GetType());
            }
            catch
            {
                result = defaultValue;
            }
            return result;
        }
        /// <summary>
        /// 把字符通过增加特定字符拼接成串
        /// </summary>
        /// <param name="resource"></param>
        /// <param name="tag"></param>
        /// <returns></returns>
        public static string CombineAndInvertTag(string[] resource, char tag)
        {
            if (resource == null)
            {
                return null;
            }
            // Puts tag only between items: ["a","b","c"] with '^' gives "a^b^c". One item gives
            // itself, an empty array gives an empty string and null gives null; a null element
            // adds nothing.
            string result = string.Empty;
            int length = resource.Length;
            for (int i = 0; i < length; i++)
            {
                if (length > 1 && i < length - 1)
                {
                    result = result + resource[i] + tag;
                }
                else
                {
                    result += resource[i];
                }
            }
            return result;
        }
        /// <summary>
        /// 把字符通过增加特定字符拼接成串
        /// </summary>
        /// <param name="resource"></param>
        /// <param name="tag"></param>
        /// <returns></returns>
        public static string CombineAndInvertTag(string[] resource, string tag)
        {
            // Identical to the char overload except that the separator is a string.
            if (resource == null)
            {
                return null;
            }
            string result = string.Empty;
            int length = resource.Length;
            for (int i = 0; i < length; i++)
            {
                if (length > 1 && i < length - 1)
                {
                    result = result + resource[i] + tag;
                }
                else
                {
                    result += resource[i];
                }
            }
            return result;
        }

        /// <summary>
        /// Predicate for GetFileNames. It receives each full path exactly as Directory.GetFiles
        /// returns it and returns true to keep that path.
        /// </summary>
        public delegate bool ConfigFileFilter(string fileName);

        /// <summary>
        /// 删除文件
        /// </summary>
        /// <param name="filePath"></param>
        public static void DeleteFile(string filePath)
        {
            try
            {
                // A missing file is not an error. Any IO or access exception is logged and not
                // rethrown.
                if (File.Exists(filePath))
                {
                    File.Delete(filePath);
                }
            }
            catch (Exception ex)
            {
                DevDebug.LogError("Delete is Error: " + ex);
            }
        }
        /// <summary>
        /// 清空文件
        /// </summary>
        /// <param name="filePath"></param>
        public static void ClearFile(string filePath)
        {
            try
            {
                // Truncates the file to empty, creating it if it does not exist; exceptions are
                // only logged.
                File.WriteAllText(filePath, string.Empty);
            }
            catch (Exception ex)
            {
                DevDebug.LogError("Delete is Error: " + ex);
            }
        }
        /// <summary>
        /// 抓取文件夹下文件
        /// </summary>
        /// <param name="directory"></param>
        /// <param name="filter"></param>
        /// <returns></returns>
        public static string[] GetFileNames(string directory, ConfigFileFilter filter)
        {
            // Returns null when the directory is missing, every file when the filter is null, and
            // otherwise only the accepted paths in GetFiles order.
            if (!Directory.Exists(directory))
            {
                return null;
            }
            string[] fileNames = Directory.GetFiles(directory);
            if (filter == null || fileNames == null)
            {
                return fileNames;
            }
            List<string> filterFileNames = new List<string>();
            int length = fileNames.Length;
            for (int i = 0; i < length; i++)
            {
                if (filter(fileNames[i]))
                {
                    filterFileNames.Add(fileNames[i]);
                }
            }
            return filterFileNames.ToArray();
        }
    }
    /// <summary>
    /// 配置文件基类
    /// </summary>
    public class ConfigFileDocument
    {
        private string mFilePath;
        public string filePath
        {
            get
            {
                return mFilePath;
            }
        }
        /// <summary>
        /// Holds the lines as read at construction. Callers change it through allStringsList or
        /// UpdateStringList, and it reaches disk only when passed to WriteAllLine.
        /// </summary>
        private List<string> mStringList = new List<string>();
        /// <summary>
        /// 所有行的字符串的列表
        /// </summary>
        public List<string> allStringsList
        {
            get
            {
                return mStringList;
            }
        }

        /// <summary>
        /// 初始化
        /// </summary>
        /// <param name="directory"></param>
        /// <param name="fileName"></param>
        public ConfigFileDocument(string directory, string fileName)
        {
            // The path is joined with "/". The directory is created first so that File.Create
            // below can succeed.
            mFilePath = directory + "/" + fileName;
            if (!Directory.Exists(directory))
            {
                Directory.CreateDirectory(directory);
            }
            if (File.Exists(mFilePath))
            {
                // If reading fails, ReadAllLines empties the file and returns null, which leaves
                // allStringsList null.
                mStringList = ReadAllLines(mFilePath);
            }
            else
            {
                // A new document starts as an empty file. The stream is closed at once so the
                // handle is released before later reads or writes open the file.
                FileStream fileStream = File.Create(mFilePath);
                fileStream.Close();
            }
        }
        /// <summary>
        /// 读取文件
        /// </summary>
        /// <param name="filePath"></param>
        /// <returns></returns>
        public List<string> ReadAllLines(string filePath)
        {
            if (!File.Exists(filePath))
            {
                return null;
            }
            try
            {
                // Reads the path it is given, which need not be mFilePath, yet on failure it
                // clears this document's own file.
                var lines = File.ReadAllLines(filePath);
                List<string> list = new List<string>();
                list.AddRange(lines);
                return list;
            }
            catch (Exception ex)
            {
                DevDebug.LogError("Read All Lines is Error " + ex);
                ClearFile();
            }
            return null;
        }
        /// <summary>
        /// 写入所有字串到文件中去
        /// </summary>
        /// <param name="contents"></param>
        public void WriteAllLine(string[] contents)
        {
            try
            {
                // Overwrites the whole file, with each array element becoming one line.
                File.WriteAllLines(mFilePath, contents);
            }
            catch (Exception ex)
            {
                DevDebug.LogError("Write All Lines is Error " + ex);
            }
        }
        /// <summary>
        /// 添加文本到文件
        /// </summary>
        /// <param name="text"></param>
        public void AppendText(string text)
        {
            try
            {
                // Appends the text as-is with no separator, so callers add their own newline.
                File.AppendAllText(mFilePath, text, Encoding.UTF8);
            }
            catch (Exception ex)
            {
                DevDebug.LogError("Append text is Error " + ex);
            }

        }
        /// <summary>
        /// 清空配置文件
        /// </summary>
        public void ClearFile()
        {
            try
            {
                File.WriteAllText(mFilePath, string.Empty);
            }
            catch (Exception ex)
            {
                DevDebug.LogError("Write All Text is Error: " + ex);
            }
        }
        /// <summary>
        /// 更新字符串列表
        /// </summary>
        /// <param name="newNode"></param>
        /// <param name="split"></param>
        /// <param name="index"></param>
        public void UpdateStringList(string[] newNode, char split, int index)
        {
            // Upserts one record keyed on field index. The first line whose field at index equals
            // newNode's replaces it; otherwise the joined record is appended unless an identical
            // line already exists. An empty list simply gets the record.
            if (mStringList.Count == 0)
            {
                mStringList.Add(ConfigFileHelper.CombineAndInvertTag(newNode, split));
            }
            else
            {
                // Example with '`' and index 0: with lines "1`a" and "2`b", newNode ["2","c"]
                // turns the second line into "2`c", while newNode ["3","d"] appends "3`d".
                int i = 0;
                for (; i < mStringList.Count; i++)
                {
                    string[] nodes = mStringList[i].Split(split);
                    // A record with index or fewer fields never matches, so it always goes to the
                    // append path.
                    if (newNode.Length > index && nodes.Length > index
                        && newNode[index] == nodes[index])
                    {
                        mStringList[i] = ConfigFileHelper.CombineAndInvertTag(newNode, split);
                        break;
                    }
                }
                // i reaches Count only when the loop ended without break, meaning no line had the
                // same key.
                if(i >= mStringList.Count)
                {
                    string contaninsString = ConfigFileHelper.CombineAndInvertTag(newNode, split);
                    if (!mStringList.Contains(contaninsString))
                    {
                        mStringList.Add(ConfigFileHelper.CombineAndInvertTag(newNode, split));
                    }
                }
            }
        }
    }
    /// <summary>
    /// 聊天存储文件管理
    /// </summary>
    public class ChatFileMgr : System.IDisposable
    {
        /// <summary>
        /// Chat files sit in ChatFiles under persistentDataPath, one file per account, channel and
        /// target.
        /// </summary>
        internal static string CHAT_DIRECTORY = Application.persistentDataPath + "/ChatFiles";
        /// <summary>
        /// Each value gives a field's position in a stored line. Max is the field count, 5, and
        /// also serves as the split limit in StringToChatMessage.
        /// </summary>
        public enum ChatDataFormat
        {
            /// <summary>
            /// 频道
            /// </summary>
            ChatType=0,
            /// <summary>
            /// 目标ID
            /// </summary>
            TargetID=1,
            /// <summary>
            /// 聊天消息的状态
            /// </summary>
            MessageType,
            /// <summary>
            /// 时间
            /// </summary>
            Time,
            /// <summary>
            /// 消息文本
            /// </summary>
            Message,
            Max,
        }

        internal const char SPLIT = '^';
        private ConfigFileDocument mFile;
        /// <summary>
        /// Per-record field buffer; ChatMessageToString allocates a new one on every call.
        /// </summary>
        private string [] mChatDatas = new string[(int)ChatDataFormat.Max];
        /// <summary>
        /// Cache of opened documents by channel; GetFile looks entries up by full path.
        /// </summary>
        private Dictionary<ChatChannel, List<ConfigFileDocument>> mChatFileDict = new Dictionary<ChatChannel, List<ConfigFileDocument>>();
        /// <summary>
        /// 初始化
        /// </summary>
        /// <param name="type"></param>
        /// <param name="targetId"></param>
        internal void InitData(ChatChannel type,int targetId)
        {
            // Builds the path and reuses a cached document when GetFile finds one. Otherwise it
            // constructs a ConfigFileDocument, which creates the directory and an empty file if
            // needed and loads any existing lines. Either way mFile becomes the document that the
            // calling method uses next.
            string fileName = GetFileName(type,targetId);
            string filePath = CHAT_DIRECTORY + "/" + fileName;
            ConfigFileDocument doc = GetFile(type,filePath);
            if (doc == null)
            {
                //没有文件存在为空
                mFile = new ConfigFileDocument(CHAT_DIRECTORY, fileName);
                UpdateFileDict(type,doc);
            }
            else
            {
                mFile = doc;
            }
        }
        internal  void AddChatMessage(int targetId,ChatMessage msg) 
        {
            // Only CorpsChat changes the channel. Every other chatType, including RoomChat, is
            // stored in the target's Friend_ file.
            ChatChannel type = ChatChannel.FriendChat;
            if (msg.chatType == ChatChannel.FriendChat)
            {
                type = ChatChannel.FriendChat;
            }
            else if (msg.chatType == ChatChannel.CorpsChat)
            {
                type = ChatChannel.CorpsChat;
            }
            InitData(type, targetId);
            if (mFile != null)
            {
                // One record per line. The newline appended here ends the record, and ReadAllLines
                // splits on it when reading back.
                mFile.AppendText(ChatMessageToString(msg) + "\n");
            }
        }
        public List<ChatMessage> GetChatMessageList(ChatChannel type, int targetId)
        {
            InitData(type, targetId);
            if (mFile != null)
            {
                // Rereads the file from disk on each call, so messages appended since the document
                // was built are included. The result is null if the read fails and an empty list
                // for an empty file.
                List<string> strList = mFile.ReadAllLines(mFile.filePath);
                if (strList != null)
                {
                    List<ChatMessage> result = new List<ChatMessage>();
                    for (int i = 0, max = strList.Count; i < max; i++)
                    {
                        ChatMessage msg = StringToChatMessage(strList[i]);
                        result.Add(msg);
                    }
                    return result;
                }
            }
            return null;
        }
        /// <summary>
        /// 聊天记录文件名
        /// </summary>
        /// <param name="type"></param>
        /// <param name="targetId"></param>
        /// <returns></returns>
        public string GetFileName(ChatChannel type,int targetId)
        {
            // The first assignment is replaced in every case. With accountId 42 and target 7 the
            // name is "Friend_42_7", "Corps_42_7" or "42_7".
            string name = TSingleton<UserData>.GetInstance().accountId+"_"+targetId;
            switch (type)
            {
                case ChatChannel.CorpsChat:
                    name = "Corps_" + TSingleton<UserData>.GetInstance().accountId + "_" + targetId;
                    break;
                case ChatChannel.FriendChat:
                    name = "Friend_" + TSingleton<UserData>.GetInstance().accountId + "_" + targetId;
                    break;
                case ChatChannel.RoomChat:
                default:
                    name = TSingleton<UserData>.GetInstance().accountId + "_" + targetId;
                    break;
            }
            return name;
        }
        public string ChatMessageToString(ChatMessage msg)
        {
            mChatDatas = new string[(int)ChatDataFormat.Max];
            // Fields are placed by enum position, not in assignment order. chatType 2, source
            // 1001, chatSource 0, time 500 and text "hi" give "2^1001^0^500^hi".
            mChatDatas[(int)ChatDataFormat.ChatType] = ((int)msg.chatType).ToString();
            mChatDatas[(int)ChatDataFormat.TargetID] = msg.sourcePlayerId.ToString();
            // The message is escaped so that embedded newlines do not split a record. A '^' inside
            // the text is not escaped; the message is the last field and keeps it on reading.
            mChatDatas[(int)ChatDataFormat.Message] = msg.chatMsg.Replace("\n","\\n");
            mChatDatas[(int)ChatDataFormat.Time] = msg.time.ToString();
            mChatDatas[(int)ChatDataFormat.MessageType] = ((int)msg.chatSource).ToString();
            return ConfigFileHelper.CombineAndInvertTag(mChatDatas, SPLIT);
        }
        public ChatMessage StringToChatMessage(string str)
        {
            ChatMessage msg = new ChatMessage();
            // Missing trailing fields take Parse defaults, so "2^1001" yields chatSource 0, time 0
            // and empty text.
            string[] node = str.Split(new char[] { SPLIT }, (int)ChatDataFormat.Max);
            msg.chatType = (ChatChannel)ConfigFileHelper.Parse(node, (int)ChatDataFormat.ChatType, 0);
            msg.sourcePlayerId = (int)ConfigFileHelper.Parse(node, (int)ChatDataFormat.TargetID, 0);
            msg.time = (int)ConfigFileHelper.Parse(node, (int)ChatDataFormat.Time, 0);
            string messageText = (string)ConfigFileHelper.Parse(node, (int)ChatDataFormat.Message, string.Empty);
            // Reverses the newline escaping done in ChatMessageToString.
            msg.chatMsg = messageText.Replace("\\n", "\n");
            msg.chatSource = (ChatSourceType)ConfigFileHelper.Parse(node, (int)ChatDataFormat.MessageType, 0);
            return msg;
        }
        /// <summary>
        /// 更新文件字典，用于关闭时清理文件用
        /// </summary>
        /// <param name="type"></param>
        /// <param name="doc"></param>
        private void UpdateFileDict(ChatChannel type,ConfigFileDocument doc)
        {
            // Makes sure the channel has a list. Documents are kept unique by filePath, so each
            // path is cached at most once.
            if (!mChatFileDict.ContainsKey(type))
            {
                mChatFileDict.Add(type, new List<ConfigFileDocument>());
            }
            if (doc == null)
            {
                return;
            }
            var list = mChatFileDict[type];
            if (list != null)
            {
                if (!list.Exists(x => x.filePath == doc.filePath))
                {
                    list.Add(doc);
                }
            }
        }
        /// <summary>
        /// 通过文件路径获取文件
        /// </summary>
        /// <param name="type"></param>
        /// <param name="filePath"></param>
        /// <returns></returns>
        private ConfigFileDocument GetFile(ChatChannel type, string filePath)
        {
            // Matches on the full path and returns null when either the channel or the path is not
            // cached.
            if (mChatFileDict.ContainsKey(type))
            {
                var list = mChatFileDict[type];
                if (list != null)
                {
                    int index = list.FindIndex(x => x.filePath == filePath);
                    return index < 0 ? null : list[index];
                }
            }
            return null;
        }

        public void Dispose()
        {
            // Drops the cache and the buffer. Because ChatMessageToString allocates a fresh
            // buffer, formatting still works after Dispose.
            mChatDatas = null;
            mChatFileDict.Clear();
        }
    }

    /// <summary>
    /// Caches chip-store records for the current character in ServerConfigFiles as one
    /// '`'-separated line per key, and tracks the highest version seen.
    /// </summary>
    public class ChipStoreConfigFileMgr : System.IDisposable
    {
        internal static string DIRECTORY = Application.persistentDataPath + "/ServerConfigFiles";
        /// <summary>
        /// The file name is set from charId when the class first loads and again on each InitData,
        /// so it follows a later change of character.
        /// </summary>
        internal static string FILE_NAME = "ChipStore" + "__" + TSingleton<UserData>.GetInstance().charId;
        internal static string FILE_PATH = DIRECTORY + "/" + FILE_NAME;
        /// <summary>
        /// Field positions in a stored line. Only Key (0) is used here, to match lines in
        /// UpdateStringList.
        /// </summary>
        public enum ChipStoreData
        {
            /// <summary>
            /// 关键字
            /// </summary>
            Key = 0,
            /// <summary>
            /// 开始时间
            /// </summary>
            BeginTime = 1,
            /// <summary>
            /// 结束时间
            /// </summary>
            EndTime,
            /// <summary>
            /// 礼包店
            /// </summary>
            StoreList,
            /// <summary>
            /// 版本
            /// </summary>
            Vesion,
            /// <summary>
            /// Max is the field count, 5.
            /// </summary>
            Max,
        }

        internal const char SPLIT = '`';
        private ConfigFileDocument mFile;
        /// <summary>
        /// -1 means no record has been loaded; InitData and Dispose reset it to this value.
        /// </summary>
        private int mMaxVersion = -1;
        /// <summary>
        /// 当前的最大版本
        /// </summary>
        public int maxVersion
        {
            get
            {
                return mMaxVersion;
            }
            private set
            {
                // The setter only ever raises the value. Assigning 3, 7, then 5 leaves 7, so
                // assigning each record's version tracks the maximum.
                if (value > mMaxVersion)
                {
                    mMaxVersion = value;
                }
            }
        }
        private List<ChipStoreInfo> mDataList = new List<ChipStoreInfo>();
        internal List<ChipStoreInfo> dataList
        {
            get
            {
                return mDataList;
            }
        }

        /// <summary>
        /// Recomputes the path for the current charId, resets the max version and opens the
        /// document, which creates the directory and an empty file when needed. Records are parsed
        /// only when the file already existed.
        /// </summary>
        public  void InitData()
        {
            FILE_NAME = "ChipStore" + "__" + TSingleton<UserData>.GetInstance().charId;
            FILE_PATH = DIRECTORY + "/" + FILE_NAME;
            mMaxVersion = -1;
            if (File.Exists(FILE_PATH))
            {
                mFile = new ConfigFileDocument(DIRECTORY, FILE_NAME);
                ProcessFile();
            }
            else
            {
                mFile = new ConfigFileDocument(DIRECTORY, FILE_NAME);
            }
        }

        private void ProcessFile()
        {
            if (mFile != null)
            {
                List<string> strList = mFile.allStringsList;
                if (strList != null)
                {
                    // The list is rebuilt from the file lines. Blank lines are skipped, and the
                    // max version is raised for each record.
                    mDataList.Clear();
                    for (int i = 0; i < strList.Count; i++)
                    {
                        if (string.IsNullOrEmpty(strList[i]))
                        {
                            continue;
                        }
                        string[] node = strList[i].Split(SPLIT);
                        ChipStoreInfo info = new ChipStoreInfo();
                        info.LoadFormFile(node);
                        maxVersion = info.version;
                        mDataList.Add(info);
                    }
                }
            }
        }
        /// <summary>
        /// 更新配置文件
        /// </summary>
        internal void UpdateFile(List<ChipStoreInfo> list)
        {
            if (list == null)
            {
                return;
            }
            // Each non-null record is upserted by key both in mDataList and in the document's line
            // list. The file is written once, after all records are processed.
            for (int i = 0; i < list.Count; i++)
            {
                ChipStoreInfo data = list[i];
                if (data != null)
                {
                    // An object with a known key replaces the old one in mDataList, and the file
                    // line for that key is replaced with the new data.
                    int index = mDataList.FindIndex(x => x.key == data.key);
                    if (index < 0)
                    {
                        mDataList.Add(data);
                    }
                    else
                    {
                        mDataList[index] = data;
                    }
                    // The serialized array is matched on its Key field, so a stored line with the
                    // same first field is replaced and any other record is appended.
                    string[] newNode = data.ToStringArray();
                    UpdateFileStringList(newNode);
                    maxVersion = data.version;
                }
            }
            if (mFile != null)
            {
                // Writes the full line list, which still includes lines for keys that were not
                // part of this update.
                mFile.WriteAllLine(mFile.allStringsList.ToArray());
            }
        }
        /// <summary>
        /// 更新文件字符列表
        /// </summary>
        /// <param name="node"></param>
        private void UpdateFileStringList(string[] node)
        {
            // Does nothing before InitData, while mFile is still null.
            if (mFile == null || node == null)
            {
                return;
            }
            mFile.UpdateStringList(node, SPLIT, (int)ChipStoreData.Key);
        }
        /// <summary>
        /// 当完成这次加载后，移除已经无效的统计
        /// </summary>
        internal void RemoveInvalid()
        {
            // Replaces the file contents with exactly the records in ChipSystem's
            // validChipStoreList, serialized the same way as in UpdateFile. Stored lines for any
            // other key are dropped from both the line list and the file.
            var list = TSingleton<ChipSystem>.GetInstance().validChipStoreList;
            List<string> strs = new List<string>();
            for (int i = 0; i < list.Count; i++)
            {
                ChipStoreInfo data = list[i];
                if (data != null)
                {
                    string[] node = data.ToStringArray();
                    strs.Add(ConfigFileHelper.CombineAndInvertTag(node, SPLIT));
                }
            }
            if (mFile != null)
            {
                mFile.allStringsList.Clear();
                mFile.allStringsList.AddRange(strs);
                mFile.WriteAllLine(mFile.allStringsList.ToArray());
            }
        }
        /// <summary>
        /// 释放
        /// </summary>
        public void Dispose() 
        {
            // Clears the records and version in memory only; the file on disk and mFile are kept.
            mDataList.Clear();
            mMaxVersion = -1;
        }
    }
    /// <summary>
    /// Follows the same scheme as ChipStoreConfigFileMgr for employer-store records, but with a
    /// three-field line and no RemoveInvalid.
    /// </summary>
    public class EmployerStoreConfigFileMgr : System.IDisposable
    {
        internal static string DIRECTORY = Application.persistentDataPath + "/ServerConfigFiles";
        /// <summary>
        /// The name uses a single underscore, so it differs from the ChipStore name pattern. The
        /// name is also set from charId when the class first loads and again on each InitData.
        /// </summary>
        internal static string FILE_NAME = "EmployerStore" + "_" + TSingleton<UserData>.GetInstance().charId;
        internal static string FILE_PATH = DIRECTORY + "/" + FILE_NAME;
        /// <summary>
        /// Field positions in a stored line: Key 0, StoreList 1, Vesion 2. Only Key is used for
        /// matching lines.
        /// </summary>
        public enum StoreData
        {
            Key = 0,
            StoreList,
            Vesion,
            Max,
        }

        internal const char SPLIT = '`';
        private ConfigFileDocument mFile;
        private int mMaxVersion = -1;
        /// <summary>
        /// 当前的最大版本
        /// </summary>
        public int maxVersion
        {
            get
            {
                return mMaxVersion;
            }
            private set
            {
                // The setter only raises the value, so assigning each record's version keeps the
                // largest.
                if (value > mMaxVersion)
                {
                    mMaxVersion = value;
                }
            }
        }
        private List<EmployerStoreInfo> mDataList = new List<EmployerStoreInfo>();
        internal List<EmployerStoreInfo> dataList
        {
            get
            {
                return mDataList;
            }
        }

        /// <summary>
        /// Points the path at the current character's file, resets the max version and opens or
        /// creates the document; only an existing file is parsed.
        /// </summary>
        public void InitData()
        {
            FILE_NAME = "EmployerStore" + "_" + TSingleton<UserData>.GetInstance().charId;
            FILE_PATH = DIRECTORY + "/" + FILE_NAME;
            mMaxVersion = -1;
            if (File.Exists(FILE_PATH))
            {
                mFile = new ConfigFileDocument(DIRECTORY, FILE_NAME);
                ProcessFile();
            }
            else
            {
                mFile = new ConfigFileDocument(DIRECTORY, FILE_NAME);
            }
        }

        private void ProcessFile()
        {
            if (mFile != null)
            {
                List<string> strList = mFile.allStringsList;
                if (strList != null)
                {
                    // Rebuilds the list from the stored lines, skipping blank ones and raising the
                    // max version for each record.
                    mDataList.Clear();
                    for (int i = 0; i < strList.Count; i++)
                    {
                        if (string.IsNullOrEmpty(strList[i]))
                        {
                            continue;
                        }
                        string[] node = strList[i].Split(SPLIT);
                        EmployerStoreInfo info = new EmployerStoreInfo();
                        info.LoadFormFile(node);
                        maxVersion = info.version;
                        mDataList.Add(info);
                    }
                }
            }
        }

        /// <summary>
        /// 更新配置文件
        /// </summary>
        internal void UpdateFile(List<EmployerStoreInfo> list)
        {
            if (list == null)
            {
                return;
            }
            // Upserts each non-null record by key in memory and in the line list, then writes the
            // whole file once after the loop.
            for (int i = 0; i < list.Count; i++)
            {
                EmployerStoreInfo data = list[i];
                if (data != null)
                {
                    int index = mDataList.FindIndex(x => x.key == data.key);
                    if (index < 0)
                    {
                        mDataList.Add(data);
                    }
                    else
                    {
                        mDataList[index] = data;
                    }
                    string[] newNode = data.ToStringArray();
                    UpdateFileStringList(newNode);
                    maxVersion = data.version;
                }
            }
            if (mFile != null)
            {
                // Every stored line is written, not only the ones updated in this call.
                mFile.WriteAllLine(mFile.allStringsList.ToArray());
            }
        }
        /// <summary>
        /// 更新文件字符列表
        /// </summary>
        /// <param name="node"></param>
        private void UpdateFileStringList(string[] node)
        {
            if (mFile == null || node == null)
            {
                return;
            }
            mFile.UpdateStringList(node, SPLIT, (int)StoreData.Key);
        }
        /// <summary>
        /// 释放
        /// </summary>
        public void Dispose()
        {
            // Resets only in-memory state; the file and mFile are untouched.
            mMaxVersion = -1;
            mDataList.Clear();
        }
    }
}
