/*
 * Represents one store listing and works out its current sell state and prices. It is filled
 * either from a server record read field by field (LoadFromServer) or from a cloud-game item
 * (LoadFromCloudInfo). Reading any of the four time properties first shifts all stored times by
 * ServerTime.offsetTimeZone, if that offset differs from the one last applied. Reading SellsType
 * first moves a presale item to the presale phase matching the current server time. The
 * GetDiscountPrice methods read both, so a price query can rewrite the stored times and sell type.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

using selneRo.Project.Assets.Scripts.Prop.GameProp;
using selneRo.Project.Assets.Scripts.Prop.GameProp.ConcreteProp;
using selneRo.Project.Assets.Scripts.Utility;
using CharactorDataDefine = xGameData.Charactor.CharactorDataDefine;
using GameProCmdDefine = xGame.Net.GameProtocol.GameProCmdDefine;
using ServerTime = selneRo.GameLogic.GameStrategy.ServerTime;
using StoreHelper = selneRo.GameLogic.GameHallLogic.StoreHelper;
using TimeHelper = selneRo.GameLogic.Helper.TimeHelper;
using UIStringHelper = selneRo.GameLogic.UILogic.UIStringHelper;
using UserData = selneRo.Project.Assets.Scripts.DataManager.UserData;

namespace selneRo.Project.Assets.Scripts.DataManager.Stroe
{
    public class StoreItem
    {
        /// <summary>
        /// Time-zone offset last added to the four stored times. It starts at 0, so the first read
        /// after loading adds any nonzero server offset.
        /// </summary>
        private int mOffsetTimeZone = 0;
        //活动时间记录
        private DateTime mBeginTime;
        private DateTime mEndTime;
        private DateTime mPresellBeginTime;
        private DateTime mPresellEndTime;
        //属性
        //购买物品类型
        public enum BelongingType
        {
            Hero = 1,
            Equipment = 2,
            Package = 3,
            Prop = 4,
            Skin = 5,
            Amulet = 11,
            Weapon = 12,
            Decoration = 13,    // 时装
            StorePackage = 21,
            DiscountStorePackage = 23,
            LuckyStorePackage = 25,
            RandomLeagueTick = 33,
            Cloud = 37,  //云游戏道具
            Other = 38,
            /// <summary>
            /// The spellings the store and hero screens use; inscriptions are the amulets.
            /// </summary>
            HERO = Hero,
            /// <summary>
            /// Aliases share the numeric value of the name they point to, so a byte read from the
            /// server matches every spelling of that value.
            /// </summary>
            BT_HERO = Hero,
            HeroSkin = Skin,
            SKIN = Skin,
            BT_HEROSKIN = Skin,
            HeroWeapon = Weapon,
            BT_NORUNE_WEAPON = Weapon,
            BT_EQUIP = Equipment,
            Inscription = Amulet,
            InscriptionBag = Amulet,
            HeadFrame = Decoration,
            DecorationTitle = Decoration,
        };
        //物品上架状态
        public enum OnSellType
        {
            /// <summary>
            /// The values are single bits, and the server byte can combine them. isOnSell tests
            /// only the OnSell bit.
            /// </summary>
            OffSell = 0x0,          // 不在售
            OnSell = 0x1,           // 在售
            NoShow = 0x2,           // 不显示
            Recommend = 0x4,        // 商城列表展示，物品图标右上角增加推荐角标
            /// <summary>
            /// The spelling the store page uses.
            /// </summary>
            ENABLE = OnSell,
        }

        //物品下架类型
        public enum OffSellType
        {
            FeastLimit = 1003,      // 节日限制
            ActivityLimit = 1004,   // 活动TE_UI_OFFSELL_TYPE
        }
        //物品限制类型
        public enum SellType
        {
            /// <summary>
            /// RestrictTime through DiscountG take the implicit values 1 to 5. The values 6, 7 and
            /// 11 have no name.
            /// </summary>
            Default = 0,            //正常出售
            RestrictTime,           //限定时间段出售
            Discount,               //双倍价格D&G货币类型
            NewSale,                //新品出售
            DiscountD,              //只对D出售
            DiscountG,              //只对G出售
            Presell = 8,            //预售
            Presell_Show = 9,       //预售，只可浏览
            Presell_Buy = 10,       //预售，可购买
            Hot = 12,                //热卖
            /// <summary>
            /// The spellings the store items use.
            /// </summary>
            SALE_DISCOUNT = Discount,
            SALE_NEW = NewSale,
            New = NewSale,
            SALE_TIME = RestrictTime,
            LimiteTime = RestrictTime,
        }
        //物品角标类型
        public enum Tag
        {
            None = 0,               // 不显示
            Recommond = 1,          // 推荐
            Hot = 2,                // 热销            
            New = 3,                // 新上架        
        }
        public const int MaxRareLevel = 5;
        /**
         * 物品全局ID(购物清单物品ID)
         * */
        public int ID { get; private set; }
        /**
         * 物品ID on server
         * */
        public int ItemID { get; private set; }
        /**
         * 物品上架状态
         * */
        public OnSellType OnSell { get; private set; }
        /**
         * 是否在售
         * */
        public bool isOnSell { get; private set; }
        /**
         * 下架原因
         * */
        //      服务器下发的itemDefine里的mutilID对应下架原因描述
        public string OffSellDesc { get; private set; }
        public int offsellDescID { get; private set; }
        //      服务器下发的ItemType
        /**
         * 物品类型
         * */
        public BelongingType Beloning { get; private set; }
        /**
         * 商店排序
         * */
        public int SequenceID { get; private set; }
        /**
         * TE_UI_SELL_TYPE
         * */     
        //特殊出售状态
        //限时  打折 出售 新品 热卖
        public SellType SellsType
        {
            get
            {
                // Each read can rewrite the stored sell type of a presale item, so the value can
                // change between reads as server time passes.
                UpdateSellType();
                return mSelllType;
            }
            private set
            {
                mSelllType = value;
            }
        }
        SellType mSelllType;
        
        /**
         * Tag
         * */
        public Tag ItemTag { get; private set; }
        /**
         * 单价1
         * */
        public UserData.USERDATETYPE ItemPriceType_1 { get; private set; }
        /**
         * 价格1 最大值:21亿!
         * */
        public int Price_1 { get; private set; }
        /**
         * 单价2
         * */
        public UserData.USERDATETYPE ItemPriceType_2 { get; private set; }
        /**
         * 价格2
         * */
        public int Price_2 { get; private set; }
        /**
         * 单价3
         * */
        public UserData.USERDATETYPE ItemPriceType_3 { get; private set; }
        /**
         * 价格3
         * */
        public int Price_3 { get; private set; }
        /**
         * 单人限制购入
         * */
        public int MaxBuy { get; private set; }
        /**
         * 折扣
         * */
        public float Discount { get; private set; }
        /**
         * 折扣与限时时间控制
         * */
        public DateTime BeginTime
        {
            get
            {
                // Reading any one time applies the pending offset to all four stored times.
                UpdateTime();
                return mBeginTime;
            }
            private set
            {
                mBeginTime = value;
            }
        }
        public DateTime EndTime
        {
            get
            {
                UpdateTime();
                return mEndTime;
            }
            private set
            {
                mEndTime = value;
            }
        }
        //预售时间
        public DateTime presellBeginTime
        {
            get
            {
                UpdateTime();
                return mPresellBeginTime;
            }
            private set
            {
                mPresellBeginTime = value;
            }
        }

        public DateTime presellEndTime
        {
            get
            {
                UpdateTime();
                return mPresellEndTime;
            }
            private set
            {                
                mPresellEndTime = value;
            }
        }

        /**概率高低,0-5，星级高低
         * */
        public int RareLevel { get; private set; }
        /// <summary>
        /// 限购类型
        /// </summary>
        public int buyLimitType { get; private set; }
        /// <summary>
        /// 限购数量
        /// </summary>
        public int buyLimitValue { get; private set; }
        /// <summary>
        /// 体验时间（英雄碎片，皮肤，时装
        /// </summary>
        public int tryoutTime { get; private set; }
        /// <summary>
        /// 套装类型
        /// </summary>
        public List<ItemSuitParam> suitList
        {
            // Returns the live backing list. The setter copies into that list, and a null value
            // just clears it.
            get { return mSuitList; }
            private set
            {
                mSuitList.Clear();
                if (value != null) mSuitList.AddRange(value);
            }
        }

        private List<ItemSuitParam> mSuitList = new List<ItemSuitParam>();

        /// <summary>
        /// 商城展示名称 -- 英雄碎片需要
        /// </summary>
        public string name { get; private set; }

        /// <summary>
        /// 取得PriceType_1 当前的价格(带折扣)
        /// </summary>
        /// <returns></returns>
        public int GetDiscountPrice_1()
        {
            int dp = 0;
            // The discount applies only when StoreHelper.HasExpire is true for BeginTime and false
            // for EndTime. It also needs a plain Discount sale, a DiscountD sale priced in
            // CHAR_CREDIT, a DiscountG sale priced in CHAR_GOLD, or a Presell_Buy sale.
            bool expire = StoreHelper.HasExpire(EndTime);
            bool nextisnow = StoreHelper.HasExpire(BeginTime);
            if (nextisnow && !expire)
            {
                if (SellsType == SellType.Discount ||
                   (SellsType == SellType.DiscountD && ItemPriceType_1 == UserData.USERDATETYPE.CHAR_CREDIT) ||
                   (SellsType == SellType.DiscountG && ItemPriceType_1 == UserData.USERDATETYPE.CHAR_GOLD) ||
                   (SellsType == SellType.Presell_Buy))
                {
                    // Example: Price_1 of 1000 with Discount 0.75 gives 750, and 999 gives
                    // FloorToInt(749.25) = 749. A negative product falls back to the full price.
                    dp = Mathf.FloorToInt((float)this.Price_1 * Discount);
                    if (dp < 0)
                        dp = this.Price_1;
                }
                else
                {
                    dp = this.Price_1;
                }
            }
            else
            {
                dp = this.Price_1;
            }
            return dp;

        }
        /// <summary>
        /// 取得PriceType_2 当前的价格(带折扣)
        /// </summary>
        /// <returns></returns>
        public int GetDiscountPrice_2()
        {
            int dp = 0;
            bool expire = StoreHelper.HasExpire(EndTime);
            bool nextisnow = StoreHelper.HasExpire(BeginTime);
            if (nextisnow && !expire)
            {
                // Same rule as the first price, except that Presell_Buy does not discount this
                // price.
                if (SellsType == SellType.Discount ||
                   (SellsType == SellType.DiscountD && ItemPriceType_2 == UserData.USERDATETYPE.CHAR_CREDIT) ||
                   (SellsType == SellType.DiscountG && ItemPriceType_2 == UserData.USERDATETYPE.CHAR_GOLD))
                {
                    dp = Mathf.FloorToInt((float)this.Price_2 * Discount);
                    if (dp < 0)
                        dp = this.Price_2;
                }
                else
                {
                    dp = this.Price_2;
                }
            }
            else
            {
                dp = this.Price_2;
            }
            return dp;
        }
        /// <summary>
        /// 取得PriceType_3 当前的价格(带折扣)
        /// </summary>
        /// <returns></returns>
        public int GetDiscountPrice_3()
        {
            int dp = 0;
            bool expire = StoreHelper.HasExpire(EndTime);
            bool nextisnow = StoreHelper.HasExpire(BeginTime);
            if (nextisnow && !expire)
            {
                // Same currency rule as the second price, and Presell_Buy is not discounted here
                // either.
                if (SellsType == SellType.Discount ||
                   (SellsType == SellType.DiscountD && ItemPriceType_3 == UserData.USERDATETYPE.CHAR_CREDIT) ||
                   (SellsType == SellType.DiscountG && ItemPriceType_3 == UserData.USERDATETYPE.CHAR_GOLD))
                {
                    dp = Mathf.FloorToInt((float)this.Price_3 * Discount);
                    if (dp < 0)
                        dp = this.Price_3;
                }
                else
                {
                    dp = this.Price_3;
                }
            }
            else
            {
                dp = this.Price_3;
            }
            return dp;
        }

        /// <summary>
        /// 从服务器加载商城道具
        /// </summary>
        /// <param name="mRev"></param>
        internal void LoadFromServer(Scripts.RemoteScript.BaseStructRev mRev)
        {
            // Fields are read in the exact order and widths the server writes them. Any reordering
            // shifts every later value.
            ID = mRev.ReadInt();
            ItemID = mRev.ReadInt();
            byte mSetStatus = mRev.ReadByte();
            OnSell = (OnSellType)mSetStatus;
            // Only the OnSell bit counts: status 0x5 (OnSell plus Recommend) gives true and 0x4
            // alone gives false. OnSell keeps the raw combined value.
            isOnSell = ((mSetStatus & (int)OnSellType.OnSell) == 1);

            offsellDescID = mRev.ReadInt();
            // The description text is looked up from the id at load time.
            OffSellDesc = UIStringHelper.GetUIStringInfo(offsellDescID);

            Beloning = (BelongingType)mRev.ReadByte();
            SequenceID = mRev.ReadInt();
            // Stored raw through the private setter. The presale phase is only worked out when
            // SellsType is read.
            SellsType = (SellType)mRev.ReadByte();
            ItemPriceType_1 = (UserData.USERDATETYPE)mRev.ReadInt();
            Price_1 = mRev.ReadInt();
            ItemPriceType_2 = (UserData.USERDATETYPE)mRev.ReadInt();
            Price_2 = mRev.ReadInt();

            int tempDiscount = mRev.ReadInt();
            // The server sends the discount in ten-thousandths, so 7500 becomes 0.75 and 10000
            // becomes 1.0, the full price.
            Discount = tempDiscount / 10000.0f;
            RareLevel = mRev.ReadShort();

            int tempSellStartDate = mRev.ReadInt();
            // Times are converted from server seconds here. The time-zone offset is added later,
            // on the first read of a time property.
            BeginTime = ServerTime.GetServerTimeFromSeconds(tempSellStartDate);
            int tempSellEndDate = mRev.ReadInt();
            EndTime = ServerTime.GetServerTimeFromSeconds(tempSellEndDate);

            int tempPresellBeginDate = mRev.ReadInt();
            presellBeginTime = ServerTime.GetServerTimeFromSeconds(tempPresellBeginDate);
            // The same local is reused for the presale end seconds.
            tempPresellBeginDate = mRev.ReadInt();
            presellEndTime = ServerTime.GetServerTimeFromSeconds(tempPresellBeginDate);

            // The third price comes after the time fields, not with the first two.
            ItemPriceType_3 = (UserData.USERDATETYPE)mRev.ReadInt();
            Price_3 = mRev.ReadInt();
            buyLimitType = mRev.ReadInt();
            buyLimitValue = mRev.ReadInt();
            MaxBuy = mRev.ReadInt();
            tryoutTime = mRev.ReadInt();
            string str = mRev.ReadBString();
            // An empty suit string converts to null, which the setter turns into an empty list.
            suitList = ConvertToSuitList(str);
            name = mRev.ReadBString();
        }

        /// <summary>
        /// 从云游戏道具加载商城道具
        /// </summary>
        /// <param name="info"></param>
        public void LoadFromCloudInfo(selneRo.GameLogic.Others.CloudSystem.CloudItemInfo info)
        {
            // Sets only the id, item id, belonging type and a credit price. Every other field
            // keeps its default or its value from an earlier load.
            ID = info.keyId;
            ItemID = info.itemId;
            Beloning = BelongingType.Cloud;
            ItemPriceType_1 = UserData.USERDATETYPE.CHAR_CREDIT;
            Price_1 = info.costUnit;            
        }

        /// <summary>
        /// 判断是否是云游戏道具
        /// </summary>
        /// <returns></returns>
        public bool isCloudItem()
        {
            return BelongingType.Cloud == Beloning;
        }

        private void UpdateTime()
        {
            // When the server offset differs from the last one applied, each time gets the current
            // offset added in hours and the offset is remembered. Repeated reads with an unchanged
            // offset therefore do not shift the times again.
            if (mOffsetTimeZone != ServerTime.offsetTimeZone)
            {
                mBeginTime = GetActivityOffsetTime(mBeginTime);
                mEndTime = GetActivityOffsetTime(mEndTime);
                mPresellBeginTime = GetActivityOffsetTime(mPresellBeginTime);
                mPresellEndTime = GetActivityOffsetTime(mPresellEndTime);
                mOffsetTimeZone = ServerTime.offsetTimeZone;
            }
        }

        private void UpdateSellType()
        {
            // Only presale types are re-evaluated, checked in order against the current server
            // time. Inside the presale window gives Presell, between presale end and sale begin
            // gives Presell_Show, and inside the sale window gives Presell_Buy. After EndTime
            // gives Default, which ends further updates because Default is not a presale type. If
            // no case matches, the type is left as it was.
            if (mSelllType == SellType.Presell ||
                mSelllType == SellType.Presell_Show ||
                mSelllType == SellType.Presell_Buy)
            {
                if (TimeHelper.IsInTime(ServerTime.CurServerTime, presellBeginTime, presellEndTime))
                {
                    mSelllType = SellType.Presell;
                }
                else if (TimeHelper.IsInTime(ServerTime.CurServerTime, presellEndTime, BeginTime))
                {
                    mSelllType = SellType.Presell_Show;
                }
                else if (TimeHelper.IsInTime(ServerTime.CurServerTime, BeginTime, EndTime))
                {
                    mSelllType = SellType.Presell_Buy;
                }
                else if (ServerTime.CurServerTime.CompareTo(EndTime) > 0)
                {
                    mSelllType = SellType.Default;
                }
            }
        }

        /// <summary>
        /// 转为服务器需要的本地时间
        /// </summary>
        /// <returns></returns>
        private DateTime GetActivityOffsetTime(DateTime time)
        {
            // offsetTimeZone is added as hours.
            return time.AddHours(ServerTime.offsetTimeZone);
        }

        /// <summary>
        /// 将服务器发送的套装配置解析参数list
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public static List<ItemSuitParam> ConvertToSuitList(string str)
        {
            // Null or empty input gives null rather than an empty list.
            if (string.IsNullOrEmpty(str))
                return null;

            List<ItemSuitParam> _return = new List<ItemSuitParam>();
            // Example: "1001_2_3600_50|1002_1" gives two entries. The first has item 1001, count
            // 2, limited time 3600 and return price 50. The second has item 1002 and count 1, with
            // no later fields set.
            var items = str.Split('|'); // 每一个套装

            if (items != null)
            {
                for (int i = 0, count = items.Length; i < count; ++i)
                {
                    var param = items[i].Split('_');//每一个套装的参数，道具ID，道具数量，自动回收时间和回收价格

                    if (param != null)
                    {
                        int itemID = 0, itemCount = 0, limitedTime = 0, returnPrice = 0;
                        // A group whose first part is not an integer is dropped. Later parts that
                        // are missing or fail to parse are simply not assigned.
                        if(param.Length > 0 && int.TryParse(param[0], out itemID))
                        {
                            ItemSuitParam data = new ItemSuitParam();
                            data.itemID = itemID;
                            if (param.Length > 1 && int.TryParse(param[1], out itemCount))
                                data.itemCount = itemCount;
                            if (param.Length > 2 && int.TryParse(param[2], out limitedTime))
                                data.limitedTime = limitedTime;
                            if (param.Length > 3 && int.TryParse(param[3], out returnPrice))
                                data.returnPrice = returnPrice;
                            _return.Add(data);
                        }
                    }
                }
            }
            return _return;
        }
    }
}
