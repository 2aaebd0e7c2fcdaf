/*
 * Fetches server config records by numeric type and keeps one parsed record per type.
 * RequestConfig sends protocol 165 and notes the requested type in configType, and
 * OnServerNotifyConfig resets it to 0 after any reply. ProcessConfig flattens every '|' row and
 * '_' field of a reply into one string list headed by the row count. ServerConfigDataCreator picks
 * a record class from the first row's type, and that record's Read consumes the list in order
 * through ServerConfigArgs before listeners are told.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using xGameUtility;
using selneRo.GameLogic.Others.Config.Struct;
using selneRo.Project.Assets.Scripts.RemoteScript;
using selneRo.GameLogic.Helper;
namespace selneRo.GameLogic.Others.Config
{
    /// <summary>
    /// Forward-only cursor over the flat field list. Each read consumes one field, and reading past
    /// the end throws.
    /// </summary>
    public class ServerConfigArgs
    {
        int mPosition;
        string[] mDatas;

        public ServerConfigArgs(string[] datas)
        {
            mDatas = datas;
            mPosition = 0;
        }

        public int ReadInt()
        {
            if (mDatas == null || mPosition >= mDatas.Length)
            {
                throw new Exception("ServerCofigData ReadInt is Error");
            }

            int value = 0;
            if (mPosition < mDatas.Length)
            {
                // A field that is not an integer reads as 0 without error, because TryParse sets 0
                // on failure.
                int.TryParse(mDatas[mPosition], out value);
            }
            mPosition++;

            return value;
        }

        public string ReadString()
        {
            if (mDatas == null || mPosition >= mDatas.Length)
            {
                throw new Exception("ServerCofigData ReadInt is Error");
            }

            string value = string.Empty;

            if (mPosition < mDatas.Length)
            {
                value = mDatas[mPosition];
            }
            mPosition++;
            return value;
        }
    }

    public class ServerConfigManager : TSingleton<ServerConfigManager>, IDisposable
    {

        public int configType = 0;
        public UnityEngine.Events.UnityAction<int> onReceiveCallback;


        /// <summary>
        /// 配置项
        /// </summary>
        List<string> mConfigList = new List<string>();

        /// <summary>
        /// 配置项
        /// </summary>
        Dictionary<int, ServerConfigData> mConfigDataDict = new Dictionary<int, ServerConfigData>();

        /// <summary>
        /// 请求配置
        /// </summary>
        /// <param name="type">请求的配置类型</param>
        /// <param name="bCover">如果当前配置已存在，是否要覆盖原配置</param>
        public void RequestConfig(int type, bool bCover)
        {
            if (!bCover && HasConfig(type))
            {
                return;
            }

            configType = type;
            NetManager.GetInstance().SendToSeverMainProtcol(165, type);
        }

        /// <summary>
        /// 服务器推送配置过来
        /// </summary>
        internal void OnServerNotifyConfig(string config)
        {
            if (string.IsNullOrEmpty(config))
            {
                Debug.LogError("No Config!");
            }
            else
            {
                ProcessConfig(config);
            }
            // Reset even when the reply was empty.
            configType = 0;
        }

        void ProcessConfig(string config)
        {
            if (string.IsNullOrEmpty(config))
            {
                return;
            }

            // The list is reused and cleared for each reply; ProcessConfigList hands Read a
            // ToArray copy.
            mConfigList.Clear();

            string[] array = config.Split('|');
            if (array != null)
            {
                int type = GetConfigType(array);

                // Example: 12_3_50 becomes 1, 12, 3, 50, so a Read takes the row count first, then
                // the type.
                mConfigList.Add(array.Length.ToString());

                for (int i = 0, max = array.Length; i < max; ++i)
                {
                    string[] data = array[i].Split('_');
                    mConfigList.AddRange(data);
                }

                ProcessConfigList(type, mConfigList);
                OnNotifyReceiveConfig(type);
            }
        }

        int GetConfigType(string[] array)
        {
            if (array == null || array.Length == 0)
            {
                return 0;
            }

            string[] datas = array[0].Split('_');
            if (datas == null)
            {
                datas = new string[] { array[0] };
            }

            int value;
            if (ConvertHelper.ConvertToInt(datas, 0, out value))
            {
                return value;
            }

            return 0;
        }

        void ProcessConfigList(int type, List<string> list)
        {
            // When no class matches, null is still stored under the type, so HasConfig reports
            // true and GetConfigData returns null. An exception from Read propagates, and then
            // nothing is stored or notified.
            ServerConfigData data = ServerConfigDataCreator.CreateData(type);
            if (data != null)
            {
                data.Read(new ServerConfigArgs(list.ToArray()));
            }
            
            UpdateConfig(type, data);
        }

        void UpdateConfig(int type, ServerConfigData data)
        {
            // Replaces any earlier record for this type wholesale; records of other types stay.
            if (mConfigDataDict.ContainsKey(type))
            {
                mConfigDataDict[type] = data;
            }
            else
            {
                mConfigDataDict.Add(type, data);
            }
        }

        internal bool HasConfig(int type)
        {
            return mConfigDataDict.ContainsKey(type);
        }

        public T GetConfigData<T>(int type) where T : ServerConfigData
        {
            if (mConfigDataDict.ContainsKey(type))
            {
                // The as cast gives null when the stored record is another class.
                return mConfigDataDict[type] as T;
            }
            return null;
        }

        void OnNotifyReceiveConfig(int type)
        {
            if (onReceiveCallback != null)
            {
                Delegate[] args = onReceiveCallback.GetInvocationList();

                for (int i = 0, max = args.Length; i < max; ++i)
                {
                    (args[i] as UnityEngine.Events.UnityAction<int>).Invoke(type);
                }
            }
        }

        #region IDisposable
        /// <summary>
        /// 资源释放
        /// </summary>
        public void Dispose()
        {
            mConfigDataDict.Clear();
            mConfigList.Clear();
        }
        #endregion
    
    
    
    }
}
