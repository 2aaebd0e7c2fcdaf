/*
 * Holds the price of one gem polish for a polish mode and gem level, along with a time discount
 * and a cumulative-count discount that can lower it. Callers set base prices through InitPrice and
 * discount settings through the Init methods, and InitTimeDiscountParam also widens the shared
 * discount time window. Queries read the current server time and the polish manager's running
 * count, so the count discount is looked up for the next polish. GetDiamondDiscount and
 * GetCoinDiscount refill and return the same two-slot arrays each call, where 100 means full
 * price.
 */
using System;
using System.Collections.Generic;
using selneRo.GameLogic.GameStrategy;
using selneRo.GameLogic.Helper;
using static selneRo.GameLogic.Others.Config.ConfigDefine;
using xGameUtility;
using XPolishPriceDiscountType = selneRo.GameLogic.Others.Config.ConfigDefine.ConfigType;

namespace selneRo.GameLogic.Others.InscriptionSystem
{
    public class GemPolishPriceInfo
    {
        private const int DISCOUNT_COUNT = 2; // 包含时间和累积次数折扣

        private GemPolishPriceDiscountOfTimeParam mTimeDiscountParam;
        private GemPolishPriceDiscountOfCountParam mCountDiscountParam;

        /// <summary>
        /// Only mode and gem level are fixed here; prices and discount settings are filled in
        /// afterwards through the internal setters and Init methods.
        /// </summary>
        public GemPolishPriceInfo(GemPolishMgr.PolishMode mode, int gemLevel)
        {
            this.mode = mode;
            this.gemLevel = gemLevel;
        }

        public GemPolishMgr.PolishMode mode { get; private set; }
        public int gemLevel { get; private set; }
        public int diamondPrice { get; internal set; }
        public int coinPrice { get; internal set; }

        internal void InitPrice(int diamond, int coin)
        {
            diamondPrice = diamond;
            coinPrice = coin;
        }

        /// <summary>
        /// Assigning through this setter replaces the parameter but, unlike InitTimeDiscountParam,
        /// does not widen discountBeginTime or discountEndTime.
        /// </summary>
        public GemPolishPriceDiscountOfTimeParam timDicountData
        {
            get { return mTimeDiscountParam; }
            internal set { mTimeDiscountParam = value; }
        }

        public GemPolishPriceDiscountOfCountParam countDiscountData
        {
            get { return mCountDiscountParam; }
            internal set { mCountDiscountParam = value; }
        }

        /// <summary>
        /// 当前折扣有效时间区域(多个折扣活动中有效时间的最早和最晚的时间区域)
        /// </summary>
        public DateTime discountBeginTime { get; internal set; }

        /// <summary>
        /// 当前折扣有效时间区域(多个折扣活动中有效时间的最早和最晚的时间区域)
        /// </summary>
        public DateTime discountEndTime { get; internal set; }

        internal void InitTimeDiscountParam(GemPolishPriceDiscountOfTimeParam param)
        {
            mTimeDiscountParam = param;

            // Only a time discount that is active at this moment widens the window;
            // InitCountDiscountParam never touches it.
            if (HasTimeDiscount())
            {
                // 获取折扣开放的时间区域,计算所有折扣中有效时间的最早和最晚的时间区域
                UpdateDiscountValidTime(mTimeDiscountParam.discountBeginTime, mTimeDiscountParam.discountEndTime);
            }
        }

        internal void InitCountDiscountParam(GemPolishPriceDiscountOfCountParam param)
        {
            mCountDiscountParam = param;
        }

        private int mPolishCount;

        public int polishCount
        {
            get
            {
                // Any mode other than One or Nine returns the last cached value, which is 0 until
                // One or Nine has been read.
                if (mode == GemPolishMgr.PolishMode.One )
                {
                    mPolishCount = InscriptionSystem.GetInstance().polishMgr.polishCount;
                }
                else if (mode == GemPolishMgr.PolishMode.Nine)
                {
                    mPolishCount = InscriptionSystem.GetInstance().polishMgr.manyPolishCount;
                }
                return mPolishCount;
            }
        }

        /// <summary>
        /// 是否有折扣(包含时间折扣和次数折扣,本处次数折扣只判断已经开始的活动的下一次打磨是否有折扣,且仅仅只判断当前宝石等级的折扣情况)
        /// </summary>
        public bool HasDiscount()
        {
            // The count discount is checked for the polish about to happen: after 4 polishes it
            // looks up the entry for polish 5.
            return HasTimeDiscount() || HasCountDiscount(polishCount+1);
        }

        /// <summary>
        /// 有无时间折扣
        /// </summary>
        public bool HasTimeDiscount()
        {
            //没有折扣(包括无效折扣所配置的折扣为100)
            if (mTimeDiscountParam.type == XPolishPriceDiscountType.NoDiscount)
                return false;

            //只要是有效折扣,就返回true
            if (mTimeDiscountParam.coinDiscount < 100 || mTimeDiscountParam.diamondDiscount < 100)
            {
                // A time discount counts only if at least one currency is below 100 and the server
                // time falls inside its window.
                if (TimeHelper.IsInTime(ServerTime.CurServerTime,
                    mTimeDiscountParam.discountBeginTime,
                    mTimeDiscountParam.discountEndTime))
                { 
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// 有无累积次数折扣
        /// </summary>
        public bool HasCountDiscount(int count)
        {
            // 没有折扣(包括无效折扣的折扣值为100)
            if (mCountDiscountParam.type == XPolishPriceDiscountType.NoDiscount)
                return false;

            // The dictionaries are keyed by polish number, and diamond and coin entries are
            // checked separately against the same window, so a discount in either currency is
            // enough.
            if (mCountDiscountParam.diamondDiscountDict.ContainsKey(count)
                && mCountDiscountParam.diamondDiscountDict[count] < 100
                && TimeHelper.IsInTime(ServerTime.CurServerTime, mCountDiscountParam.discountBeginTime, mCountDiscountParam.discountEndTime))
            {
                return true;
            }

            if (mCountDiscountParam.coinDiscountDict.ContainsKey(count)
                && mCountDiscountParam.coinDiscountDict[count] < 100
                && TimeHelper.IsInTime(ServerTime.CurServerTime, mCountDiscountParam.discountBeginTime, mCountDiscountParam.discountEndTime))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Each array has one slot per discount source, indexed by priority minus one, so priority
        /// 1 fills slot 0 and priority 2 fills slot 1. The same arrays are returned on every call,
        /// so a result held by a caller changes on the next call.
        /// </summary>
        private int[] mDiamondDiscount = new int[DISCOUNT_COUNT];
        private int[] mCoinDiscount = new int[DISCOUNT_COUNT];

        /// <summary>
        /// 获取钻石折扣(讲次数折扣的索引数组往前一位,是想这个索引最前为0)
        /// </summary>
        /// <returns></returns>
        public int[] GetDiamondDiscount()
        {
            // Resetting every slot to 100 clears values from the previous call, so a discount
            // whose window has ended drops back to full price.
            InitDiscountArray(mDiamondDiscount);

            //时间折扣:有效时间包含了当前时间
            if (TimeHelper.IsInTime(ServerTime.CurServerTime, mTimeDiscountParam.discountBeginTime, mTimeDiscountParam.discountEndTime))
            {
                // This depends only on the window, and the configured value is written as it
                // stands. For example, priority 1 with diamondDiscount 80 gives [80, 100].
                UpdateDiscountArray(mTimeDiscountParam.priority-1, mTimeDiscountParam.diamondDiscount, mDiamondDiscount);
            }

            //次数折扣:有效时间开始和当前已经开始的才显示折扣
            if (TimeHelper.IsInTime(ServerTime.CurServerTime, mCountDiscountParam.discountBeginTime, mCountDiscountParam.discountEndTime))
            {
                // This is written after the time discount, so if both sources share a priority,
                // the count value wins that slot.
                UpdateDiscountArray(mCountDiscountParam.priority - 1, mCountDiscountParam.GetDiamondDiscount(polishCount+1), mDiamondDiscount);
            }

            return mDiamondDiscount;
        }

        /// <summary>
        /// 获取金币折扣
        /// </summary>
        public int[] GetCoinDiscount()
        {
            InitDiscountArray(mCoinDiscount);

            //时间折扣:有效时间包含了当前时间
            if (TimeHelper.IsInTime(ServerTime.CurServerTime, mTimeDiscountParam.discountBeginTime, mTimeDiscountParam.discountEndTime))
            {
                // The coin path mirrors the diamond path: it uses the same windows, the same
                // priority slots and the same next-polish count.
                UpdateDiscountArray(mTimeDiscountParam.priority - 1, mTimeDiscountParam.coinDiscount, mCoinDiscount);
            }

            //次数折扣:有效时间开始和当前已经开始的才显示折扣
            if (TimeHelper.IsInTime(ServerTime.CurServerTime, mCountDiscountParam.discountBeginTime, mCountDiscountParam.discountEndTime))
            {
                UpdateDiscountArray(mCountDiscountParam.priority - 1, mCountDiscountParam.GetCoinDiscount(polishCount+1), mCoinDiscount);
            }

            return mCoinDiscount;
        }

        /// <summary>
        /// Keeps only values strictly between 0 and 100, in their original order. For example, [80,
        /// 100] becomes [80] and [100, 100] becomes an empty array, while null or empty input
        /// returns null.
        /// </summary>
        public static int[] ConvertToValidDiscount(int[] discount)
        {
            if (discount == null || discount.Length == 0)
                return null;

            List<int> result = new List<int>();
            for (int i = 0; i < discount.Length; i++)
            {
                if (discount[i] > 0 && discount[i] < 100)
                {
                    result.Add(discount[i]);
                }
            }
            return result.ToArray();
        }

        private void InitDiscountArray(int[] array)
        {
            if (array == null)
                array = new int[DISCOUNT_COUNT];

            // 100 in every slot marks both sources as giving no discount.
            for (int i = 0; i < array.Length; i++)
            {
                array[i] = 100;
            }
        }

        private void UpdateDiscountArray(int index, int discount, int[] array)
        {
            if (array == null)
                return;

            // A priority outside 1..2 gives an index outside the array, and that discount is then
            // not stored.
            if(index >=0 && index < array.Length)
                array[index] = discount;
        }

        /// <summary>
        /// 更新折扣有效时间的最早和最晚的时间区域,活动有效时间区域则不重叠显示
        /// </summary>
        private void UpdateDiscountValidTime(DateTime beginTime, DateTime endTime)
        {
            // Only windows that contain the current time are merged, taking the earliest begin and
            // the latest end. For example, a stored 10:00–12:00 merged with 9:00–11:00 becomes
            // 9:00–12:00.
            if (TimeHelper.IsInTime(ServerTime.CurServerTime, beginTime, endTime))
            {
                // A stored bound with 0 ticks is treated as unset and replaced instead of being
                // merged.
                if(discountBeginTime.Ticks> 0)
                    discountBeginTime = TimeHelper.MinDateTime(beginTime, discountBeginTime);
                else
                    discountBeginTime = beginTime;

                if(discountEndTime.Ticks>0)
                    discountEndTime = TimeHelper.MaxDateTime(endTime, discountEndTime);
                else
                    discountEndTime = endTime;
            }
        }
    }
}
