/*
 * Loads per-map battle shop display lists from XML config files and answers lookups against them.
 * BattleShopShowListMgr reads "configs/BattleShopShowList_{map}" and keeps one BattleShowList for
 * each top-level node, keyed by that node's ID attribute. Its constructor loads the file for
 * LevelInfoManager's target map, and GetMapBattleShowList loads another map's file when the
 * requested map ID is not yet a key. Each BattleShowList holds the BattleShowListData entries of
 * its node and searches them by item type and hero, or by item ID and hero.
 */
namespace selneRo.DataManager.Item
{
    using System;
    using System.Collections.Generic;
    using System.Xml;
    using selneRo.Generic.Assets.Scripts.Utility;
    using selneRo.Project.Assets.Scripts.DataManager.Item;
    using selneRo.Project.Assets.Scripts.LevelScript.LevelConfig;
    using selneRo.Project.UIScript;
    using xGameUtility;
    using xGameUtility.Helper;

    /// <summary>
    /// Holds the display entries read from one class node, in file order.
    /// </summary>
    public class BattleShowList : IDisposable
    {
        /// <summary>
        /// A list despite its name: entries stay in XML order, so each Array.Find lookup returns
        /// the earliest matching entry in the file.
        /// </summary>
        private List<BattleShowListData> m_dicDatas = new List<BattleShowListData>();

        public BattleShowList()
        {
        }

        public void Dispose()
        {
            foreach (BattleShowListData datas in this.m_dicDatas)
            {
                datas.Dispose();
            }
            this.m_dicDatas.Clear();
        }

        /// <summary>
        /// First asks PrepareBattleManager for a list that matches the current map's type and the
        /// hero. It falls back to this object's own entries only when that call gives null or a
        /// list with zero lines.
        /// </summary>
        public BattleShowListData GetPrepareBattleShowListData(ShopItemData.ShopItemClass type, int belongHeroID)
        {
            BattleShowListData showListData = TSingleton<PrepareBattleManager>.GetInstance().GetPrepareBattleShowListData(TSingleton<PrepareBattleManager>.GetInstance().GetTypeByMapId(TSingleton<LevelInfoManager>.GetInstance().CurrentMapID), belongHeroID);
            if ((showListData == null) || (showListData.LineCount == 0))
            {
                BattleShowListData[] dictDatas = this.m_dicDatas.ToArray();
                // Searches a snapshot array and returns the first entry matching both type and
                // hero, or null if none matches.
                return Array.Find<BattleShowListData>(dictDatas, item => (item.belongItemType == type) && (item.belongHeroID == belongHeroID));
            }
            return showListData;
        }

        public BattleShowListData GetShowListData(ShopItemData.ShopItemClass type, int belongHeroID)
        {
            BattleShowListData[] dictDatas = this.m_dicDatas.ToArray();
            return Array.Find<BattleShowListData>(dictDatas, item => (item.belongItemType == type) && (item.belongHeroID == belongHeroID));
        }

        public BattleShowListData GetShowListDataByID(int itemID, int belongHeroID)
        {
            BattleShowListData[] dictDatas = this.m_dicDatas.ToArray();
            // DataByItemID acts as the per-entry test, so the result is the first entry for this
            // hero that reports the item.
            return Array.Find<BattleShowListData>(dictDatas, item => item.DataByItemID(itemID) && (item.belongHeroID == belongHeroID));
        }

        /// <summary>
        /// Returns false for an empty list; otherwise stops at the first entry that holds the item.
        /// </summary>
        public bool HasItemInMap(int iItemID)
        {
            foreach (BattleShowListData datas in this.m_dicDatas)
            {
                if (datas.HasItemID(iItemID))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// A null root leaves the list unchanged. The list is never cleared here, so loading the
        /// same node twice appends duplicate entries.
        /// </summary>
        internal void LoadFromXML(XmlNode rootNode)
        {
            if (rootNode == null)
            {
                return;
            }
            XmlNodeList childNodes = rootNode.ChildNodes;
            ShopItemData.ShopItemClass shopItemClass_None = ShopItemData.ShopItemClass.ShopItemClass_None;
            for (int i = 0; i < childNodes.Count; i++)
            {
                // Child nodes whose FilterType parses to ShopItemClass_None are skipped and
                // produce no entry.
                shopItemClass_None = (ShopItemData.ShopItemClass) XMLDataHelper.Parse(childNodes[i], "FilterType", 0);
                if (shopItemClass_None != ShopItemData.ShopItemClass.ShopItemClass_None)
                {
                    BattleShowListData item = new BattleShowListData();
                    this.m_dicDatas.Add(item);
                    item.LoadFromXML(childNodes[i]);
                }
            }
        }

        internal void Print()
        {
        }
    }

    public class BattleShopShowListMgr : TSingleton<BattleShopShowListMgr>, IDisposable
    {
        /// <summary>
        /// Keyed by the ID attribute of each config node, not by map ID. Lists from every map
        /// loaded so far share this one dictionary.
        /// </summary>
        private Dictionary<int, BattleShowList> m_dicClassShowList = new Dictionary<int, BattleShowList>();

        public BattleShopShowListMgr()
        {
            this.Init();
        }

        public void Dispose()
        {
            foreach (KeyValuePair<int, BattleShowList> pair in this.m_dicClassShowList)
            {
                pair.Value.Dispose();
            }
            this.m_dicClassShowList.Clear();
        }

        /// <summary>
        /// GetMapBattleShowList loads the map's file only when no key equals the map ID. It returns
        /// a list only if some loaded node's ID equals that map ID, and null otherwise.
        /// </summary>
        public BattleShowList GetMapBattleShowList(int iMapID)
        {
            BattleShowList list = null;
            if (!this.m_dicClassShowList.ContainsKey(iMapID))
            {
                this.Init(iMapID);
            }
            this.m_dicClassShowList.TryGetValue(iMapID, out list);
            return list;
        }

        public bool HasItemInMapShop(int iItemID, int iMapID)
        {
            BattleShowList list = null;
            // Unlike GetMapBattleShowList, this never loads a file, so a map that has not been
            // loaded yet gives false.
            this.m_dicClassShowList.TryGetValue(iMapID, out list);
            return (list != null) && list.HasItemInMap(iItemID);
        }

        public bool Init()
        {
            int targetMapID = TSingleton<LevelInfoManager>.GetInstance().TargetMapID;
            XmlNodeList list = AssetFileReader.LoadConfigXmlNodeList(string.Format("configs/BattleShopShowList_{0}", targetMapID), "xml");
            // A missing config file returns false and adds nothing.
            if (list == null)
            {
                return false;
            }
            // Only the children of the first root node returned are read.
            XmlNodeList childNodes = list[0].ChildNodes;
            int classId = 0;
            for (int i = 0; i < childNodes.Count; i++)
            {
                classId = XMLDataHelper.Parse(childNodes[i], "ID", 0);
                // When a node's ID is already a key, that node is skipped and the first list
                // loaded under the ID is kept.
                if (!this.m_dicClassShowList.ContainsKey(classId))
                {
                    BattleShowList showList = new BattleShowList();
                    this.m_dicClassShowList.Add(classId, showList);
                    showList.LoadFromXML(childNodes[i]);
                }
            }
            return true;
        }

        /// <summary>
        /// Does the same loading as the parameterless Init, but reads the file for the given map
        /// instead of the target map.
        /// </summary>
        public bool Init(int mapId)
        {
            int iMapId = mapId;
            XmlNodeList list = AssetFileReader.LoadConfigXmlNodeList(string.Format("configs/BattleShopShowList_{0}", iMapId), "xml");
            if (list == null)
            {
                return false;
            }
            XmlNodeList childNodes = list[0].ChildNodes;
            int classId = 0;
            for (int i = 0; i < childNodes.Count; i++)
            {
                classId = XMLDataHelper.Parse(childNodes[i], "ID", 0);
                if (!this.m_dicClassShowList.ContainsKey(classId))
                {
                    BattleShowList showList = new BattleShowList();
                    this.m_dicClassShowList.Add(classId, showList);
                    showList.LoadFromXML(childNodes[i]);
                }
            }
            return true;
        }
    }
}
