/*
 * Stores player settings in Unity PlayerPrefs and keeps in-memory copies so that repeated reads
 * skip PlayerPrefs. Numeric settings go through SaveSetting(key, float) and GetSettingValue into a
 * float cache. A write that changes a cached value, or adds a key for the first time, calls the
 * registered change listeners with the key. Typed settings go through SaveSetting(key, string,
 * type) and GetSystemSettingParam, which store "value@typeNumber" strings and cache parsed
 * SystemSettingParam values in a separate dictionary without notifying anyone. ReadSetting
 * preloads a fixed set of numeric keys, and GetSettingValue fills any other key on first read
 * using a per-key default.
 */
namespace selneRo.GameLogic.Others
{
    using UnityEngine;
    using System.Collections.Generic;
    using System;
    using xGameUtility;
    using UnityEngine.Events;
    using selneRo;

    /// <summary>
    /// 系统设置管理器
    /// </summary>
    public class SystemSettingManager : TSingleton<SystemSettingManager>,IDisposable
    {
        /// <summary>
        /// Setting keys under the names the login screen reads them with; each is the SettingDefine
        /// key of the same setting.
        /// </summary>
        public static class EConfigurationKey
        {
            public static string MusicVolume { get { return SettingDefine.MusicVolume; } }
            public static string SoundVolume { get { return SettingDefine.SoundVolume; } }
            public static string VibrancySwitch { get { return SettingDefine.VibrancySwitch; } }
            public static string EffectQuality { get { return SettingDefine.EffectQuality; } }
        }

        /// <summary>
        /// 设置的属性更改回调
        /// </summary>
        UnityAction<string> mSettingChangedCallback;

        /// <summary>
        /// 同时维护一份数据字典，以减少读取PlayerPrefs的次数
        /// </summary>
        private Dictionary<string, float> mSettingDictionary = new Dictionary<string, float>();

        /// <summary>
        /// 系统设置字典
        /// </summary>
        private Dictionary<string, SystemSettingParam> mSettingDic = new Dictionary<string, SystemSettingParam>();

        /// <summary>
        /// 系统设置的数值类型
        /// </summary>
        public enum SettingValueType
        {
            /// <summary>
            /// These numbers are written after '@' in stored PlayerPrefs strings, so renumbering
            /// them would make existing entries parse as a different type.
            /// </summary>
            Bool     = 0,
            Int      = 1,
            Float    = 2,
            String   = 3,
            DateTime = 4,
        }

        /// <summary>
        /// 读取设置
        /// </summary>
        public void ReadSetting()
        {
            // 存储需要快速访问的设置项
            _ReadCommondSetting();

            // 读取战斗设置信息
            _ReadBattleSetting();
        }

        /// <summary>
        /// 保存设置项
        /// </summary>
        /// <param name="key">设置项键值</param>
        /// <param name="value">设置项数值</param>
        public void SaveSetting(string key, float value)
        {
            // PlayerPrefs is written on every call, even when the value is unchanged. The
            // listeners only hear about it when ModifySettingValue finds a new or different cached
            // value.
            string type = GetRealSettingType(key);
            PlayerPrefs.SetFloat(type, value);
            ModifySettingValue(type, value);
        }

        /// <summary>
        /// 获取设置项数值
        /// </summary>
        /// <param name="key">设置项键值</param>
        /// <returns></returns>
        public float GetSettingValue(string key)
        {
            // The default is computed on every call but used only on a cache miss with no
            // PlayerPrefs entry. Example: before ReadSetting, an unsaved AutoLearnSkill returns
            // 1.0 from GetDefuatValue. After ReadSetting it returns the 0.0 that
            // _ReadBattleSetting cached.
            float defaultValue = GetDefuatValue(key);
            string type = GetRealSettingType(key);

            // 优先从缓存中拿 
            // 缓存中没有的话读取PlayerPrefs，并缓存
            // 这里可能存在静态资源先读，玩家改了再运算逻辑时取不到改后数值的问题
            if (mSettingDictionary.ContainsKey(type))
            {
                defaultValue = mSettingDictionary[type];
            }
            else
            {
                // This cache fill writes the dictionary directly instead of going through
                // ModifySettingValue, so a first read never notifies listeners.
                defaultValue = PlayerPrefs.GetFloat(type, defaultValue);
                mSettingDictionary[type] = defaultValue;
            }

            return defaultValue;
        }

        /// <summary>
        /// 以新的方式保存设置值
        /// </summary>
        /// <param name="key">设置项键值</param>
        /// <param name="value">设置项数值</param>
        /// <param name="type">设置值类型</param>
        public void SaveSetting(string key, string value, SettingValueType type)
        {
            // The key is stored as a PlayerPrefs string, for example "True@0" for a Bool. The
            // cache keeps the plain value, so a later GetSystemSettingParam returns it without
            // parsing.
            string setType = GetRealSettingType(key);
            string strValue = GetRealSettingValue(value, type);
            PlayerPrefs.SetString(setType, strValue);
            SystemSettingParam param = new SystemSettingParam(key,value,type);
            UpdateSettingValue(setType,param);
        }

        /// <summary>
        /// 以新的方式获取值配置值
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        public SystemSettingParam GetSystemSettingParam(string key)
        {
            // Cached entries come from either SaveSetting(string) or an earlier successful parse.
            // This cache is separate from the float cache, so the same key saved both ways keeps
            // two unrelated values.
            string type = GetRealSettingType(key);
            if (mSettingDic.ContainsKey(type))
            {
                return mSettingDic[type];
            }

            // PlayerPrefs.GetString returns an empty string when the key is missing, which
            // GetSettingValueParam rejects.
            string strRealValue = PlayerPrefs.GetString(type);
            string strValue = bool.TrueString;
            SettingValueType valueType = SettingValueType.Bool;
            // Example: a stored "True@0" yields value "True" with type Bool and is cached. A
            // stored "2.5" has no '@', fails to parse, is not cached, and is read from PlayerPrefs
            // again on every call.
            if (GetSettingValueParam(strRealValue, out strValue, out valueType))
            {
                SystemSettingParam param = new SystemSettingParam(type, strValue, valueType);
                UpdateSettingValue(type, param);
                return param;
            }

            // The default struct has a null Key and Value and type Bool, so ToBool on it returns
            // false because bool.TryParse fails on null.
            return new SystemSettingParam();
        }

        /// <summary>
        /// 获取默认值
        /// </summary>
        /// <returns>The default value.</returns>
        /// <param name="key">Key.</param>
        private float GetDefuatValue(string key)
        {
            // The key is matched against each SettingDefine key by string equality in turn. Any
            // key not listed here falls through to 1.0.
            if(key == SettingDefine.MusicVolume)
            {
                return 1.0f;
            }

            if(key == SettingDefine.SoundVolume)
            {
                return 1.0f;
            }

            if(key == SettingDefine.VibrancySwitch)
            {
                return 1.0f;
            }            

            if (key == SettingDefine.ChooseInscriptionPage)
            {
                return -1.0f;
            }

            if (key == SettingDefine.NetAcceleratorSwitch)
            {
                return 0.0f;
            }

            if (key == SettingDefine.SkillCancelEx)
            {
                return 0.0f;
            }

            if (key == SettingDefine.SkillCancelArea)
            {
                return 0.5f;
            }

            if (key == SettingDefine.ViewSensValue)
            {
                return 0.5f;
            }

            //如果是回城引导，则默认开启
            if (key == SettingDefine.BackHomeTeachSwtich)
            {
                return 1.0f;
            }

            if (key == SettingDefine.OnlyWifiDownload)
            {
                return 1.0f;
            }

            // 静音模式，默认为不静音
            if (key == SettingDefine.MuteVoiceMode)
            {
                return 0.0f;
            }

            // 接收组队
            if (key == SettingDefine.ReceivePartner)
            {
                return 0.0f;
            }

            // 检查lua状态
            if (key == SettingDefine.CHECKLUASTATE)
            {
                return 0.0f;
            }

            // 语言选项，默认为中文
            if (key == SettingDefine.LanguageType)
            {
                return 0.0f;
            }

            // 用户权限，默认可录像
            if (key == SettingDefine.CanRecordVideo)
            {
                return 1.0f;
            }

            // 自动录像，默认为不录
            if (key == SettingDefine.AutoRecordVideo)
            {
                return 0.0f;
            }

            if (key == SettingDefine.ModelQuality)
            {
                return 2.0f;
            }

            if (key == SettingDefine.EffectQuality)
            {
                return 2.0f;
            }

            if (key == SettingDefine.SceneQuality)
            {
                return 2.0f;
            }

            if (key == SettingDefine.LockFrame)
            {

                if (Application.platform == RuntimePlatform.Android)
                {
                    return 1;
                }
                else
                {
                    return 1;
                }
            }
            
            if (key == SettingDefine.DirectionTouch)
            {
                return 0f;
            }

            if (key == SettingDefine.AutoLockHero)
            {
                return 1;
            }

            if (key == SettingDefine.prefs5V5EstMapTips)
            {
                return 0;
            }

            if (key == SettingDefine.IntelligentUseSkillPriorHero)
            {
                return 0f;
            } 
            
            if (key == SettingDefine.IntelligentUseSkill)
            {
                return 1f;
            }

            if (key == SettingDefine.LessHpSelectMode)
            {
                return 0f;
            }

            if (key == SettingDefine.FireHP)
            {
                return 1.0f;
            }

            if (key == SettingDefine.ShowFPS)
            {
                return 0f;
            }

            if (key == SettingDefine.AlwaysHP)
            {
                return 0f;
            }

            if (key == SettingDefine.ScreenConsolutionScale)
            {
                return 3f;
            }

            // 默认为1
            return 1.0f;
        }

        /// <summary>
        /// 新手引导玩家设置
        /// </summary>
        public void NewPlayerSetting()
        {
            // 自动学习技能
            SaveSetting(SettingDefine.AutoLearnSkill, 1.0f);
            // Writes fixed starting values over whatever the player had stored. Each value goes
            // through SaveSetting, so listeners hear every key whose cached value changes or that
            // was not cached yet.
            SaveSetting(SettingDefine.AutoLearnSkillTimes, 2.0f);

            // 自动购买装备
            SaveSetting(SettingDefine.AutoBuyEquip, 1.0f);
            SaveSetting(SettingDefine.AutoBuyEquipTimes, 2.0f);

            // SkillCancelEx
            SaveSetting(SettingDefine.SkillCancelEx, 1.0f);

            // SaveSkillCancelArea
            SaveSetting(SettingDefine.SkillCancelArea, 0.5f);

            SaveSetting(SettingDefine.ViewSensValue, 0.5f);

            SaveSetting(SettingDefine.OnlyWifiDownload, 1.0f);

            SaveSetting(SettingDefine.MuteVoiceMode, 0.0f);

            SaveSetting(SettingDefine.ReceivePartner, 0.0f);

            SaveSetting(SettingDefine.AutoRecordVideo, 0.0f);
            
            SaveSetting(SettingDefine.DirectionTouch, 0.0f);
            
            SaveSetting(SettingDefine.AutoLockHero, 1.0f);
            SaveSetting(SettingDefine.IntelligentUseSkill, 1.0f);
            // New players get 1 here, while the fallback in GetDefuatValue and _ReadBattleSetting
            // for this key is 0.
            SaveSetting(SettingDefine.IntelligentUseSkillPriorHero, 1.0f);
            SaveSetting(SettingDefine.LessHpSelectMode, 0f);

            SaveSetting(SettingDefine.CHECKLUASTATE, 0.0f);
        }

        /// <summary>
        /// 应用设置
        /// </summary>
        public void ApplySetting()
        {
        }       

        /// <summary>
        /// 是否开启了回城引导
        /// </summary>
        /// <returns></returns>
        public bool IsActivedBackHomeTeach()
        {
            // Any value above 0 counts as on, for example 0.5. A player who never saved this
            // setting gets 1 from GetDefuatValue, so it reads as on.
            return GetSettingValue(SettingDefine.BackHomeTeachSwtich) > 0 ? true : false;
        }

        /// <summary>
        /// 关闭回城引导
        /// </summary>
        public void CancelBackHomeTeach()
        {
            // Goes through SaveSetting, so listeners are notified only if the cached value was not
            // already 0.
            SaveSetting(SettingDefine.BackHomeTeachSwtich, 0);
        }

        #region Private Methods

        /// <summary>
        /// 获取真实的设置项类型键值
        /// </summary>
        /// <param name="key">设置项键值</param>
        /// <returns></returns>
        protected string GetRealSettingType(string key)
        {
            // Returns the key text unchanged, so the PlayerPrefs key, the cache key and the
            // setting key are the same string.
            return string.Format("{0}",key);
        }

        /// <summary>
        /// 修改设置项的数值
        /// </summary>
        /// <param name="type">设置项类型</param>
        /// <param name="value">键值</param>
        protected void ModifySettingValue(string type, float value)
        {
            // This is the only path that notifies. It fires for a new key or a changed float, and
            // not when the same value is saved again.
            if (mSettingDictionary.ContainsKey(type))
            {
                if (mSettingDictionary[type] != value)
                {
                    mSettingDictionary[type] = value;
                    OnNotifySettingChanged(type);
                }
            }
            else
            {
                mSettingDictionary.Add(type, value);
                OnNotifySettingChanged(type);
            }
        }

        /// <summary>
        /// 根据给出的值和类型获取要保存的实际值
        /// </summary>
        /// <param name="value"></param>
        /// <param name="type"></param>
        /// <returns></returns>
        protected string GetRealSettingValue(string value, SettingValueType type)
        {
            // Example: ("True", Bool) becomes "True@0" and (text, DateTime) becomes "text@4". A
            // null value concatenates as empty, giving "@0".
            return value + "@" + (int)type;
        }

        /// <summary>
        /// 获取给出的实际值中真正的值和类型
        /// </summary>
        /// <param name="realValue"></param>
        /// <param name="value"></param>
        /// <param name="type"></param>
        /// <returns></returns>
        protected bool GetSettingValueParam(string realValue, out string value, out SettingValueType type)
        {
            value = string.Empty;
            type = SettingValueType.Bool;
            // Requires exactly one '@'. A value that itself contains '@' splits into more than two
            // parts and is rejected. Any integer after '@' is cast to the enum, so "x@9" yields
            // type 9, which matches neither ToBool nor ToDateTime.
            if (realValue == string.Empty) return false;
            string[] strs = realValue.Split('@');
            if (strs != null && strs.Length == 2)
            {
                value = strs[0];
                int iResult = 0;
                if (int.TryParse(strs[1],out iResult))
                {
                    type = (SettingValueType)iResult;
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// 更新保存的设置
        /// </summary>
        /// <param name="key"></param>
        /// <param name="param"></param>
        protected void UpdateSettingValue(string key, SystemSettingParam param)
        {
            // Last write wins. Unlike ModifySettingValue, this sends no change notification.
            if (mSettingDic.ContainsKey(key))
            {
                mSettingDic[key] = param;
            }
            else
            {
                mSettingDic.Add(key, param);
            }
        }

        /// <summary>
        /// 读取基本通用的设置信息
        /// </summary>
        private void _ReadCommondSetting()
        {
            // Each fallback applies only when PlayerPrefs has no entry for the key. Because the
            // float cache starts empty, the first ReadSetting notifies listeners once for every
            // key it loads.
            string type = GetRealSettingType(SettingDefine.MusicVolume);
            float value = PlayerPrefs.GetFloat(type, 1.0f);
            ModifySettingValue(type, value);

            type = GetRealSettingType(SettingDefine.SoundVolume);
            value = PlayerPrefs.GetFloat(type, 1.0f);
            ModifySettingValue(type, value);

            type = GetRealSettingType(SettingDefine.VibrancySwitch);
            value = PlayerPrefs.GetFloat(type, 1.0f);
            ModifySettingValue(type, value);            

            type = GetRealSettingType(SettingDefine.ChooseInscriptionPage);
            value = PlayerPrefs.GetFloat(type, -1.0f);
            ModifySettingValue(type, value);

            type = GetRealSettingType(SettingDefine.NetAcceleratorSwitch);
            value = PlayerPrefs.GetFloat(type, 0.0f);
            ModifySettingValue(type, value);

            type = GetRealSettingType(SettingDefine.SkillCancelEx);
            value = PlayerPrefs.GetFloat(type, 0.0f);
            ModifySettingValue(type, value);

            // Here SkillCancelArea and ViewSensValue fall back to 0.0. _ReadBattleSetting reads
            // them again with 0.5, which is the value left in the cache.
            type = GetRealSettingType(SettingDefine.SkillCancelArea);
            value = PlayerPrefs.GetFloat(type, 0.0f);
            ModifySettingValue(type, value);

            type = GetRealSettingType(SettingDefine.ViewSensValue);
            value = PlayerPrefs.GetFloat(type, 0.0f);
            ModifySettingValue(type, value);

            type = GetRealSettingType(SettingDefine.OnlyWifiDownload);
            value = PlayerPrefs.GetFloat(type, 1.0f);
            ModifySettingValue(type, value);

            type = GetRealSettingType(SettingDefine.MuteVoiceMode);
            value = PlayerPrefs.GetFloat(type, 0.0f);
            ModifySettingValue(type, value);

            type = GetRealSettingType(SettingDefine.ReceivePartner);
            value = PlayerPrefs.GetFloat(type, 0.0f);
            ModifySettingValue(type, value);

            type = GetRealSettingType(SettingDefine.AutoRecordVideo);
            value = PlayerPrefs.GetFloat(type, 0.0f);
            ModifySettingValue(type, value);
        }

        /// <summary>
        /// 读取战斗相关的设置信息
        /// </summary>
        private void _ReadBattleSetting()
        {
            // Runs after _ReadCommondSetting. Keys read in both methods end with this method's
            // result.
            string type = GetRealSettingType(SettingDefine.HitAndRunSwitch);
            float value = PlayerPrefs.GetFloat(type, 0.0f);
            ModifySettingValue(type, value);

            type = GetRealSettingType(SettingDefine.EffectQuality);
            value = PlayerPrefs.GetFloat(type, 2.0f);
            ModifySettingValue(type, value);

            type = GetRealSettingType(SettingDefine.SceneQuality);
            value = PlayerPrefs.GetFloat(type, 2.0f);
            ModifySettingValue(type, value);

            type = GetRealSettingType(SettingDefine.ModelQuality);
            value = PlayerPrefs.GetFloat(type, 2.0f);
            ModifySettingValue(type, value);

            type = GetRealSettingType(SettingDefine.AutoLearnSkill);
            value = PlayerPrefs.GetFloat(type, 0.0f);
            ModifySettingValue(type, value);

            type = GetRealSettingType(SettingDefine.AutoBuyEquip);
            value = PlayerPrefs.GetFloat(type, 0.0f);
            ModifySettingValue(type, value);

            type = GetRealSettingType(SettingDefine.DownHDCheckBox);
            value = PlayerPrefs.GetFloat(type, 0.0f);
            ModifySettingValue(type, value);

            // On a device with no stored value, the earlier read cached 0 and this read changes it
            // to 0.5. As a result, listeners hear SkillCancelArea and ViewSensValue twice during a
            // single ReadSetting.
            type = GetRealSettingType(SettingDefine.SkillCancelArea);
            value = PlayerPrefs.GetFloat(type, 0.5f);
            ModifySettingValue(type, value);

            type = GetRealSettingType(SettingDefine.ViewSensValue);
            value = PlayerPrefs.GetFloat(type, 0.5f);
            ModifySettingValue(type, value);

            type = GetRealSettingType(SettingDefine.DirectionTouch);
            value = PlayerPrefs.GetFloat(type, 0.0f);
            ModifySettingValue(type, value);

            type = GetRealSettingType(SettingDefine.AutoLockHero);
            value = PlayerPrefs.GetFloat(type, 1.0f);
            ModifySettingValue(type, value);

            // 默认开启智能施法
            type = GetRealSettingType(SettingDefine.IntelligentUseSkill);
            value = PlayerPrefs.GetFloat(type, 1.0f);
            ModifySettingValue(type, value);
            
            type = GetRealSettingType(SettingDefine.ExactJoystick);
            value = PlayerPrefs.GetFloat(type, 1.0f);
            ModifySettingValue(type, value);

            type = GetRealSettingType(SettingDefine.IntelligentUseSkillPriorHero);
            value = PlayerPrefs.GetFloat(type, 0.0f);
            ModifySettingValue(type, value);

            type = GetRealSettingType(SettingDefine.LessHpSelectMode);
            value = PlayerPrefs.GetFloat(type, 0f);
            ModifySettingValue(type, value);
        }

        #endregion

        #region Events
        /// <summary>
        /// 增加设置项更改事件
        /// </summary>
        /// <param name="callback"></param>
        public void AddSettingChangedListener(UnityAction<string> callback)
        {
            // Both branches give the same delegate. Adding the same callback twice makes it run
            // twice per change.
            if (mSettingChangedCallback == null)
            {
                mSettingChangedCallback = callback;
            }
            else
            {
                mSettingChangedCallback += callback;
            }
        }

        /// <summary>
        /// 移除设置项更改事件
        /// </summary>
        /// <param name="callback"></param>
        public void RemoveSettingChangedListener(UnityAction<string> callback)
        {
            // Delegate removal takes out one occurrence of the callback, so a callback added twice
            // needs two removals.
            if (mSettingChangedCallback != null)
            {
                mSettingChangedCallback -= callback;
            }
        }

        /// <summary>
        /// 设置属性值更改时的通知
        /// </summary>
        /// <param name="type"></param>
        private void OnNotifySettingChanged(string type)
        {
            // Listeners run synchronously inside SaveSetting or ReadSetting with the setting key.
            // If a listener throws, the exception reaches the saver after PlayerPrefs and the
            // cache have already been updated.
            if (mSettingChangedCallback != null)
            {
                mSettingChangedCallback(type);
            }
        }

        #endregion

        /// <summary>
        /// Clears only the float cache, so later GetSettingValue calls read PlayerPrefs again. The
        /// typed cache and the listeners are kept.
        /// </summary>
        public void Dispose()
        {
            mSettingDictionary.Clear();
        }
    }

    public struct SystemSettingParam
    {
        private readonly string _key;
        private readonly string _value;
        private readonly SystemSettingManager.SettingValueType _type;
        public SystemSettingParam(string key, string value, SystemSettingManager.SettingValueType type)
        {
            _key = key;
            _value = value;
            _type = type;
        }

        public string Key
        {
            get
            {
                return _key;
            }
        }

        public string Value
        {
            get
            {
                return _value;
            }
        }

        public SystemSettingManager.SettingValueType Type
        {
            get
            {
                return _type;
            }
        }

        /// <summary>
        /// Returns true only when the type is Bool and the text parses. Example: Value "True" gives
        /// result true, and "yes" gives false with result false.
        /// </summary>
        public bool ToBool(out bool result)
        {
            result = false;
            if (Type != SystemSettingManager.SettingValueType.Bool)
                return false;
            return bool.TryParse(Value, out result);
        }

        /// <summary>
        /// Parses with DateTime.TryParse under the current culture. Any other type, or unparsable
        /// text, returns false and leaves date as default(DateTime).
        /// </summary>
        public bool ToDateTime(out DateTime date)
        {
            date = new DateTime();
            if (Type != SystemSettingManager.SettingValueType.DateTime)
                return false;
            return DateTime.TryParse(Value,out date);
        }
    }
}
