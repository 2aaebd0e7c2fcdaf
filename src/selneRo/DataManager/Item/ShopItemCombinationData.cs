/*
 * Loads item combination recipes from "configs/Combination" and links each item to the results it
 * can be combined into. Each ShopItemCombinationData reads its own ID and a run of Com1, Com2, …
 * ingredient IDs. After every entry is loaded, the manager calls Init on each one. Init uses the
 * manager's filter iterator to collect the IDs of all entries that list this entry as an
 * ingredient, so loading must finish before the Init pass.
 */
namespace selneRo.DataManager.Item
{
    using System;
    using System.Collections.Generic;
    using System.Xml;
    using selneRo.Generic.Assets.Scripts.Utility;
    using xGameUtility;
    using xGameUtility.Helper;

    public class ShopItemCombinationData : IDisposable
    {
        /// <summary>
        /// The reverse index: IDs of the entries whose ingredient list contains this entry's ID. It
        /// is filled by Init.
        /// </summary>
        private List<int> m_listCanCombin;
        /// <summary>
        /// Ingredient IDs from the Com attributes, in attribute order, with zeros left out.
        /// </summary>
        private List<int> m_listCombs;

        protected ShopItemCombinationData()
        {
            this.m_listCombs = new List<int>();
            this.m_listCanCombin = new List<int>();
        }

        public ShopItemCombinationData(XmlNode node)
        {
            this.m_listCombs = new List<int>();
            this.m_listCanCombin = new List<int>();
            this._LoadFromXMLNode(node);
        }

        public void Dispose()
        {
            this.m_listCanCombin.Clear();
            this.m_listCombs.Clear();
        }

        internal void Init(ShopItemCombinationDataMgr mgr)
        {
            // The filter accepts an entry when this ID appears anywhere in that entry's
            // ingredients. For example, if entry 300 has Com1=100 and Com2=200, entry 100 and
            // entry 200 both gain 300 in CanCombin.
            using (IEnumerator<ShopItemCombinationData> enumerator = mgr.GetDataByFilter(delegate (ShopItemCombinationData data) {
                if (data.m_listCombs.Count < 1)
                {
                    return false;
                }
                if (data.m_listCombs.FindIndex(id => id == this.ID) == -1)
                {
                    return false;
                }
                return true;
            }))
            {
                while (enumerator.MoveNext())
                {
                    // Each matching entry is added once, even if it lists this ID as an ingredient
                    // more than once.
                    this.m_listCanCombin.Add(enumerator.Current.ID);
                }
            }
        }

        private void _LoadFromXMLNode(XmlNode node)
        {
            if (node != null)
            {
                this.ID = XMLDataHelper.Parse(node, "ID", 0);
                int comIndex = 1;
                string attribute = string.Format("{0}{1}", "Com", comIndex);
                // Reading stops at the first missing ComN attribute, so with Com1, Com2 and Com4
                // present, Com4 is never read. A ComN whose value is 0 is skipped, but the scan
                // goes on to the next index.
                while (node.Attributes[attribute] != null)
                {
                    int item = XMLDataHelper.Parse(node, attribute, 0);
                    if (item != 0)
                    {
                        this.m_listCombs.Add(item);
                    }
                    comIndex++;
                    attribute = string.Format("{0}{1}", "Com", comIndex);
                }
            }
        }

        public int ID { get; private set; }

        public IList<int> CanCombin
        {
            get
            {
                // Returns a read-only wrapper over the live list rather than a copy.
                return this.m_listCanCombin.AsReadOnly();
            }
        }

        public IList<int> CombinItems
        {
            get
            {
                return this.m_listCombs.AsReadOnly();
            }
        }
    }

    public class ShopItemCombinationDataMgr : TSingleton<ShopItemCombinationDataMgr>, IDisposable
    {
        private List<ShopItemCombinationData> m_listItems = new List<ShopItemCombinationData>();

        public ShopItemCombinationDataMgr()
        {
            this.Init();
        }

        public void Dispose()
        {
            for (int i = 0; i < this.m_listItems.Count; i++)
            {
                this.m_listItems[i].Dispose();
            }
            this.m_listItems.Clear();
        }

        /// <summary>
        /// A lazy iterator: the filter runs only as MoveNext advances, and the list count is read
        /// again at each step.
        /// </summary>
        public IEnumerator<ShopItemCombinationData> GetDataByFilter(TGetDataByFilter filter)
        {
            int IE = 0;
            while (IE < this.m_listItems.Count)
            {
                if (filter(this.m_listItems[IE]))
                {
                    yield return this.m_listItems[IE];
                }
                IE++;
            }
        }

        public ShopItemCombinationData GetDateByID(int id)
        {
            ShopItemCombinationData[] listItems = this.m_listItems.ToArray();
            // Returns the first entry with this ID, or null when there is none.
            return Array.Find<ShopItemCombinationData>(listItems, data => data.ID == id);
        }

        public void Init()
        {
            this._Init();
        }

        private bool _Init()
        {
            XmlNodeList list = AssetFileReader.LoadConfigXmlNodeList("configs/Combination", "xml");
            if (list == null)
            {
                return false;
            }
            // Every entry must be loaded before any Init call, because each Init scans the whole
            // list.
            bool isLoaded = this._LoadFromXML(list[0]);
            for (int i = 0; i < this.m_listItems.Count; i++)
            {
                this.m_listItems[i].Init(this);
            }
            return isLoaded;
        }

        private bool _LoadFromXML(XmlNode rootNode)
        {
            // The list is cleared first, so a reload replaces the old entries instead of adding to
            // them.
            this.m_listItems.Clear();
            XmlNodeList childNodes = rootNode.ChildNodes;
            for (int i = 0; i < childNodes.Count; i++)
            {
                ShopItemCombinationData item = new ShopItemCombinationData(childNodes[i]);
                this.m_listItems.Add(item);
            }
            return true;
        }

        public int GetParent(int id)
        {
            ShopItemCombinationData[] listItems = this.m_listItems.ToArray();
            // Returns the ID of the first entry, in file order, whose ingredients include this ID,
            // or -1 when no entry does.
            ShopItemCombinationData data = Array.Find<ShopItemCombinationData>(listItems, dt => dt.CombinItems.Contains(id));
            if (data != null)
            {
                return data.ID;
            }
            return -1;
        }

        public bool GetChild(int id)
        {
            // The id must belong to a loaded entry, because the result of GetDateByID is used
            // without a null check.
            ShopItemCombinationData dateByID = this.GetDateByID(id);
            return (dateByID.CanCombin.Count > 0);
        }

        public delegate bool TGetDataByFilter(ShopItemCombinationData arg0);
    }
}
