/*
 * Schedules two promotion messages, A and B, each with a daily time and a text read from global
 * params once LevelInfoManager's isInitFinished turns true. ScanPromote checks at most once per 10
 * seconds of Time.time and sends a coin-rate-time request for each promotion whose
 * couldActivePromote is true. OnNotifyCoinRateActivity then records that promotion's time and
 * shows its text.
 */
using System;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.Events;

using xGameUtility;
using selneRo.Project.Assets.Scripts.LevelScript.LevelConfig;
using selneRo.GameLogic.UILogic;
using selneRo.Project.Assets.Scripts.RemoteScript;
using selneRo.Project.Assets.Scripts.DataManager;

namespace selneRo.GameLogic.Others.PackageSystem
{
    /// <summary>
    /// 活动推广管理器
    /// </summary>
    public class PromoteActivityMgr : TSingleton<PromoteActivityMgr>, IDisposable
    {
        // 上次扫描的时间
        private float mDeltaTime = 0.0f;

        // 是否初始化完成
        private bool mIsInitFinished = false;

        // 推广活动列表
        private List<PromoteActivityInfo> mPromoteList = new List<PromoteActivityInfo>();

        // Setting的Key
        private const string PROMOTE_A_KEY  = "PromoteA_Time";
        private const string PROMOTE_B_KEY = "PromoteB_Time";

        // Global里的参数
        private const string PROMOTE_A_TIME = "PUSHMESSAGETIME1";
        private const string PROMOTE_B_TIME = "PUSHMESSAGETIME2";
        private const string PROMOTE_A_TEXT = "PUSHACTMESSAGEID1";
        private const string PROMOTE_B_TEXT = "PUSHACTMESSAGEID2";

        public PromoteActivityMgr()
        {
            // Initialisation waits on the isInitFinished notifier; the handler unsubscribes itself
            // on the first true value.
            TSingleton<LevelInfoManager>.GetInstance().isInitFinished.AddListener(OnNotifyInit);
        }

        private void OnNotifyInit(bool bCur, bool bLast)
        {
            if (bCur)
            {
                TSingleton<LevelInfoManager>.GetInstance().isInitFinished.RemoveListener(OnNotifyInit);

                InitData();
            }
        }

        /// <summary>
        /// 初始化数据
        /// </summary>
        public void InitData()
        {
            mPromoteList.Clear();

            // 推广A
            var info = CreatePromoteActivity(PromoteActivityInfo.PromoteType.Type_A, PROMOTE_A_TIME, PROMOTE_A_TEXT);

            // The key joins accountId and the setting name, so each account gets its own key.
            info.key = TSingleton<UserData>.GetInstance().accountId + "_" + PROMOTE_A_KEY;
            mPromoteList.Add(info);

            // 推广B
            info = CreatePromoteActivity(PromoteActivityInfo.PromoteType.Type_B, PROMOTE_B_TIME, PROMOTE_B_TEXT);
                
            info.key = TSingleton<UserData>.GetInstance().accountId + "_" + PROMOTE_B_KEY;
            mPromoteList.Add(info);
            // Set last, so ScanPromote does nothing until both entries exist.
            mIsInitFinished = true;
        }

        private PromoteActivityInfo CreatePromoteActivity(PromoteActivityInfo.PromoteType type, string timeKey, string contentKey)
        {
            PromoteActivityInfo info = new PromoteActivityInfo(type);

            int outValue = 0;
            if (TSingleton<LevelInfoManager>.GetInstance().GetGloableParam(timeKey, out outValue))
            {
                // The param is minutes after midnight of the local day when InitData runs; e.g.
                // 1230 gives 20:30 today. The date stays fixed until InitData runs again.
                info.time = DateTime.Today.AddMinutes(outValue); 
            }

            // A missing param leaves time or content as PromoteActivityInfo's constructor set
            // them.
            outValue = 0; 
            if (TSingleton<LevelInfoManager>.GetInstance().GetGloableParam(contentKey, out outValue))
            {
                info.content = UIStringHelper.GetUIStringInfo(outValue);
            }

            return info;
        }

        /// <summary>
        /// 扫描所有的
        /// </summary>
        public void ScanPromote()
        {
            if (mIsInitFinished == false)
            {
                return;
            }

            // mDeltaTime holds the last scan time; starting at 0, the first check happens once
            // Time.time passes 10 seconds.
            if (Time.time - mDeltaTime > 10.0f)
            {
                mDeltaTime = Time.time;
                CheckPromoteState();
            }
        }

        public void CheckPromoteState()
        {
            if (mPromoteList != null)
            {
                for (int i = 0, count = mPromoteList.Count; i < count; ++i)
                {
                    PromoteActivityInfo info = mPromoteList[i];
                    if (info != null && info.couldActivePromote)
                    {
                        // Sends one request per promotion that can fire, carrying the promotion
                        // type as a byte.
                        CoinRateTimeSendSrv(info.type);
                    }
                }
            }
        }

        public void CoinRateTimeSendSrv(PromoteActivityInfo.PromoteType type)
        {
            TSingleton<NetManager>.GetInstance().SendToSeverMainProtcol((byte)MainProtocolOpcode.MainOpcode_ReqGetCoinRateTime, (byte)type);
        }

        internal void OnNotifyCoinRateActivity(PromoteActivityInfo.PromoteType type)
        {
            PromoteActivityInfo info = GetPromoteActivityInfo(type);
            if (info != null)
            {
                // Unknown types are ignored; for known ones the stored time is updated before the
                // text is shown.
                info.UpdatePlayerPrefsTime();
                TSingleton<UILogicManager>.GetInstance().ShowUIMessage(info.content);
            }
        }

        /// <summary>
        /// 得到推广活动信息
        /// </summary>
        public PromoteActivityInfo GetPromoteActivityInfo(PromoteActivityInfo.PromoteType type)
        {
            if (mPromoteList != null)
            {
                // Returns the first entry of that type, or null before InitData has run.
                return  mPromoteList.Find(info => info.type == type);
            }

            return null;
        }

        public void Dispose()
        {
            mPromoteList.Clear();
            // Also unsubscribes in case InitData never ran; after this the list comes back only
            // through an explicit InitData call.
            TSingleton<LevelInfoManager>.GetInstance().isInitFinished.RemoveListener(OnNotifyInit);
        }
    }
}
