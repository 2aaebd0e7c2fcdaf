/*
 * Keeps the gem-polish, activity and daily-task config rows the server sends, grouped by
 * ConfigType, and tells listeners when a message has been handled. RequestConfig asks for one
 * type. OnServerNotifyConfig passes the reply to ProcessConfig, which splits it into '|' rows and
 * '_' fields; ProcessDataArray picks the ConfigDefine converter from field 0, and UpdateConfig
 * stores the boxed result. mUpdatedTypes is cleared at the start of each message, so the first row
 * of a type replaces that type's list and later rows in the same message append. Listeners get
 * only the first row's type.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using selneRo.GameLogic.Helper;
using selneRo.GameLogic.Others.Config.Struct;
using selneRo.Project.Assets.Scripts.RemoteScript;
using selneRo.DataManager.Others;
namespace selneRo.GameLogic.Others.Config
{
    public class ConfigManager : xGameUtility.TSingleton<ConfigManager>, IDisposable
    {
        /// <summary>
        /// 配置项
        /// </summary>
        Dictionary<ConfigDefine.ConfigType, List<object>> mConfigDict = new Dictionary<ConfigDefine.ConfigType, List<object>>();

        /// <summary>
        /// Types already written while handling the current message
        /// </summary>
        HashSet<ConfigDefine.ConfigType> mUpdatedTypes = new HashSet<ConfigDefine.ConfigType>();

        /// <summary>
        /// 接收到配置
        /// </summary>
        public event UnityEngine.Events.UnityAction<ConfigDefine.ConfigType> onReceive
        {
            // The custom accessors combine into a plain delegate field, so OnNotifyReceiveConfig
            // can walk its invocation list and Dispose can drop every subscriber at once.
            add { mOnReceiveCallback = (UnityEngine.Events.UnityAction<ConfigDefine.ConfigType>)Delegate.Combine(mOnReceiveCallback, value); }
            remove { if (mOnReceiveCallback != null) { mOnReceiveCallback = (UnityEngine.Events.UnityAction<ConfigDefine.ConfigType>)Delegate.Remove(mOnReceiveCallback, value); } }
        }

        UnityEngine.Events.UnityAction<ConfigDefine.ConfigType> mOnReceiveCallback;

        /// <summary>
        /// 请求配置
        /// </summary>
        /// <param name="type">请求的配置类型</param>
        /// <param name="bCover">如果当前配置已存在，是否要覆盖原配置</param>
        public void RequestConfig(ConfigDefine.ConfigType type, bool bCover)
        {
            // Without bCover, a type already stored is not requested again, whichever message it
            // came from.
            if (!bCover && HasConfig(type))
            {
               return;
            }
            NetManager.GetInstance().SendToSeverMainProtcol((short)EPlayerSubProtcol.USER_CONFIG, (byte)type);
        }

        /// <summary>
        /// 服务器推送配置过来
        /// </summary>
        internal void OnServerNotifyConfig(string config)
        {
            if (string.IsNullOrEmpty(config))
            {
                DevDebug.LogError("No Config!");
                return;
            }

            ProcessConfig(config);
        }

        /// <summary>
        /// 获取配置
        /// </summary>
        public List<object> GetConfig(ConfigDefine.ConfigType type)
        {
            // Returns the stored list itself, so a caller's changes to it change the cache; null
            // means the type never arrived. Entries are boxed structs, and casting one back gives
            // a copy.
            if (mConfigDict.ContainsKey(type))
            {
                return mConfigDict[type];
            }
            return null;
        }

        void ProcessConfig(string config)
        {
            if (string.IsNullOrEmpty(config))
            {
                return;
            }

            // Example: a message 4_..|4_..|5_.. makes both type-4 rows replace the old type-4 list
            // and the type-5 row replace the type-5 list. Listeners are then called once, with 4.
            string[] array = config.Split('|');

            if (array == null)
            {
                array = new string[] { config };
            }

            if (array != null)
            {
                // The notified type comes only from the first row's field 0. If that field does
                // not parse, listeners get None even though later rows may have been stored.
                ConfigDefine.ConfigType type = GetConfigType(array);
                // Cleared before any row is stored, so each message starts replacing afresh.
                mUpdatedTypes.Clear();

                for (int i = 0, max = array.Length; i < max; ++i)
                {
                    string[] data = array[i].Split('_');
                    if (data == null)
                    {
                        data = new string[] { array[i] };
                    }

                    if (data != null)
                    {
                        ProcessDataArray(data);
                    }
                }

                OnNotifyReceiveConfig(type);
            }
        }

        void ProcessDataArray(string[] datas)
        {
            if (datas == null || datas.Length == 0)
            {
                return;
            }
            
            int value;
            // A row whose field 0 is not an integer is skipped silently. A number with no case in
            // the switch is ignored as well.
            if (!int.TryParse(datas[0], out value))
            {
                return;
            }

            ConfigDefine.ConfigType type = (ConfigDefine.ConfigType)value;

            switch(type)
            {
                case ConfigDefine.ConfigType.GemPolishPrice:
                    {
                        ConfigDefine.GemPolishPriceParam param = ConfigDefine.ConvertToPolishPriceParam(datas);
                        UpdateConfig(type, param);
                    }
                    break;
				case ConfigDefine.ConfigType.DoubleActivity:
					{
						ConfigDefine.DoubleActivityParam param = ConfigDefine.ConvertToDoubleActivityParam(datas);
						UpdateConfig(type, param);
					}
					break;
                case ConfigDefine.ConfigType.GemPolishPrice2030:
                    {
                        ConfigDefine.GemPolishPrice2030Param param = ConfigDefine.ConvertToGemPolishPrice2030Param(datas);
                        UpdateConfig(type, param);
                    }
                    break;
                // Types 4 and 6 share one row layout, as do 5 and 7, but each row is still stored
                // under its own type.
                case ConfigDefine.ConfigType.GemPolishPriceDiscountOfTime:
                case ConfigDefine.ConfigType.ManyPolishPriceDiscountOfTime:
                    {
                        ConfigDefine.GemPolishPriceDiscountOfTimeParam param = ConfigDefine.ConvertToGemPolishPriceDiscountOfTimeParam(datas);
                        UpdateConfig(type, param);
                    }
                    break;
                case ConfigDefine.ConfigType.GemPolishPriceDiscountOfCount:
                case ConfigDefine.ConfigType.ManyPolishPriceDiscountOfCount:
                    {
                        ConfigDefine.GemPolishPriceDiscountOfCountParam param = ConfigDefine.ConvertToGemPolishPriceDiscountOfCountParam(datas);
                        UpdateConfig(type, param);
                    }
                    break;
                case ConfigDefine.ConfigType.EverydayTaskAward:
                    {
                        TaskAwardData param = ConfigDefine.ConvertToEverydayTaskAwardParam(datas);
                        UpdateConfig(type, param);
                    }
                    break;
                case ConfigDefine.ConfigType.EverydayTaskWeekAward:
                    {
                        WeekTaskAwardData param = ConfigDefine.ConvertToEverydayTaskWeekAwardParam(datas);
                        UpdateConfig(type, param);
                    }
                    break;
            }
        }

        /// <summary>
        /// The first row of a type in a message replaces that type's earlier rows; further rows
        /// of the same type in that message are appended.
        /// </summary>
        void UpdateConfig(ConfigDefine.ConfigType type, object data)
        {
            // Both checks are needed. A type stored by an earlier message is in mConfigDict but
            // not in mUpdatedTypes, so its first row in this message starts a new list.
            if (mConfigDict.ContainsKey(type) && mUpdatedTypes.Contains(type))
            {
                mConfigDict[type].Add(data);
            }
            else
            {
                mConfigDict[type] = new List<object>();
                mConfigDict[type].Add(data);
                mUpdatedTypes.Add(type);
            }
        }

        ConfigDefine.ConfigType GetConfigType(string[] array)
        {
            if (array == null || array.Length == 0)
            {
                return ConfigDefine.ConfigType.None;
            }

            string[] datas = array[0].Split('_');
            if (datas == null)
            {
                datas = new string[] { array[0] };
            }

            int value;
            if (ConvertHelper.ConvertToInt(datas, 0, out value))
            {
                return (ConfigDefine.ConfigType)value;
            }

            return ConfigDefine.ConfigType.None;
        }

        bool HasConfig(ConfigDefine.ConfigType type)
        {
            return mConfigDict.ContainsKey(type);
        }


        /// <summary>
        /// Invokes each subscriber in order with the same type; an exception from one stops the
        /// rest.
        /// </summary>
        void OnNotifyReceiveConfig(ConfigDefine.ConfigType type)
        {
            if (mOnReceiveCallback != null)
            {
                Delegate[] args = mOnReceiveCallback.GetInvocationList();

                for (int i = 0, max = args.Length; i < max; ++i)
                {
                    (args[i] as UnityEngine.Events.UnityAction<ConfigDefine.ConfigType>).Invoke(type);
                }
            }
        }

        #region IDisposable
        /// <summary>
        /// 资源释放
        /// </summary>
        public void Dispose()
        {
            // mUpdatedTypes is left as is, since ProcessConfig clears it at the start of each
            // message.
            mConfigDict.Clear();
            mOnReceiveCallback = null;
        }
        #endregion
    }
}
