/*
 * Fetches the double-reward activity configuration from ConfigManager and answers which double
 * activity is active now and how long it has left. Init subscribes to ConfigManager.onReceive.
 * After RequestConfig, the DoubleActivity reply replaces mParamList and then fires every handler
 * added through onReceiveConfig. AwardTimesRemainTime and GetValidActivity both scan mParamList in
 * order and use the first entry whose time window, shifted by ServerTime.AddOffsetTimeZone,
 * contains the current server time.
 */
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using selneRo.DataManager.Others;
using selneRo.DataManager.Others.Package;
using selneRo.GameLogic.Others.Config;
using static selneRo.GameLogic.Others.Config.ConfigDefine;
using selneRo.GameLogic.GameStrategy;
using xGameUtility;

namespace selneRo.GameLogic.Others.PackageSystem
{
    public class DoubleActivityMgr:IDisposable
    {
        /// <summary>
        /// True while subscribed to ConfigManager.onReceive; it stays true after the DoubleActivity
        /// reply unsubscribes, so a further Init does not subscribe again until Dispose resets it.
        /// </summary>
        private bool mIsListener;
        private UnityAction mOnReceiveConfigCallback;
        private List<DoubleActivityParam> mParamList = new List<DoubleActivityParam>();
        /// <summary>
        /// Handlers accumulate in mOnReceiveConfigCallback; adding the same handler twice makes it
        /// run twice per config reply.
        /// </summary>
        public event UnityAction onReceiveConfig
        {
            add
            {
                mOnReceiveConfigCallback = (UnityAction) Delegate.Combine(mOnReceiveConfigCallback, value);
            }
            remove
            {
                if (mOnReceiveConfigCallback != null)
                {
                    mOnReceiveConfigCallback = (UnityAction) Delegate.Remove(mOnReceiveConfigCallback, value);
                }
            }
        }

        internal void Init()
        {
            AddListener();
        }

        private void AddListener()
        {
            if (mIsListener)
            {
                return;
            }
            TSingleton<ConfigManager>.GetInstance().onReceive += OnNotifyReceiveConfig;
            mIsListener = true;
        }

        //移除监听
        private void RemoveListener()
        {
            mIsListener = false;
            TSingleton<ConfigManager>.GetInstance().onReceive -= OnNotifyReceiveConfig;
        }

        //*****向服务器请求获取 双倍活动配置
        public void RequestConfig()
        {
            TSingleton<ConfigManager>.GetInstance().RequestConfig(ConfigType.DoubleActivity, false);
        }

        //*****获取到了服务器配置
        private void OnNotifyReceiveConfig(ConfigType type)
        {
            if (type == ConfigType.DoubleActivity)
            {
                // Unsubscribes on the first DoubleActivity reply, so later replies are ignored
                // until Dispose and Init run again.
                TSingleton<ConfigManager>.GetInstance().onReceive -= OnNotifyReceiveConfig;
                List<object> list = TSingleton<ConfigManager>.GetInstance().GetConfig(type);
                // With no config list the previous parameters are kept, but the callbacks below
                // still fire.
                if (list != null)
                {
                    mParamList.Clear();
                    int count = list.Count;
                    for(int i = 0; i < count; i++)
                    {
                        // Each entry is cast to DoubleActivityParam; an entry of another type
                        // throws InvalidCastException.
                        mParamList.Add((DoubleActivityParam)list[i]);
                    }
                }
                OnNotifyActivityConfig();
            }
        }

        //回调 双倍 配置
        private void OnNotifyActivityConfig()
        {
            if (mOnReceiveConfigCallback != null)
            {
                mOnReceiveConfigCallback();
            }
        }

        //双倍有效时间 
        public TimeSpan AwardTimesRemainTime()
        {          
            // Returns end minus now for the first window that contains now, e.g. a window of 10:00
            // to 12:00 after the offset, checked at 11:30, gives 30 minutes. Before 10:00, after
            // 12:00 or with an empty list it gives TimeSpan.Zero. Both ends count as inside.
            List<DoubleActivityParam> activityList = mParamList;
            if (activityList == null)
            {
                return TimeSpan.Zero;
            }
            int count = activityList.Count;
            for (int i = 0; i < count; i++)
            {
                DoubleActivityParam param = activityList[i];
                //服务器开始时间
                DateTime t = ServerTime.AddOffsetTimeZone(param.beginTime);
                //服务器结束时间
                DateTime endT = ServerTime.AddOffsetTimeZone(activityList[i].endTime);

                if (DateTime.Compare(ServerTime.CurServerTime, t) >= 0 && DateTime.Compare(ServerTime.CurServerTime, endT) <= 0)
                {
                    return endT - ServerTime.CurServerTime;
                }
            }
            
            return TimeSpan.Zero;
        }

        //有效双倍活动
        public DoubleActivityParam GetValidActivity()
        {
            // Uses the same window test and order as AwardTimesRemainTime; when nothing is active
            // it returns a new parameter with type ConfigType.None, which callers can test instead
            // of null.
            List<DoubleActivityParam> activityList = mParamList;
            if (activityList == null)
            {
                return new DoubleActivityParam() { type = ConfigType.None };
            }
            int count = activityList.Count;
            for(int i = 0; i < count; i++)
            {
                DoubleActivityParam param = activityList[i];
                //服务器开始时间
                DateTime t = ServerTime.AddOffsetTimeZone(param.beginTime);
                //服务其结束时间
                DateTime endT = ServerTime.AddOffsetTimeZone(activityList[i].endTime);
                
                if(DateTime.Compare(ServerTime.CurServerTime, t) >= 0 && DateTime.Compare(ServerTime.CurServerTime, endT) <= 0)
                {
                    return activityList[i];
                }
            }
            return new DoubleActivityParam() { type = ConfigType.None };
        }
        
        public void Dispose()
        {
            // Also drops every onReceiveConfig handler, so subscribers must add themselves again
            // after the next Init.
            RemoveListener();
            mParamList.Clear();
            mOnReceiveConfigCallback = null;
        }
    }
}
