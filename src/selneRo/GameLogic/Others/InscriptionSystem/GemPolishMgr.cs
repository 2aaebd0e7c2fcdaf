/*
 * Keeps polish prices and discounts per polish mode, sends polish requests and handles their
 * server results. The constructor subscribes to ConfigManager.onReceive, and
 * RequestPolishPriceConfig asks for five config types. As each type arrives, OnNotifyReceiveConfig
 * feeds its rows into the One or Nine GemPolishModeInfo and then tells onPolishPriceConfig
 * listeners the type. Requests go out through NetManager, and the server handlers update counters
 * and gem results and raise onManyPolishResult or onChooseAttrResult. GemPolishModeInfo holds one
 * GemPolishPriceInfo per gem level and derives whether a time discount is running and over what
 * span. Dispose drops listeners, results and price data, and unsubscribes.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using xGameUtility;
using selneRo.Project.Assets.Scripts.RemoteScript;
using selneRo.GameLogic.Helper;
using selneRo.GameLogic.UILogic;
using selneRo.GameLogic.Others.Config;
using static selneRo.GameLogic.Others.Config.ConfigDefine;

namespace selneRo.GameLogic.Others.InscriptionSystem
{
    /// <summary>
    /// 符文洗炼系统类
    /// </summary>
    public class GemPolishMgr : System.IDisposable
    {
        public delegate bool PolishPriceFilter(GemPolishPriceParam data);

        /// <summary>
        /// Mode One uses the base price and Nine uses nine times it, as set in
        /// GemPolishModeInfo.InitPrice.
        /// </summary>
        public enum PolishMode
        {
            /// <summary>
            /// 空
            /// </summary>
            None = 0,

            /// <summary>
            /// 标准
            /// </summary>
            One = 1,

            /// <summary>
            /// 高级
            /// </summary>
            Nine = 2,
        }

        /// <summary>
        /// Guards against subscribing to ConfigManager.onReceive twice; RemoveListener resets it.
        /// </summary>
        private bool mIsInit = false;

        public const int MANY_POLISH_COUNT = 9;
        /// <summary>
        /// Server index for which a successful choose reply does not clear the consumed temporary
        /// gem.
        /// </summary>
        public const byte OLD_GEM_SERVER_INDEX = 9;

        /// <summary>
        /// Backing fields for the three events; null means no subscribers, and Dispose nulls them
        /// to drop every subscriber at once.
        /// </summary>
        private UnityEngine.Events.UnityAction<ConfigType> mOnPolishPriceCallback;
        private UnityEngine.Events.UnityAction<bool> mOnChooseAttrResultCallback;
        private UnityEngine.Events.UnityAction<bool> mOnManyPolishResultCallback;

        public event UnityEngine.Events.UnityAction<ConfigType> onPolishPriceConfig
        {
            add
            {
                mOnPolishPriceCallback = (UnityEngine.Events.UnityAction<ConfigType>)System.Delegate.Combine(mOnPolishPriceCallback, value);
            }
            remove
            {
                if (mOnPolishPriceCallback != null)
                {
                    mOnPolishPriceCallback = (UnityEngine.Events.UnityAction<ConfigType>)System.Delegate.Remove(mOnPolishPriceCallback, value);
                }
            }
        }

        public event UnityEngine.Events.UnityAction<bool> onChooseAttrResult
        {
            add
            {
                mOnChooseAttrResultCallback = (UnityEngine.Events.UnityAction<bool>)System.Delegate.Combine(mOnChooseAttrResultCallback, value);
            }
            remove
            {
                if (mOnChooseAttrResultCallback != null)
                {
                    mOnChooseAttrResultCallback = (UnityEngine.Events.UnityAction<bool>)System.Delegate.Remove(mOnChooseAttrResultCallback, value);
                }
            }
        }

        public event UnityEngine.Events.UnityAction<bool> onManyPolishResult
        {
            add
            {
                mOnManyPolishResultCallback = (UnityEngine.Events.UnityAction<bool>)System.Delegate.Combine(mOnManyPolishResultCallback, value);
            }
            remove
            {
                if (mOnManyPolishResultCallback != null)
                {
                    mOnManyPolishResultCallback = (UnityEngine.Events.UnityAction<bool>)System.Delegate.Remove(mOnManyPolishResultCallback, value);
                }
            }
        }

        //洗炼总次数
        public int polishCount
        {
            get;
            internal set;
        }

        //精华洗炼总次数
        public int manyPolishCount
        {
            get;
            internal set;
        }

        //精华洗炼 新产生的符文
        private int[] mNewGemArray;
        /// <summary>
        /// Gem array from the last successful many-polish reply; replaced on each success and null
        /// after Dispose.
        /// </summary>
        public int[] newGemArray
        {
            get
            {
                return mNewGemArray;
            }
        }

        //精华洗炼 每次产出的符文
        private Dictionary<int, int> mGivePolishGemDict = new Dictionary<int, int>();
        /// <summary>
        /// Totals per item ID across successful many-polish replies, kept until ClearGiveGemDict or
        /// Dispose.
        /// </summary>
        public Dictionary<int, int> giveGemDict
        {
            get
            {
                return mGivePolishGemDict;
            }
        }

        //价格折扣信息
        private Dictionary<PolishMode, GemPolishModeInfo> mPolishModeDict = new Dictionary<PolishMode, GemPolishModeInfo>();

        /// <summary>
        /// Subscribing here means price rows are picked up whenever ConfigManager delivers them.
        /// </summary>
        public GemPolishMgr()
        {
            Init();
        }

        private void Init()
        {
            if (!mIsInit)
            {
                TSingleton<ConfigManager>.GetInstance().onReceive += OnNotifyReceiveConfig;
                mIsInit = true;
            }
        }

        /// <summary>
        /// Clears the flag before unsubscribing, so Init could subscribe again.
        /// </summary>
        private void RemoveListener()
        {
            mIsInit = false;
            TSingleton<ConfigManager>.GetInstance().onReceive -= OnNotifyReceiveConfig;
        }

        /// <summary>
        /// Init runs only from the constructor, so a disposed instance stays unsubscribed from
        /// config updates.
        /// </summary>
        public void Dispose()
        {
            mOnPolishPriceCallback = null;
            mOnChooseAttrResultCallback = null;
            mOnManyPolishResultCallback = null;

            mGivePolishGemDict.Clear();
            mNewGemArray = null;

            RemoveListener();

            mPolishModeDict.Clear();
                
        }

        /// <summary>
        /// Each type is requested on its own and handled on arrival; level entries are created on
        /// demand, so arrival order does not decide which levels exist.
        /// </summary>
        public void RequestPolishPriceConfig()
        {
            RequestPolishPriceConfig(ConfigType.GemPolishPrice2030);
            RequestPolishPriceConfig(ConfigType.GemPolishPriceDiscountOfCount);
            RequestPolishPriceConfig(ConfigType.GemPolishPriceDiscountOfTime);
            RequestPolishPriceConfig(ConfigType.ManyPolishPriceDiscountOfCount);
            RequestPolishPriceConfig(ConfigType.ManyPolishPriceDiscountOfTime);
        }

        public void RequestPolishPriceConfig(selneRo.GameLogic.Others.Config.ConfigDefine.ConfigType type)
        {
            TSingleton<ConfigManager>.GetInstance().RequestConfig(type, false);
        }

        /// <summary>
        /// Base price rows go to both modes, GemPolishPriceDiscount rows only to One and
        /// ManyPolishPriceDiscount rows only to Nine. Rows are cast directly to the row type, so a
        /// list holding other objects throws InvalidCastException.
        /// </summary>
        private void OnNotifyReceiveConfig(selneRo.GameLogic.Others.Config.ConfigDefine.ConfigType type)
        {
            if (type == selneRo.GameLogic.Others.Config.ConfigDefine.ConfigType.GemPolishPrice2030)
            {
                List<object> dataList = TSingleton<ConfigManager>.GetInstance().GetConfig(type);
                if (dataList != null)
                {
                    // Both modes are created if missing, and each price row is applied to both,
                    // with Nine storing nine times the price.
                    GemPolishModeInfo info1 = GetPolishModeInfo(PolishMode.One, true);
                    GemPolishModeInfo info9 = GetPolishModeInfo(PolishMode.Nine, true);
                    for (int i = 0; i < dataList.Count; i++)
                    {
                        GemPolishPrice2030Param price = (GemPolishPrice2030Param)dataList[i];
                        if (info1 != null)
                        {
                            info1.InitPrice(price);
                        }
                        if (info9 != null)
                        {
                            info9.InitPrice(price);
                        }
                    }
                }
            }
            else if (type == selneRo.GameLogic.Others.Config.ConfigDefine.ConfigType.GemPolishPriceDiscountOfTime)
            {
                List<object> dataList = TSingleton<ConfigManager>.GetInstance().GetConfig(type);
                if (dataList != null)
                {
                    GemPolishModeInfo info1 = GetPolishModeInfo(PolishMode.One, true);
                    for (int i = 0, imax = dataList.Count; i < imax; i++)
                    {
                        GemPolishPriceDiscountOfTimeParam param = (GemPolishPriceDiscountOfTimeParam)dataList[i];
                        if (info1 != null)
                        {
                            info1.AddTimeDiscountInfo(param);
                        }
                    }
                }
            }
            else if (type == selneRo.GameLogic.Others.Config.ConfigDefine.ConfigType.GemPolishPriceDiscountOfCount)
            {
                List<object> dataList = TSingleton<ConfigManager>.GetInstance().GetConfig(type);
                if (dataList != null)
                {
                    GemPolishModeInfo info1 = GetPolishModeInfo(PolishMode.One, true);
                    for (int i = 0, imax = dataList.Count; i < imax; i++)
                    {
                        GemPolishPriceDiscountOfCountParam param = (GemPolishPriceDiscountOfCountParam)dataList[i];
                        if (info1 != null)
                        {
                            info1.AddCountDiscountInfo(param);
                        }
                    }
                }
            }
            else if (type == selneRo.GameLogic.Others.Config.ConfigDefine.ConfigType.ManyPolishPriceDiscountOfTime)
            {
                List<object> dataList = TSingleton<ConfigManager>.GetInstance().GetConfig(type);
                if (dataList != null)
                {
                    GemPolishModeInfo nineModeInfo = GetPolishModeInfo(PolishMode.Nine, true);
                    for (int i = 0, imax = dataList.Count; i < imax; i++)
                    {
                        GemPolishPriceDiscountOfTimeParam param = (GemPolishPriceDiscountOfTimeParam)dataList[i];
                        if (nineModeInfo != null)
                        {
                            nineModeInfo.AddTimeDiscountInfo(param);
                        }
                    }
                }
            }
            else if (type == selneRo.GameLogic.Others.Config.ConfigDefine.ConfigType.ManyPolishPriceDiscountOfCount)
            {
                List<object> dataList = TSingleton<ConfigManager>.GetInstance().GetConfig(type);
                if (dataList != null)
                {
                    GemPolishModeInfo nineModeInfo = GetPolishModeInfo(PolishMode.Nine, true);
                    for (int i = 0, imax = dataList.Count; i < imax; i++)
                    {
                        GemPolishPriceDiscountOfCountParam param = (GemPolishPriceDiscountOfCountParam)dataList[i];
                        if (nineModeInfo != null)
                        {
                            nineModeInfo.AddCountDiscountInfo(param);
                        }
                    }
                }
            }
            // Raised for every received config type, including ones this class ignores, so
            // listeners have to check the type.
            OnNotifyPolishPriceConfig(type);
        }

        private void OnNotifyPolishPriceConfig(selneRo.GameLogic.Others.Config.ConfigDefine.ConfigType type)
        {
            if (mOnPolishPriceCallback != null)
            {
                // Each subscriber is called in turn from the invocation list taken at this point.
                Delegate[] delList = mOnPolishPriceCallback.GetInvocationList();
                for (int i = 0, imax = delList.Length; i < imax; i++)
                {
                    UnityEngine.Events.UnityAction<ConfigType> del = (UnityEngine.Events.UnityAction<ConfigType>)delList[i];
                    del(type);
                }
            }
        }

        /// <summary>
        /// With bCreate false, a missing mode gives null and nothing is added.
        /// </summary>
        public GemPolishModeInfo GetPolishModeInfo(PolishMode mode, bool bCreate)
        {
            if (mPolishModeDict.ContainsKey(mode))
            {
                return mPolishModeDict[mode];
            }
            else
            {
                if (bCreate)
                {
                    mPolishModeDict.Add(mode, new GemPolishModeInfo(mode));
                    return mPolishModeDict[mode];
                }
            }
            return null;
        }

        /// <summary>
        /// Does not create the mode; only time discounts count, since GemPolishModeInfo.HasDiscount
        /// checks just those.
        /// </summary>
        public bool HasPolishDiscount(PolishMode mode)
        {
            GemPolishModeInfo info = GetPolishModeInfo(mode, false);
            if (info == null)
            {
                return false;
            }
            return info.HasDiscount();
        }

        /// <summary>
        /// Sends the cost type and the gem instance ID; the reply arrives in
        /// OnServerNotifyManyPolishResult.
        /// </summary>
        public void RequestManyPolish(byte costType, int gemInsId)
        {
            TSingleton<NetManager>.GetInstance().SendToSeverMainProtcol((byte)EPlayerSubProtcol.GEM_MANY_POLISH, new object[] { costType, gemInsId });
        }

        /// <summary>
        /// 符文云游
        /// </summary>
        /// <param name="result"></param>
        /// <param name="newGems"></param>
        /// <param name="giveGems"></param>
        internal void OnServerNotifyManyPolishResult(int result, int[] newGems, Dictionary<int, int> giveGems)
        {
            // Listeners run before manyPolishCount, newGemArray and giveGemDict are updated, so
            // during the callback those still hold the previous values.
            OnNotifyManyPolishResult(result == 0);
            if (result == 0)
            {
                manyPolishCount++;
                mNewGemArray = newGems;
                // Counts add onto earlier totals, e.g. 2 and then 3 of the same item give 5.
                foreach (int key in giveGems.Keys)
                {
                    int itemCount = giveGems[key];
                    UpdateManyPolishGiveGems(key, itemCount);
                }
            }
            else
            {
                // A failure shows the server's error code and leaves counters and results
                // unchanged.
                TSingleton<UILogicManager>.GetInstance().ShowErrorMessage(result);
            }
        }

        /// <summary>
        /// Sends the chosen index; the reply arrives in OnServerNotifyChooseAttrResult.
        /// </summary>
        public void ChoosePolishGemAttribute(byte index)
        {
            TSingleton<NetManager>.GetInstance().SendToSeverMainProtcol((byte)EPlayerSubProtcol.GEM_CHOOSE_POLISH_ATTRIBUTE, new object[] { index });
        }

        /// <summary>
        /// 选择属性
        /// </summary>
        /// <param name="result"></param>
        /// <param name="serverIndex"></param>
        internal void OnServerNotifyChooseAttrResult(int result, byte serverIndex)
        {
            // The temporary consumed gem is cleared before listeners run, and only on success with
            // an index other than OLD_GEM_SERVER_INDEX.
            if (result == 0 && serverIndex != OLD_GEM_SERVER_INDEX)
            {
                TSingleton<InscriptionSystem>.GetInstance()._ClearConsumeTempInscription();
            }
            // Listeners are told first; the error message is shown after they return.
            OnNotifyChooseAttrResult(result == 0);
            if (result != 0)
            {
                TSingleton<UILogicManager>.GetInstance().ShowErrorMessage(result);
            }
        }

        /// <summary>
        /// Without this call, giveGemDict keeps accumulating across replies.
        /// </summary>
        public void ClearGiveGemDict()
        {
            mGivePolishGemDict.Clear();
        }

        private void UpdateManyPolishGiveGems(int giveItemID, int giveItemCount)
        {
            if (!mGivePolishGemDict.ContainsKey(giveItemID))
            {
                mGivePolishGemDict.Add(giveItemID, giveItemCount);
            }
            else
            {
                mGivePolishGemDict[giveItemID] += giveItemCount;
            }
        }

        private void OnNotifyChooseAttrResult(bool bSuccess)
        {
            if (mOnChooseAttrResultCallback != null)
            {
                mOnChooseAttrResultCallback(bSuccess);
            }
        }

        private void OnNotifyManyPolishResult(bool bSuccess)
        {
            if (mOnManyPolishResultCallback != null)
            {
                mOnManyPolishResultCallback(bSuccess);
            }
        }
    }

    /// <summary>
    /// Prices and discounts of one polish mode, with one GemPolishPriceInfo per gem level; an entry
    /// is made by whichever config row for that level arrives first.
    /// </summary>
    public class GemPolishModeInfo
    {
        private Dictionary<int, GemPolishPriceInfo> mPriceDict = new Dictionary<int, GemPolishPriceInfo>();

        /// <summary>
        /// The mode is fixed here and decides how InitPrice scales prices.
        /// </summary>
        public GemPolishModeInfo(GemPolishMgr.PolishMode mode)
        {
            this.mode = mode;
        }

        public GemPolishMgr.PolishMode mode
        {
            get;
            private set;
        }

        /// <summary>
        /// Creates the level entry if absent, then sets base prices; mode None creates the entry
        /// but sets no price.
        /// </summary>
        internal void InitPrice(GemPolishPrice2030Param price)
        {
            int gemLv = price.level;
            if (!mPriceDict.ContainsKey(gemLv))
            {
                mPriceDict.Add(gemLv, new GemPolishPriceInfo(mode, gemLv));
            }
            switch (mode)
            {
                case GemPolishMgr.PolishMode.One:
                    mPriceDict[gemLv].InitPrice(price.diamondPrice, price.coinPrice);
                    break;
                case GemPolishMgr.PolishMode.Nine:
                    //一键洗练默认9倍
                    int polishTimes = 9;
                    // Example: diamondPrice 10 and coinPrice 200 are stored as 90 and 1800.
                    mPriceDict[gemLv].InitPrice(price.diamondPrice * 9, price.coinPrice * polishTimes);
                    break;
            }
        }

        internal void AddTimeDiscountInfo(GemPolishPriceDiscountOfTimeParam param)
        {
            int gemLv = param.gemLevel;
            if (!mPriceDict.ContainsKey(gemLv))
            {
                mPriceDict.Add(gemLv, new GemPolishPriceInfo(mode, gemLv));
            }
            // A later row for the same gem level overwrites the earlier one.
            mPriceDict[gemLv].timDicountData = param;
        }

        internal void AddCountDiscountInfo(GemPolishPriceDiscountOfCountParam param)
        {
            int gemLv = param.gemLevel;
            if (!mPriceDict.ContainsKey(gemLv))
            {
                mPriceDict.Add(gemLv, new GemPolishPriceInfo(mode, gemLv));
            }
            mPriceDict[gemLv].countDiscountData = param;
        }

        /// <summary>
        /// Returns null for a level with no config row.
        /// </summary>
        public GemPolishPriceInfo GetPriceInfoByGemLevel(int level)
        {
            if (mPriceDict.ContainsKey(level))
            {
                return mPriceDict[level];
            }
            return null;
        }

        /// <summary>
        /// True as soon as one gem level has a time discount; count discounts are not considered.
        /// </summary>
        public bool HasDiscount()
        {
            bool bHas = false;
            if (mPriceDict != null)
            {
                foreach (GemPolishPriceInfo info in mPriceDict.Values)
                {
                    if (info.HasTimeDiscount())
                    {
                        bHas = true;
                        break;
                    }
                }
            }
            return bHas;
        }

        /// <summary>
        /// The cached value is also used in the comparison, so the result is the earliest start
        /// seen over every read; while it is still default(DateTime) the first start is taken.
        /// </summary>
        private DateTime mDiscountBeginTime;
        /// <summary>
        /// Stays default(DateTime) while no entry has had a time discount.
        /// </summary>
        public DateTime discountBeginTime
        {
            get
            {
                if (mPriceDict != null)
                {
                    foreach (GemPolishPriceInfo info in mPriceDict.Values)
                    {
                        if (info.HasTimeDiscount())
                        {
                            mDiscountBeginTime = mDiscountBeginTime == default(DateTime) ? info.discountBeginTime : TimeHelper.MinDateTime(info.discountBeginTime, mDiscountBeginTime);
                        }
                    }
                }
                return mDiscountBeginTime;
            }
        }

        /// <summary>
        /// Keeps the latest end time seen across reads; the cached value is carried into each
        /// comparison, and while it is still default(DateTime) the first end is taken.
        /// </summary>
        private DateTime mDiscountEndTime;
        /// <summary>
        /// Like discountBeginTime, stays default(DateTime) until some entry has a time discount.
        /// </summary>
        public DateTime discountEndTime
        {
            get
            {
                if (mPriceDict != null)
                {
                    foreach (GemPolishPriceInfo info in mPriceDict.Values)
                    {
                        if (info.HasTimeDiscount())
                        {
                            mDiscountEndTime = mDiscountEndTime == default(DateTime) ? info.discountEndTime : TimeHelper.MaxDateTime(info.discountEndTime, mDiscountEndTime);
                        }
                    }
                }
                return mDiscountEndTime;
            }
        }
    }
}
