/*
 * Loads battle shop items, their localized text, and treasure box definitions from XML configs.
 * BattleShopItemDataMgr first reads a per-language string table, then reads
 * "configs/BattleShopItem" and copies each item's name and description from the table by ID.
 * LoadExData can fill a second item list from another file, and GetList(true) prefers that list
 * whenever it is non-empty. BoxDataManager reads "configs/Box" into BoxData objects, each with a
 * list of item, ratio and count triples.
 */
namespace selneRo.Project.Assets.Scripts.DataManager.Item
{
    using System;
    using System.Collections.Generic;
    using System.Xml;
    using selneRo.Generic.Assets.Scripts.Utility;
    using xGameUtility;
    using xGameUtility.Helper;

    public class BattleShopItemDataMgr : TSingleton<BattleShopItemDataMgr>, IDisposable
    {
        /// <summary>
        /// Set only after the base item list has loaded and cleared by Dispose, so GetList can load
        /// the base list lazily.
        /// </summary>
        private bool m_bInit;
        private List<ShopItemData> m_listDatas = new List<ShopItemData>();
        private List<ShopItemData> m_listDatasEx = new List<ShopItemData>();
        /// <summary>
        /// Localized name and description by item ID. The first node loaded for an ID wins.
        /// </summary>
        private Dictionary<int, ShopItemDataString> m_listDatasString = new Dictionary<int, ShopItemDataString>();

        public BattleShopItemDataMgr()
        {
            this.Init();
        }

        public bool Init()
        {
            if (!this.m_bInit)
            {
                string curLanguageName = TSingleton<LanguageManager>.GetInstance().GetCurLanguageName();
                // For a language name of "en", the path becomes
                // "configs/en/BattleShopItem_Str_en".
                XmlNodeList list = AssetFileReader.LoadConfigXmlNodeList("configs/" + curLanguageName + "/BattleShopItem_Str_" + curLanguageName, "xml");
                // The string table is optional. Without it, items keep whatever Name and
                // Description their own XML gave them.
                if (list != null)
                {
                    this._LoadStringXML(list[0]);
                }
                XmlNodeList itemNodeList = AssetFileReader.LoadConfigXmlNodeList("configs/BattleShopItem", "xml");
                if (itemNodeList == null)
                {
                    // On failure m_bInit stays false, so the next GetList call tries to load
                    // again.
                    return false;
                }
                // The string table has to be loaded before this call, because names are merged
                // while the items are parsed.
                return this._LoadFromXML(itemNodeList[0], false);
            }
            return true;
        }

        private void _LoadStringXML(XmlNode rootNode)
        {
            XmlNodeList childNodes = rootNode.ChildNodes;
            for (int i = 0; i < childNodes.Count; i++)
            {
                if (childNodes[i].Attributes["ID"] != null)
                {
                    // Convert.ToInt32 throws when the ID attribute is not a valid integer.
                    int key = Convert.ToInt32(childNodes[i].Attributes["ID"].Value);
                    if (!this.m_listDatasString.ContainsKey(key))
                    {
                        this.m_listDatasString.Add(key, new ShopItemDataString(childNodes[i]));
                    }
                }
            }
        }

        private bool _LoadFromXML(XmlNode rootNode, bool bEx = false)
        {
            // The base list is not cleared here, unlike the extra list, so repeated base loads
            // append to it. Init's m_bInit guard prevents that.
            List<ShopItemData> list = this.m_listDatas;
            if (bEx)
            {
                this.m_listDatasEx.Clear();
                list = this.m_listDatasEx;
            }
            XmlNodeList childNodes = rootNode.ChildNodes;
            for (int i = 0; i < childNodes.Count; i++)
            {
                ShopItemData item = new ShopItemData();
                // Nodes for which ShopItemData.LoadFromXml returns false are dropped.
                if (item.LoadFromXml(childNodes[i]))
                {
                    if (this.m_listDatasString.ContainsKey(item.ID))
                    {
                        item.Name = this.m_listDatasString[item.ID].Name;
                        item.Description = this.m_listDatasString[item.ID].Des;
                    }
                    list.Add(item);
                }
            }
            // Only the base list sets m_bInit, so after Dispose extra data does not stop GetList
            // from reloading the base list.
            if (!bEx)
            {
                this.m_bInit = true;
            }
            return true;
        }

        public List<ShopItemData> GetList(bool bEx = false)
        {
            if (!this.m_bInit)
            {
                this.Init();
            }
            // The extra list is used only when it is requested and holds at least one item;
            // otherwise the base list is returned.
            if (bEx && (this.m_listDatasEx.Count > 0))
            {
                return this.m_listDatasEx;
            }
            // Returns the live list, not a copy.
            return this.m_listDatas;
        }

        public bool LoadExData(string strFile)
        {
            XmlNodeList list = AssetFileReader.LoadConfigXmlNodeList(string.Format("configs/{0}_BattleShopItem", strFile), "xml");
            if (list == null)
            {
                return false;
            }
            // Replaces any earlier extra list, and reuses the string table loaded for the base
            // items.
            return this._LoadFromXML(list[0], true);
        }

        /// <summary>
        /// Also drops the extra list and the string table, which Init reloads; the extra list is
        /// not reloaded.
        /// </summary>
        public bool ReInit()
        {
            this.Dispose();
            return this.Init();
        }

        public void RemoveExData()
        {
            this.m_listDatasEx.Clear();
        }

        public void Dispose()
        {
            this.m_bInit = false;
            this.m_listDatas.Clear();
            this.m_listDatasEx.Clear();
            this.m_listDatasString.Clear();
        }
    }

    [Serializable]
    public class BoxItemData
    {
        public readonly int ItemID;
        public readonly int Ratio;
        public readonly int Count;

        protected BoxItemData()
        {
            this.ItemID = 0;
            this.Ratio = 0;
            this.Count = 0;
        }

        /// <summary>
        /// The chained constructor runs first and sets every field to 0, then this body sets the
        /// real values.
        /// </summary>
        public BoxItemData(int iItemID, int iRatio, int iCount) : this()
        {
            this.ItemID = iItemID;
            this.Ratio = iRatio;
            this.Count = iCount;
        }
    }

    [Serializable]
    public class BoxData : IDisposable
    {
        public readonly int DotMax;
        public readonly int DotMin;
        public readonly int ID;
        private List<BoxItemData> m_listItems = new List<BoxItemData>();
        public readonly int MaoeyMax;
        public readonly int MoneyMin;
        public readonly EBoxRatioType RatioType;
        public readonly string strMdl;

        protected BoxData()
        {
        }

        public BoxData(XmlNode initNode)
        {
            this.ID = XMLDataHelper.Parse(initNode, "ID", 0);
            // Reads ProClass, which defaults to 1 when missing, and casts it to the ratio type.
            this.RatioType = (EBoxRatioType) XMLDataHelper.Parse(initNode, "ProClass", 1);
            this.MoneyMin = XMLDataHelper.Parse(initNode, "Gold_Min", 0);
            this.MaoeyMax = XMLDataHelper.Parse(initNode, "Gold_Max", 0);
            this.DotMin = XMLDataHelper.Parse(initNode, "Dot_Min", 0);
            this.DotMax = XMLDataHelper.Parse(initNode, "Dot_Max", 0);
            // Reads Item1, Item1Pro and Item1Count, then Item2, and so on, stopping at the first
            // index that lacks any of the three. An item ID of 0 is skipped, but reading continues
            // with the next index.
            for (int i = 1; true; i++)
            {
                string attribute1 = string.Format("Item{0}", i);
                string attribute2 = string.Format("Item{0}Pro", i);
                string attribute3 = string.Format("Item{0}Count", i);
                if ((initNode.Attributes[attribute1] == null) || ((initNode.Attributes[attribute2] == null) || (initNode.Attributes[attribute3] == null)))
                {
                    break;
                }
                int iItemID = XMLDataHelper.Parse(initNode, attribute1, 0);
                if (iItemID != 0)
                {
                    BoxItemData item = new BoxItemData(iItemID, XMLDataHelper.Parse(initNode, attribute2, 0), XMLDataHelper.Parse(initNode, attribute3, 0));
                    this.m_listItems.Add(item);
                }
            }
            // Read after the item loop; an empty string when there is no Model attribute.
            this.strMdl = XMLDataHelper.Parse(initNode, "Model", string.Empty);
        }

        public void Dispose()
        {
            this.m_listItems.Clear();
        }

        public int ItemCount
        {
            get
            {
                return this.m_listItems.Count;
            }
        }

        public BoxItemData this[int index]
        {
            get
            {
                // An index at or past the item count gives null. A negative index still reaches
                // the list, which throws ArgumentOutOfRangeException.
                if (index >= this.m_listItems.Count)
                {
                    return null;
                }
                return this.m_listItems[index];
            }
        }
    }

    public class BoxDataManager : TSingleton<BoxDataManager>, IDisposable
    {
        private List<BoxData> m_listDatas = new List<BoxData>();

        public BoxDataManager()
        {
            this._Init();
        }

        public void Dispose()
        {
            for (int i = 0; i < this.m_listDatas.Count; i++)
            {
                this.m_listDatas[i].Dispose();
            }
            this.m_listDatas.Clear();
        }

        public BoxData GetData(int ID)
        {
            BoxData[] listDatas = this.m_listDatas.ToArray();
            // Returns the first box with this ID, or null when there is none.
            return Array.Find<BoxData>(listDatas, data => data.ID == ID);
        }

        private void _Init()
        {
            // Loads only while the list is empty, so it cannot add duplicates. It is called only
            // from the constructor, so nothing reloads after Dispose.
            if (this.m_listDatas.Count <= 0)
            {
                XmlNodeList list = AssetFileReader.LoadConfigXmlNodeList("configs/Box", "xml");
                if (list != null)
                {
                    XmlNodeList childNodes = list[0].ChildNodes;
                    for (int i = 0; i < childNodes.Count; i++)
                    {
                        // Child nodes without an ID attribute are skipped.
                        if (childNodes[i].Attributes["ID"] != null)
                        {
                            BoxData item = new BoxData(childNodes[i]);
                            this.m_listDatas.Add(item);
                        }
                    }
                }
            }
        }
    }
}
