/*
 * Parses one BattleShopItem row into a ShopItemData. LoadFromXml returns false for a row without
 * an ID, and BattleShopItemDataMgr drops such rows. A valid row fills prices, tags, non-recommend
 * cases and class and subclass lists from its attributes. Name and Description start empty; the
 * manager copies them from the ShopItemDataString parsed for the same ID. GetItemProp fetches the
 * matching battle prop from BattlePropManager by ID and caches it. The nested enums are the types
 * that price lookups and the Class and SubClass integers map to.
 */
namespace selneRo.Project.Assets.Scripts.DataManager.Item
{
    using System;
    using System.Collections.Generic;
    using System.Xml;
    using selneRo.Project.Assets.Scripts.Prop.GameProp;
    using selneRo.Project.Assets.Scripts.Prop.GameProp.ConcreteProp;
    using xGameUtility;
    using xGameUtility.Helper;

    /// <summary>
    /// One purchasable battle item parsed from a BattleShopItem row; the name and description are
    /// filled in later by the manager.
    /// </summary>
    public class ShopItemData : IDisposable
    {
        /// <summary>
        /// Index i holds attribute Tag(i+1), which is the mapping GetTagByLevel uses to turn a
        /// 1-based level into an index.
        /// </summary>
        private List<int> m_listTag = new List<int>();
        private List<ShopItemClass> m_listItemClass = new List<ShopItemClass>();
        private List<ShopItemSubClass> m_listItemSubClass = new List<ShopItemSubClass>();
        /// <summary>
        /// Rebuilt from NonRcmdCase on each LoadFromXml and handed out as the same instance by
        /// NonRcmdCaseList.
        /// </summary>
        private List<int> m_nonRcmdCaseList = new List<int>();
        /// <summary>
        /// Cache for GetItemProp; Dispose resets it to null, so the next call looks the prop up
        /// again.
        /// </summary>
        private AbstractProp m_propData;

        /// <summary>
        /// Unknown price types give 0.
        /// </summary>
        public int GetBuyPrice(ItemPriceType priceType)
        {
            ItemPriceType type = priceType;
            if (type == ItemPriceType.Gold)
            {
                return this.BuyGoldPrice;
            }
            if (type == ItemPriceType.Diamond)
            {
                return this.BuyDiamondPrice;
            }
            // Only Buy* prices are chosen here; the Sell* properties are never returned by this
            // method.
            if (type != ItemPriceType.GodPower)
            {
                return 0;
            }
            return this.BuyGodPowerPrice;
        }

        /// <summary>
        /// Levels are 1-based: with three tags, level 1 gives Tag1 and level 3 gives Tag3; 0, 4 or
        /// more give -1.
        /// </summary>
        public int GetTagByLevel(int Level)
        {
            // Level < Count + 1 means Level <= Count, so the index stays in 0..Count-1; with no
            // tags every level gives -1.
            if ((Level < (this.m_listTag.Count + 1)) && (Level > 0))
            {
                return this.m_listTag[Level - 1];
            }
            return -1;
        }

        /// <summary>
        /// The view is read-only, so callers cannot add or remove tags through it.
        /// </summary>
        public IList<int> GetTagList()
        {
            return this.m_listTag.AsReadOnly();
        }

        public bool IsClass(ShopItemClass type)
        {
            // Linear search; an item listed twice under the same class still gives a plain true.
            return (this.m_listItemClass.FindIndex(cur => cur == type) != -1);
        }

        public bool IsSubClass(ShopItemSubClass type)
        {
            return (this.m_listItemSubClass.FindIndex(cur => cur == type) != -1);
        }

        public bool LoadFromXml(XmlNode node)
        {
            // An ID of 0 or a missing ID rejects the row before any other field is touched.
            this.ID = XMLDataHelper.Parse(node, "ID", 0);
            if (this.ID == 0)
            {
                return false;
            }
            // Reset here so a row with no string entry keeps empty text instead of values from an
            // earlier load.
            this.Name = string.Empty;
            this.Description = string.Empty;
            this.Location = XMLDataHelper.Parse(node, "Location", 0);
            this.BuyGoldPrice = XMLDataHelper.Parse(node, "BattleMoneyBuy", 0);
            this.SellGoldPrice = XMLDataHelper.Parse(node, "BattleMoneySell", 0);
            this.BuyDiamondPrice = XMLDataHelper.Parse(node, "BattleDiamondBuy", 0);
            this.SellDiamondPrice = XMLDataHelper.Parse(node, "BattleDiamondSell", 0);
            this.BuyGodPowerPrice = XMLDataHelper.Parse(node, "GodPowerBuy", 0);
            this.SellGodPowerPrice = XMLDataHelper.Parse(node, "GodPowerSell", 0);
            // Only the exact value 1 sets the flag; 2 or -1 give false.
            this.IsSupperItem = 1 == (XMLDataHelper.Parse(node, "IsSupperItem", 0));
            this.FrameIcon = XMLDataHelper.Parse(node, "FrameIcon", string.Empty);
            string str = XMLDataHelper.Parse(node, "NonRcmdCase", string.Empty);
            this.Row = XMLDataHelper.Parse(node, "row", 0);
            // Cleared before filling so that loading again replaces the list instead of extending
            // it.
            this.m_nonRcmdCaseList.Clear();
            // NonRcmdCase is a '|'-separated list; entries that are not integers are dropped, so
            // "3|x|5" gives [3, 5].
            if (!str.Equals(string.Empty))
            {
                string[] strArray = str.Split(new char[] { '|' });
                if (strArray != null)
                {
                    // TryParse overwrites result on each pass, including with 0 on failure, but a
                    // value is added only when parsing succeeds.
                    int result = 0;
                    for (int j = 0; j < strArray.Length; j++)
                    {
                        // An empty entry from a trailing or doubled separator, as in "3||5|",
                        // fails to parse and is dropped.
                        if (int.TryParse(strArray[j], out result))
                        {
                            this.m_nonRcmdCaseList.Add(result);
                        }
                    }
                }
            }
            // Clearing first lets Tag indices restart at Tag1 on a reload.
            this.m_listTag.Clear();
            int tagIndex = 0;
            string attribute = string.Format("Tag{0}", tagIndex + 1);
            // Tags are read from Tag1 upward until the first missing index; a 0 value is kept,
            // unlike recipe components.
            while (node.Attributes[attribute] != null)
            {
                int item = XMLDataHelper.Parse(node, attribute, 0);
                this.m_listTag.Add(item);
                tagIndex++;
                attribute = string.Format("Tag{0}", tagIndex + 1);
            }
            // Class and SubClass are '|'-separated integers cast without range checks; a bad entry
            // is logged and skipped.
            string classListText = XMLDataHelper.Parse(node, "Class", string.Empty);
            if (classListText != string.Empty)
            {
                // Unlike the tag list, the class lists are not cleared here, so reloading the same
                // object appends duplicates.
                string[] classIds = classListText.Split(new char[] { '|' });
                for (int k = 0; k < classIds.Length; k++)
                {
                    try
                    {
                        // int.Parse throws on text that is not an integer, and the catch below
                        // handles it; for example, "300|abc|600" adds Attack and Consumable and
                        // logs one error. An integer with no named value, such as 250, is still
                        // added.
                        ShopItemClass item = (ShopItemClass) int.Parse(classIds[k]);
                        this.m_listItemClass.Add(item);
                    }
                    catch (Exception exception)
                    {
                        DevDebug.LogError(string.Format("读取 {0} 战场道具 class 字段 失败 {1}", this.ID, exception));
                    }
                }
            }
            // The same text variable is reused for SubClass, and the same split, parse and log
            // rules apply.
            classListText = XMLDataHelper.Parse(node, "SubClass", string.Empty);
            if (classListText != string.Empty)
            {
                string[] subClassIds = classListText.Split(new char[] { '|' });
                for (int m = 0; m < subClassIds.Length; m++)
                {
                    try
                    {
                        // For example, "7|16" adds ShopItemSubClass_AD and ShopItemSubClass_Shoes,
                        // because 0x10 is 16.
                        ShopItemSubClass item = (ShopItemSubClass) int.Parse(subClassIds[m]);
                        this.m_listItemSubClass.Add(item);
                    }
                    catch (Exception exception2)
                    {
                        DevDebug.LogError(string.Format("读取 {0} 战场道具 sub class 字段 失败 {1}", this.ID, exception2));
                    }
                }
            }
            // Class or SubClass failures never reject the row; any row with a nonzero ID returns
            // true.
            return true;
        }

        public void Dispose()
        {
            // Only the tags and the prop cache are reset; the class, subclass and NonRcmdCase
            // lists keep their contents.
            this.m_listTag.Clear();
            this.m_propData = null;
        }

        /// <summary>
        /// The prop is looked up once and cached; a null result is looked up again on the next
        /// call.
        /// </summary>
        public AbstractProp GetItemProp()
        {
            if (this.m_propData == null)
            {
                // The lookup uses the shop row's own ID, so a shop item and its prop share one ID
                // space.
                this.m_propData = TSingleton<BattlePropManager>.GetInstance().GetData(this.ID);
            }
            return this.m_propData;
        }
        /// <summary>
        /// Set only by LoadFromXml; BattleShopItemDataMgr also uses it as the key into the string
        /// dictionary.
        /// </summary>
        public int ID { get; private set; }

        public int Row { get; private set; }

        public int Location { get; private set; }

        /// <summary>
        /// The price setters are public, so GetBuyPrice reports whatever value was last assigned,
        /// not necessarily the loaded one.
        /// </summary>
        public int BuyGoldPrice { get; set; }

        public int SellGoldPrice { get; set; }

        public int BuyDiamondPrice { get; set; }

        public int SellDiamondPrice { get; set; }

        public int BuyGodPowerPrice { get; set; }

        public int SellGodPowerPrice { get; set; }

        public bool IsSupperItem { get; private set; }

        public string FrameIcon { get; private set; }

        /// <summary>
        /// Returns the live list, so callers can change it.
        /// </summary>
        public List<int> NonRcmdCaseList
        {
            get
            {
                return this.m_nonRcmdCaseList;
            }
        }

        /// <summary>
        /// Equals the highest level that GetTagByLevel accepts.
        /// </summary>
        public int MaxTagLevel
        {
            get
            {
                return this.m_listTag.Count;
            }
        }

        /// <summary>
        /// Assigned by BattleShopItemDataMgr from ShopItemDataString.Name when a string row shares
        /// this ID.
        /// </summary>
        public string Name { get; set; }

        public string Description { get; set; }

        public IList<ShopItemClass> ClassList
        {
            get
            {
                return this.m_listItemClass.AsReadOnly();
            }
        }

        public IList<ShopItemSubClass> SubClassList
        {
            get
            {
                return this.m_listItemSubClass.AsReadOnly();
            }
        }

        /// <summary>
        /// TAG_MIN and TAG_MAX alias the first and last real values, so they must change with any
        /// added tag.
        /// </summary>
        public enum ITEM_SHOP_SUB_TAG
        {
            TAG_1 = 1,
            TAG_2 = 2,
            TAG_3 = 3,
            TAG_MAX = 3,
            TAG_MIN = 1
        }

        public enum ITEM_SHOP_TAG
        {
            TAG_AD = 1,
            TAG_AP = 2,
            TAG_DEFENSE = 3,
            TAG_MAX = 3,
            TAG_MIN = 1
        }

        /// <summary>
        /// Implicit values 0, 1 and 2; GetBuyPrice maps each to its Buy* property.
        /// </summary>
        public enum ItemPriceType
        {
            Gold,
            Diamond,
            GodPower
        }

        /// <summary>
        /// Values are spaced by 100; ShopItemClass_Max is one past the largest.
        /// </summary>
        public enum ShopItemClass
        {
            /// <summary>
            /// The aliases below share these values, so converting a value such as 300 to text may
            /// give either the long or the short name.
            /// </summary>
            ShopItemClass_Attack = 300,
            ShopItemClass_Consumable = 600,
            ShopItemClass_Def = 200,
            ShopItemClass_Magic = 400,
            ShopItemClass_Max = 601,
            ShopItemClass_None = 0,
            ShopItemClass_Recommond = 100,
            ShopItemClass_Speed = 500,
            /// <summary>
            /// The spellings the battle shop uses.
            /// </summary>
            Recommend = ShopItemClass_Recommond,
            Attack = ShopItemClass_Attack,
            Magic = ShopItemClass_Magic,
            Defense = ShopItemClass_Def,
            Walk = ShopItemClass_Speed,
            BloodPool = ShopItemClass_Consumable,
        }

        public enum ShopItemSubClass
        {
            /// <summary>
            /// The values run from 0 to 17 with no gaps; 0x10 is 16 and 0x11 is 17.
            /// </summary>
            ShopItemSubClass_AD = 7,
            ShopItemSubClass_AP = 11,
            ShopItemSubClass_AttackSpeed = 9,
            ShopItemSubClass_CD = 12,
            ShopItemSubClass_CriAttack = 8,
            ShopItemSubClass_Defence = 3,
            ShopItemSubClass_HP = 2,
            ShopItemSubClass_HPRecover = 5,
            ShopItemSubClass_HPSteal = 10,
            ShopItemSubClass_MagicDef = 4,
            ShopItemSubClass_MagicHPSteal = 13,
            ShopItemSubClass_MP = 14,
            ShopItemSubClass_MPRecover = 15,
            ShopItemSubClass_None = 0,
            ShopItemSubClass_Others = 0x11,
            ShopItemSubClass_Recommond = 1,
            ShopItemSubClass_Shoes = 0x10,
            ShopItemSubClass_Toughness = 6
        }
    }

    /// <summary>
    /// One row of the language string file for battle shop items; its Des becomes the item's
    /// Description.
    /// </summary>
    public class ShopItemDataString
    {
        public ShopItemDataString(XmlNode node)
        {
            // A missing Name or Des attribute is read with an empty-string default, which is what
            // the item then shows.
            this.ID = XMLDataHelper.Parse(node, "ID", 0);
            this.Name = XMLDataHelper.Parse(node, "Name", string.Empty);
            this.Des = XMLDataHelper.Parse(node, "Des", string.Empty);
        }

        public int ID { get; set; }

        public string Name { get; set; }

        public string Des { get; set; }
    }
}
