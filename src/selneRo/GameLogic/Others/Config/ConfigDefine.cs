/*
 * Turns server config rows, already split on '_' into string fields, into typed structs, with one
 * converter per row type. Field 0 of each row holds the type number, and the later fields are read
 * by fixed index. ConfigManager picks the converter from that number and keeps the boxed results.
 * The three gem-polish price and discount structs store their begin and end times unshifted. Each
 * read of discountBeginTime or discountEndTime runs UpdateTime, which compares the offset last
 * applied with GameStrategy.ServerTime.offsetTimeZone and, when they differ, passes the set times
 * through ServerTime.AddOffsetTimeZone. The count-discount struct also keeps per-count discount
 * maps and the largest count seen.
 */
using System;
using System.Collections.Generic;
using selneRo.GameLogic.Helper;
using selneRo.GameLogic.Others.Config.Struct;
using selneRo.DataManager.Others;

namespace selneRo.GameLogic.Others.Config
{
	public class ConfigDefine
	{
        /// <summary>
        /// 购买装备槽格子价格配置参数
        /// </summary>
        public struct GemPolishPriceParam
        {
            /// <summary>
            /// Set from row field 0 by a cast from int with no range check, so a number outside
            /// ConfigType is kept as it is. It is None when the row is null or empty.
            /// </summary>
            public ConfigType type;
            /// <summary>
            /// 装备槽等级
            /// </summary>
            public int gemLevel;
            /// <summary>
            /// 钻石价格
            /// </summary>
            public int diamondPrice;
            /// <summary>
            /// 钻石折扣价格
            /// </summary>
            public int diamondDiscountPrice;
            /// <summary>
            /// 金币价格
            /// </summary>
            public int coinPrice;
            /// <summary>
            /// 金币折扣价格
            /// </summary>
            public int coinDiscountPrice;

            /// <summary>
            /// 折扣开始时间,本地时间
            /// </summary>
            private System.DateTime mDiscountBeginTime;

            /// <summary>
            /// The getter calls UpdateTime, which can rewrite both stored times and the recorded
            /// offset, so reading mutates the struct. On a copy, such as one unboxed from
            /// ConfigManager's list, only that copy changes, and a fresh copy repeats the check
            /// against its own recorded offset.
            /// </summary>
            public System.DateTime discountBeginTime
            {
                get
                {
                    UpdateTime();
                    return mDiscountBeginTime;
                }
                // Stores the time unshifted and leaves the recorded offset alone (0 on a new
                // struct). The next read therefore shifts it, unless the current offset is also 0.
                internal set
                {
                    mDiscountBeginTime = value;
                }
            }

            /// <summary>
            /// 折扣结束时间,本地时间
            /// </summary>
            System.DateTime mDiscountEndTime;

            public System.DateTime discountEndTime
            {
                get
                {
                    UpdateTime();
                    return mDiscountEndTime;
                }
                internal set
                {
                    mDiscountEndTime = value;
                }
            }

            /// <summary>
            /// Offset last applied to the times. It starts at 0, so while ServerTime.offsetTimeZone
            /// is 0 no shift is ever made.
            /// </summary>
            private int mOffsetTimeZone;

            /// <summary>
            /// 更新本地时间
            /// </summary>
            private void UpdateTime()
            {
                // Runs only when the current offset differs from the recorded one, and records the
                // current one afterwards, so repeated reads under an unchanged offset shift
                // nothing. Example: recorded 0 and current 8 make the set times go through
                // AddOffsetTimeZone and store 8. A later change to another value passes the
                // already shifted times through again.
                if (mOffsetTimeZone != GameStrategy.ServerTime.offsetTimeZone)
                {
					// Like the discount structs below, this leaves unset times alone. A time left
					// at DateTime.MinValue does not go through AddOffsetTimeZone.
					if (mDiscountBeginTime.Ticks > 0)
					{
						mDiscountBeginTime = selneRo.GameLogic.GameStrategy.ServerTime.AddOffsetTimeZone(mDiscountBeginTime);
					}

					if (mDiscountEndTime.Ticks > 0)
					{
						mDiscountEndTime = selneRo.GameLogic.GameStrategy.ServerTime.AddOffsetTimeZone(mDiscountEndTime);
					}
                    mOffsetTimeZone = GameStrategy.ServerTime.offsetTimeZone;
                }
            }
        }

        /// <summary>
        /// Parsed from a row as an int and cast, so a value other than 1 or 2 is stored without a
        /// check. The converters give ConvertToObject Multiply's int as the default argument.
        /// </summary>
        public enum DiscountType
        {
            Multiply = 1,   // 折扣使用 N * M% 计算,当前件数在范围内则直接取 M 折扣
            Min = 2,        // 折扣使用 N * M% 计算,当前件数在范围内 M 不为 0 的情况取 N * M% 与 M% 最小值
        }

        /// <summary>
        /// 按时间折扣的购买装备槽格子价格配置参数
        /// </summary>
        public struct GemPolishPriceDiscountOfTimeParam
        {
            /// <summary>
            /// Set from row field 0. ConfigManager routes rows of type 4 and type 6 to this
            /// struct's converter.
            /// </summary>
            public ConfigType type;
            /// <summary>
            /// 装备槽等级
            /// </summary>
            public int gemLevel;
            /// <summary>
            /// 钻石折扣
            /// </summary>
            public int diamondDiscount;
            /// <summary>
            /// 金币折扣
            /// </summary>
            public int coinDiscount;
            /// <summary>
            /// 优先级,值越大越先处理
            /// </summary>
            public int priority;
            /// <summary>
            /// 折扣类型,对百分比计算的方式,1 标准计算直接使用 钻石/金币价格 * 折扣 2 使用 M 和 N * M% 最小值对折扣
            /// </summary>
            public DiscountType discountType;
			/// <summary>
			/// 策划所有配置时间都走UTC0时,所以这里会加上相应时区加以调整
			/// </summary>
            int mOffsetTimeZone;
            /// <summary>
            /// 折扣开始时间,本地时间
            /// </summary>
            System.DateTime mDiscountBeginTime;

            /// <summary>
            /// Same lazy shift as GemPolishPriceParam. The value returned depends on
            /// ServerTime.offsetTimeZone at the moment of reading.
            /// </summary>
            public System.DateTime discountBeginTime
            {
                get
                {
                    UpdateTime();
                    return mDiscountBeginTime;
                }
                internal set
                {
                    mDiscountBeginTime = value;
                }
            }

            /// <summary>
            /// 折扣结束时间,本地时间
            /// </summary>
            System.DateTime mDiscountEndTime;

            public System.DateTime discountEndTime
            {
                get
                {
                    UpdateTime();
                    return mDiscountEndTime;
                }
                internal set
                {
                    mDiscountEndTime = value;
                }
            }

            /// <summary>
            /// 更新本地时间
            /// </summary>
            private void UpdateTime()
            {
                // Same rule as GemPolishPriceParam.UpdateTime. A time with Ticks 0, never set by
                // the converter, stays unshifted, and the current offset is recorded even when
                // both times are unset.
                if (mOffsetTimeZone != GameStrategy.ServerTime.offsetTimeZone)
                {
                    if (mDiscountBeginTime.Ticks > 0)
                    {
						mDiscountBeginTime = selneRo.GameLogic.GameStrategy.ServerTime.AddOffsetTimeZone(mDiscountBeginTime);
                    }

                    if (mDiscountEndTime.Ticks > 0)
                    {
						mDiscountEndTime = selneRo.GameLogic.GameStrategy.ServerTime.AddOffsetTimeZone(mDiscountEndTime);
                    }
                    mOffsetTimeZone = GameStrategy.ServerTime.offsetTimeZone;
                }
            }
        }

        /// <summary>
        /// 按数量折扣的购买装备槽格子价格配置参数
        /// </summary>
        public struct GemPolishPriceDiscountOfCountParam
        {
            /// <summary>
            /// Set from row field 0. ConfigManager routes rows of type 5 and type 7 to this
            /// struct's converter.
            /// </summary>
            public ConfigType type;
            /// <summary>
            /// 装备槽等级
            /// </summary>
            public int gemLevel;
            /// <summary>
            /// 优先级,值越大越先处理
            /// </summary>
            public int priority;
            /// <summary>
            /// 折扣类型,对百分比计算的方式,1 标准计算直接使用 钻石/金币价格 * 折扣 2 使用 M 和 N * M% 最小值对折扣
            /// </summary>
            public DiscountType discountType;
			/// <summary>
			/// 策划所有配置时间都走UTC0时,所以这里会加上相应时区加以调整
			/// </summary>
			int mOffsetTimeZone;
            /// <summary>
            /// 折扣开始时间,本地时间
            /// </summary>
            System.DateTime mDiscountBeginTime;

            public System.DateTime discountBeginTime
            {
                get
                {
                    UpdateTime();
                    return mDiscountBeginTime;
                }
                internal set
                {
                    mDiscountBeginTime = value;
                }
            }

            /// <summary>
            /// 折扣结束时间,本地时间
            /// </summary>
            System.DateTime mDiscountEndTime;

            public System.DateTime discountEndTime
            {
                get
                {
                    UpdateTime();
                    return mDiscountEndTime;
                }
                internal set
                {
                    mDiscountEndTime = value;
                }
            }
            /// <summary>
            /// 钻石折扣键值对
            /// 按数量折扣 key 为 数量 value 为 折扣
            /// </summary>
            System.Collections.Generic.Dictionary<int, int> mDiamondDiscountDict;

            /// <summary>
            /// Created on first read and kept in the struct, so the converter's read on its local
            /// result makes the map that GetDiamondDiscount later sees. Until then the getter
            /// methods answer 100.
            /// </summary>
            public Dictionary<int, int> diamondDiscountDict
            {
                get
                {
                    if (mDiamondDiscountDict == null)
                    {
                        mDiamondDiscountDict = new Dictionary<int, int>();
                    }
                    return mDiamondDiscountDict;
                }
            }

            Dictionary<int, int> mCoinDiscountDict;

            public Dictionary<int, int> coinDiscountDict
            {
                get
                {
                    if (mCoinDiscountDict == null)
                    {
                        mCoinDiscountDict = new Dictionary<int, int>();
                    }
                    return mCoinDiscountDict;
                }
            }

            /// <summary>
            /// Largest count passed to UpdateDiscount across both the diamond map and the coin map.
            /// It stays 0 when no pair parsed. Example: diamond counts 1/5/10 and coin count 3 give
            /// 10.
            /// </summary>
            public int maxCount
            {
                get;
                internal set;
            }

            /// <summary>
            /// Exact-key lookup: only a configured count gets its discount, and any other count
            /// gets 100. Example: with map {5:90, 10:80}, count 7 returns 100 and count 10 returns
            /// 80.
            /// </summary>
            public int GetDiamondDiscount(int count)
            {
                if (mDiamondDiscountDict == null)
                {
                    return 100;
                }

                if (mDiamondDiscountDict.ContainsKey(count))
                {
                    return mDiamondDiscountDict[count];
                }
                return 100;
            }

            /// <summary>
            /// Same rule as GetDiamondDiscount, applied to the coin map. A null map or a missing
            /// count gives 100.
            /// </summary>
            public int GetCoinDiscount(int count)
            {
                if (mCoinDiscountDict == null)
                {
                    return 100;
                }

                if (mCoinDiscountDict.ContainsKey(count))
                {
                    return mCoinDiscountDict[count];
                }
                return 100;
            }

            /// <summary>
            /// 更新本地时间
            /// </summary>
            private void UpdateTime()
            {
                // Same shift rule as the other two structs. The per-count maps are not touched.
                if (mOffsetTimeZone != GameStrategy.ServerTime.offsetTimeZone)
                {
                    if (mDiscountBeginTime.Ticks > 0)
                    {
						mDiscountBeginTime = selneRo.GameLogic.GameStrategy.ServerTime.AddOffsetTimeZone(mDiscountBeginTime);
                    }

                    if (mDiscountEndTime.Ticks > 0)
                    {
						mDiscountEndTime = selneRo.GameLogic.GameStrategy.ServerTime.AddOffsetTimeZone(mDiscountEndTime);
                    }
                    mOffsetTimeZone = GameStrategy.ServerTime.offsetTimeZone;
                }
            }

            /// <summary>
            /// Adds or overwrites the discount for one count, so a duplicate count in a row keeps
            /// the last value seen. It then raises maxCount when needed, and maxCount never
            /// decreases. The converter passes the lazy map properties, which create the map before
            /// the call.
            /// </summary>
            internal void UpdateDiscount(int count, int discount, Dictionary<int, int> dict)
            {
                if (dict == null)
                {
                    dict = new Dictionary<int, int>();
                }
                if (!dict.ContainsKey(count))
                {
                    dict.Add(count, discount);
                }
                else
                {
                    dict[count] = discount;
                }

                if (maxCount < count)
                {
                    maxCount = count;
                }
            }
        }

        public enum ConfigType
        {
            /// <summary>
            /// Also named NoDiscount, which shares this value. It is returned for empty rows and
            /// for unparsable first fields, and ConfigManager's switch has no case for it.
            /// </summary>
            None = 0,

            /// <summary>
            /// 装备槽价格
            /// </summary>
            GemPolishPrice = 1,

            /// <summary>
            /// 双倍活动
            /// </summary>
            DoubleActivity = 2,

            /// <summary>
            /// 2030装备槽价格
            /// </summary>
            GemPolishPrice2030 = 3,

            /// <summary>
            /// 按时间打折的装备槽价格
            /// </summary>
            GemPolishPriceDiscountOfTime = 4,

            /// <summary>
            /// 按数量打折的装备槽价格
            /// </summary>
            GemPolishPriceDiscountOfCount = 5,

            /// <summary>
            /// 按时间打折的装备槽复数价格
            /// </summary>
            ManyPolishPriceDiscountOfTime = 6,

            /// <summary>
            /// 按时间打折的装备槽复数价格（区分概率对有错的地方重做）
            /// </summary>
            ManyPolishPriceDiscountOfCount = 7,
            /// <summary>
            /// Routed to ConvertToEverydayTaskAwardParam, which yields a TaskAwardData rather than
            /// a ConfigDefine struct.
            /// </summary>
            EverydayTaskAward = 8,//每日任务每日奖励结构
            /// <summary>
            /// Routed to ConvertToEverydayTaskWeekAwardParam, which yields a WeekTaskAwardData.
            /// </summary>
            EverydayTaskWeekAward = 9,//每日任务每周可领取积分奖励
            
            /// <summary>
            /// A discount entry of no type: no discount.
            /// </summary>
            NoDiscount = None,
        }

		/// <summary>
		/// Unlike the gem-polish structs, these times get no time-zone shift; the field comments
		/// mark them as UTC.
		/// </summary>
		public struct DoubleActivityParam
		{
			public ConfigType type;
			public System.DateTime beginTime;	//UTC活动开始时间
			public System.DateTime endTime;		//UTC活动结束时间
			public int descID;
		}

        /// <summary>
        /// Plain price row: level, diamond price and coin price come from fields 1 to 3, with no
        /// times and no discounts.
        /// </summary>
        public struct GemPolishPrice2030Param
        {
            public ConfigType type;
            /// <summary>
            /// 装备槽等级
            /// </summary>
            public int level;
            /// <summary>
            /// 钻石价格
            /// </summary>
            public int diamondPrice;
            /// <summary>
            /// 金币价格
            /// </summary>
            public int coinPrice;
        }

        /// <summary>
        /// Fields by index: 0 type, 1 level, 2 diamond price, 3 diamond discount price, 4 coin
        /// price, 5 coin discount price, 6 begin time and 7 end time. Each field is stored only
        /// when ConvertHelper reports success, so a bad field leaves 0 or an unset time. Example:
        /// 1_3_100_80_500_400 gives type 1, level 3, diamond prices 100 and 80, and coin prices 500
        /// and 400.
        /// </summary>
        public static GemPolishPriceParam ConvertToPolishPriceParam(string[] datas)
        {
            GemPolishPriceParam result = new GemPolishPriceParam();
            // A null or empty row gives a default struct with type None and every other field 0.
            if (datas == null || datas.Length == 0)
            {
                result.type = ConfigType.None;
                return result;
            }

            int type = 0;
            if (ConvertHelper.ConvertToInt(datas, 0, out type))
            {
                result.type = (ConfigType)(type);
            }

            int level = 0;
            if (ConvertHelper.ConvertToInt(datas, 1, out level))
            {
                result.gemLevel = level;
            }

            int diamondPrice = 0;
            if (ConvertHelper.ConvertToInt(datas, 2, out diamondPrice))
            {
                result.diamondPrice = diamondPrice;
            }

            int diamondDiscountPrice = 0;
            if (ConvertHelper.ConvertToInt(datas, 3, out diamondDiscountPrice))
            {
                result.diamondDiscountPrice = diamondDiscountPrice;
            }

            int coinPrice = 0;
            if (ConvertHelper.ConvertToInt(datas, 4, out coinPrice))
            {
                result.coinPrice = coinPrice;
            }

            int coinDiscountPrice = 0;
            if (ConvertHelper.ConvertToInt(datas, 5, out coinDiscountPrice))
            {
                result.coinDiscountPrice = coinDiscountPrice;
            }

            // Written through the internal setter, so the time is stored unshifted with recorded
            // offset 0. The first read under a non-zero ServerTime.offsetTimeZone shifts it.
            System.DateTime discountBeginTime = System.DateTime.MinValue;
            if (ConvertHelper.ConvertToDateTime(datas, 6, out discountBeginTime))
            {
                result.discountBeginTime = discountBeginTime;
            }

            System.DateTime discountEndTime = System.DateTime.MinValue;
            if (ConvertHelper.ConvertToDateTime(datas, 7, out discountEndTime))
            {
                result.discountEndTime = discountEndTime;
            }
            return result;
        }

		/// <summary>
		/// Fields: 0 type, 1 begin time, 2 end time, 3 description id. The times are kept as
		/// ConvertHelper returns them, with no time-zone shift.
		/// </summary>
		public static DoubleActivityParam ConvertToDoubleActivityParam(string[] datas)
		{
			DoubleActivityParam result = new DoubleActivityParam();
			if (datas == null || datas.Length == 0)
			{
				result.type = ConfigType.None;
				return result;
			}

			int type = 0;
			if (ConvertHelper.ConvertToInt(datas, 0, out type))
			{
				result.type = (ConfigType)(type);
			}
			// ConvertToObject's result is unboxed straight to DateTime, with DateTime.MinValue
			// passed as its default argument. The cast therefore needs the call to return a boxed
			// DateTime.
			result.beginTime = (System.DateTime)ConvertHelper.ConvertToObject(datas, 1,  System.DateTime.MinValue);
			result.endTime = (System.DateTime)ConvertHelper.ConvertToObject(datas, 2,  System.DateTime.MinValue);

			// descID is the out target, so it takes whatever ConvertToInt assigns, success or not;
			// the return value is ignored.
			ConvertHelper.ConvertToInt(datas, 3, out result.descID);

			return result;
		}

        public static GemPolishPrice2030Param ConvertToGemPolishPrice2030Param(string[] datas)
        {
            GemPolishPrice2030Param result = new GemPolishPrice2030Param();
            if (datas == null || datas.Length == 0)
            {
                result.type = ConfigType.None;
                return result;
            }

            int type = 0;
            if (ConvertHelper.ConvertToInt(datas, 0, out type))
            {
                result.type = (ConfigType)(type);
            }

            // The struct's fields are the out targets, so each takes what ConvertToInt assigns
            // whether parsing succeeded or not.
            ConvertHelper.ConvertToInt(datas, 1, out result.level);
            ConvertHelper.ConvertToInt(datas, 2, out result.diamondPrice);
            ConvertHelper.ConvertToInt(datas, 3, out result.coinPrice);
            return result;
        }

        /// <summary>
        /// Fields: 0 type, 1 level, 2 diamond discount, 3 coin discount, 4 begin time, 5 end time,
        /// 6 priority, 7 discount type. Example: a row starting 4_2_80_90 and ending _5_2 gives
        /// level 2, discounts 80 and 90, priority 5 and discount type 2.
        /// </summary>
        public static GemPolishPriceDiscountOfTimeParam ConvertToGemPolishPriceDiscountOfTimeParam(string[] datas)
        {
            GemPolishPriceDiscountOfTimeParam result = new GemPolishPriceDiscountOfTimeParam();
            if (datas == null || datas.Length == 0)
            {
                result.type = ConfigType.None;
                return result;
            }

            int type = 0;
            if (ConvertHelper.ConvertToInt(datas, 0, out type))
            {
                result.type = (ConfigType)(type);
            }

            ConvertHelper.ConvertToInt(datas, 1, out result.gemLevel);
            int value;
            // value is reused for both discounts. Each is copied only on success, so a failed
            // field leaves 0.
            if (ConvertHelper.ConvertToInt(datas, 2, out value))
            {
                result.diamondDiscount = value;
            }

            if (ConvertHelper.ConvertToInt(datas, 3, out value))
            {
                result.coinDiscount = value;
            }

            System.DateTime dateTime;
            if (ConvertHelper.ConvertToDateTime(datas, 4, out dateTime))
            {
                result.discountBeginTime = dateTime;
            }

            if (ConvertHelper.ConvertToDateTime(datas, 5, out dateTime))
            {
                result.discountEndTime = dateTime;
            }

            // Per the priority field's comment, a larger value is handled first; this converter
            // only stores it.
            ConvertHelper.ConvertToInt(datas, 6, out result.priority);

            result.discountType = (DiscountType)ConvertHelper.ConvertToObject(datas, 7, (int)DiscountType.Multiply);
            return result;
        }

        /// <summary>
        /// Fields: 0 type, 1 level, 2 and 3 the diamond counts and discounts, 4 and 5 the coin
        /// counts and discounts, 6 begin time, 7 end time, 8 priority, 9 discount type. Fields 2 to
        /// 5 are '/'-separated lists paired by position. They are indexed directly rather than
        /// through ConvertHelper, so the row needs at least six fields to get past them.
        /// </summary>
        public static GemPolishPriceDiscountOfCountParam ConvertToGemPolishPriceDiscountOfCountParam(string[] datas)
        {
            GemPolishPriceDiscountOfCountParam result = new GemPolishPriceDiscountOfCountParam();
            if (datas == null || datas.Length == 0)
            {
                result.type = ConfigType.None;
                return result;
            }

            int type = 0;
            if (ConvertHelper.ConvertToInt(datas, 0, out type))
            {
                result.type = (ConfigType)(type);
            }

            ConvertHelper.ConvertToInt(datas, 1, out result.gemLevel);
            string[] diamondCountArray = datas[2].Split('/');    
            string[] diamondDiscountArray = datas[3].Split('/');
            if (diamondCountArray != null && diamondDiscountArray != null)
            {
                // Pairs are taken by position, up to the shorter list, and a pair is skipped when
                // either side fails to parse. Example: counts 1/5/10 and discounts 100/90 give
                // {1:100, 5:90}; count 10 has no partner and is dropped.
                for (int i = 0; i < diamondCountArray.Length; i++ )
                {
                    if (i >= diamondDiscountArray.Length)
                    {
                        break;
                    }

                    int count = 0, discount = 0;
                    if (int.TryParse(diamondCountArray[i], out count) && int.TryParse(diamondDiscountArray[i], out discount))
                    {
                        // Reading result.diamondDiscountDict creates the map inside the local
                        // result, and UpdateDiscount also raises result.maxCount.
                        result.UpdateDiscount(count, discount, result.diamondDiscountDict);
                    }
                }
            }


            // The coin lists follow the same pairing, and maxCount keeps growing across both
            // loops.
            string[] coinCountArray = datas[4].Split('/');
            string[] coinDiscountArray = datas[5].Split('/');
            if (coinCountArray != null && coinDiscountArray != null)
            {
                for (int i = 0; i < coinCountArray.Length; i++)
                {
                    if (i >= coinDiscountArray.Length)
                    {
                        break;
                    }

                    int count = 0, discount = 0;
                    if (int.TryParse(coinCountArray[i], out count) && int.TryParse(coinDiscountArray[i], out discount))
                    {
                        result.UpdateDiscount(count, discount, result.coinDiscountDict);
                    }
                }
            }

            System.DateTime dateTime;
            if (ConvertHelper.ConvertToDateTime(datas, 6, out dateTime))
            {
                result.discountBeginTime = dateTime;
            }

            if (ConvertHelper.ConvertToDateTime(datas, 7, out dateTime))
            {
                result.discountEndTime = dateTime;
            }

            ConvertHelper.ConvertToInt(datas, 8, out result.priority);

            // Parsed the same way as field 7 of the time-discount row.
            result.discountType = (DiscountType)ConvertHelper.ConvertToObject(datas, 9, (int)DiscountType.Multiply);
            return result;
        }
        //每日任务
        public static TaskAwardData ConvertToEverydayTaskAwardParam(string[] datas)
        {
            // Fields: 0 type (read and dropped), 1 ID, 2 needScore, 3 ItemID, 4 num. There is no
            // null or empty check here; every field goes straight through ConvertHelper.
            TaskAwardData result = new TaskAwardData();

            int i = 0;
            ConvertHelper.ConvertToInt(datas, 0, out i);
            ConvertHelper.ConvertToInt(datas, 1, out result.ID);
            ConvertHelper.ConvertToInt(datas, 2, out result.needScore);
            ConvertHelper.ConvertToInt(datas, 3, out result.ItemID);
            ConvertHelper.ConvertToInt(datas, 4, out result.num);
            return result;
        }

        /// <summary>
        /// Fields: 0 type, 1 ID, 2 needScore, 3 item count, then one ItemID, num, endTime triple
        /// per item from field 4. Example: count 2 reads the items from fields 4 to 6 and 7 to 9.
        /// </summary>
        public static WeekTaskAwardData ConvertToEverydayTaskWeekAwardParam(string[] datas)
        {
            WeekTaskAwardData result = new WeekTaskAwardData();
            int i = 0;

            ConvertHelper.ConvertToInt(datas, 0, out i);
            ConvertHelper.ConvertToInt(datas, 1, out result.ID);
            ConvertHelper.ConvertToInt(datas, 2, out result.needScore);

            int count = 0;
            // count alone drives the loop, so it decides how many triples are read whatever the
            // row length. A count of 0 or below gives an empty list.
            ConvertHelper.ConvertToInt(datas, 3, out count);

            result.AwardItem = new List<WeekTaskAwardItemData>();
            result.AwardItem.Clear();
            // i first absorbs the unused type field and is reused here as the item index.
            for (i = 0; i < count; i++)
            {
                WeekTaskAwardItemData itemData = new WeekTaskAwardItemData();
                ConvertHelper.ConvertToInt(datas, 4+i*3, out itemData.ItemID);
                ConvertHelper.ConvertToInt(datas, 5 + i * 3, out itemData.num);
                ConvertHelper.ConvertToInt(datas, 6 + i * 3, out itemData.endTime);
                result.AwardItem.Add(itemData);
            }
            return result;
        }
    }
}
