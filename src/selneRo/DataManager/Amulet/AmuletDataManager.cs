/*
 * Loads the amulet table from configs/Amulet into memory and answers lookups by amulet ID, level
 * or item ID. AmuletDataManager is a singleton whose constructor first fetches a Lua state and
 * then reads the XML. Each child of the root becomes an AmuletData, and each child of that becomes
 * an AmuletLevelData that copies the amulet's ID, name and icon. Level entries resolve their item
 * through BattlePropManager on demand. Lookups scan lists in file order, so the first match wins
 * and a miss returns null.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using xGameUtility;
using xGameUtility.Helper;
using selneRo.Project.Assets.Scripts.Prop.GameProp.ConcreteProp;
using selneRo.Generic.Assets.Scripts.Utility;

namespace selneRo.DataManager.Amulet
{
    /// <summary>
    /// One level of one amulet; ID is the owning amulet's ID rather than a per-level key, so every
    /// level of an amulet shares it.
    /// </summary>
    public class AmuletLevelData
    {
        /// <summary>
        /// Attribute names read from a level node; RcycleCost and RcycleExp are the exact names the
        /// config must use.
        /// </summary>
        private const string NODE_ITEM_ID = "ItemID";
        private const string NODE_ITEM_LEVEL = "Level";
        private const string NODE_ITEM_DESCRIPTION = "Des";
        private const string NODE_ITEM_LEVELUP_COST = "LevelUpCost";
        private const string NODE_ITEM_RECYCLE_COST = "RcycleCost";
        private const string NODE_ITEM_RECYCLE_EXP = "RcycleExp";
        private const string NODE_ITEM_ATTRIBUTE_DESCRIPTION = "AttributeDes";

        private int m_iID = 0;
        private int m_iItemID = 0;
        private int m_iLevel = 0;
        private int m_iLevelUpCost = 0;
        private int m_iRecycleCost = 0;
        private int m_iRecycleExp = 0;
        private string m_strDes = string.Empty;
        private string m_strAttributeDes = string.Empty;

        protected AmuletLevelData()
        { 
        }

        public AmuletLevelData(int iID)
        {
            m_iID = iID;
        }

        public int ID
        {
            get { return m_iID; }
        }

        public int ItemID
        {
            get { return m_iItemID; }
        }

        public int Level
        {
            get { return m_iLevel; }
            private set { m_iLevel = value; }
        }

        public string Description
        {
            get { return m_strDes; }
            private set { m_strDes = value; }
        }

        public int LevelUpCost
        {
            get { return m_iLevelUpCost; }
            private set { m_iLevelUpCost = value; }
        }

        public int RecycleCost
        {
            get { return m_iRecycleCost; }
            private set { m_iRecycleCost = value; }
        }

        public int RecycleExp
        {
            get { return m_iRecycleExp; }
            private set { m_iRecycleExp = value; }
        }

        public string AttributeDescription
        {
            get { return m_strAttributeDes; }
            private set { m_strAttributeDes = value; }
        }

        /// <summary>
        /// Name and Icon are set by AmuletData after loading, copied from the amulet node, because
        /// the level node itself is not read for them.
        /// </summary>
        public string Name { get; internal set; }
        public string Icon { get; internal set; }
        public int LevelUpCostExp { get; internal set; }

        /// <summary>
        /// Each value is read by attribute name with the given default: 0 for numbers and an empty
        /// string for text, so an incomplete node still yields an entry, with Level 0 if Level is
        /// absent.
        /// </summary>
        public void LoadFromXML(XmlNode node)
        {
            m_iItemID = XMLDataHelper.Parse(node, NODE_ITEM_ID, 0);
            m_iLevel = XMLDataHelper.Parse(node, NODE_ITEM_LEVEL, 0);
            m_strDes = XMLDataHelper.Parse(node, NODE_ITEM_DESCRIPTION, string.Empty);
            m_iLevelUpCost = XMLDataHelper.Parse(node, NODE_ITEM_LEVELUP_COST, 0);
            m_iRecycleCost = XMLDataHelper.Parse(node, NODE_ITEM_RECYCLE_COST, 0);
            m_iRecycleExp = XMLDataHelper.Parse(node, NODE_ITEM_RECYCLE_EXP, 0);
            m_strAttributeDes = XMLDataHelper.Parse(node, NODE_ITEM_ATTRIBUTE_DESCRIPTION, string.Empty);
        }

        /// <summary>
        /// Looks the item up from BattlePropManager by ItemID on every call instead of caching it.
        /// </summary>
        public BattleProp GetItem()
        {
            return TSingleton<BattlePropManager>.GetInstance().GetData(m_iItemID);
        }
    }

    /// <summary>
    /// One amulet with its level entries, built from an amulet node whose children are all treated
    /// as levels.
    /// </summary>
    public class AmuletData
    {
        private const string NODE_ID = "ID";
        private const string NODE_NAME = "Name";
        private const string NODE_ICON = "Icon";
        private const string NODE_MAX_LEVEL = "MaxLevel";
        private const string NODE_AMULET_TYPE = "AmuletType";

        private int m_iID = 0;
        private int m_iMaxLevel = 0;
        private string m_strName = string.Empty;
        private string m_strIcon = string.Empty;
        private int m_iAmuletTypeKey = 0;
        private List<AmuletLevelData> m_listLevelData = new List<AmuletLevelData>();

        public AmuletData()
        { 
        }

        public int ID
        {
            get { return m_iID; }
        }

        public int MaxLevel
        {
            get { return m_iMaxLevel; }
        }

        public string Name
        {
            get { return m_strName;}
        }
        public string Icon
        {
            get { return m_strIcon;}
        }
		
		public int AmuletTypeKey
		{
			get {return m_iAmuletTypeKey;}
		}

        public void LoadFromXML(XmlNode node)
        {
            m_iID = XMLDataHelper.Parse(node, NODE_ID, 0);
            m_strName = XMLDataHelper.Parse(node, NODE_NAME, string.Empty);
            m_strIcon = XMLDataHelper.Parse(node, NODE_ICON, string.Empty);
            // MaxLevel and AmuletType default to 1, not 0, when absent.
            m_iMaxLevel = XMLDataHelper.Parse(node, NODE_MAX_LEVEL, 1);
            m_iAmuletTypeKey = XMLDataHelper.Parse(node, NODE_AMULET_TYPE, 1);

            // Every child node is taken as a level whatever its name; the list is only appended
            // to, so a second LoadFromXML call adds another set of levels while ID, name and icon
            // are overwritten.
            XmlNodeList childList = node.ChildNodes;
            for (int i = 0; i < childList.Count; ++i)
            {
                // Levels are built with the amulet ID read above, so m_iID must be parsed before
                // this loop.
                var levelData = new AmuletLevelData(m_iID);
                levelData.LoadFromXML(childList[i]);
                levelData.Name = m_strName;
                levelData.Icon = m_strIcon;
                m_listLevelData.Add(levelData);
            }
        }

        /// <summary>
        /// Returns the first level whose Level equals iLevel, or null; with duplicate levels in the
        /// file the earlier node wins.
        /// </summary>
        public AmuletLevelData GetLevelData(int iLevel)
        {
            return m_listLevelData.Find(levelData => levelData.Level == iLevel);
        }

        public AmuletLevelData GetLevelDataByItemID(int iItemID)
        {
            return m_listLevelData.Find(levelData => levelData.ItemID == iItemID);
        }
    }

    /// <summary>
    /// Singleton owning every loaded amulet; its constructor sets up both the Lua state and the XML
    /// data.
    /// </summary>
    public class AmuletDataManager : TSingleton<AmuletDataManager>, IDisposable
    {
        /// <summary>
        /// Name of the Lua package to load and of the global looked up in it; both hold the same
        /// string.
        /// </summary>
        private static string LUA_FILE_PATH = "AmuletActive";
        private static string Lua_Amulet_Actiate_Fun = "AmuletActive";
        private xGameUtility.Unilua.xGameLuaMgr m_luaState;
        private List<AmuletData> m_listDatas = new List<AmuletData>();

        public AmuletDataManager()
        {
            // A missing script is only logged; construction continues and the XML still loads, but
            // m_luaState stays null.
            m_luaState = xGameUtility.TSingleton<xGameUtility.UniluaManager.UniluaManager>.GetInstance().GetStateFromPackage(LUA_FILE_PATH);
            if (m_luaState == null)
            {
                DevDebug.LogError(string.Format("加载Lua脚本{0}失败，未找到脚本",LUA_FILE_PATH));
            }
            _Init();
        }

        /// <summary>
        /// Clears the loaded amulets; nothing reloads them, so later lookups on this instance
        /// return null.
        /// </summary>
        public void Dispose()
        {
            m_listDatas.Clear();
        }

        /// <summary>
        /// The wrapper stops callers from adding or removing entries but reflects the live list,
        /// including a later Dispose.
        /// </summary>
        public IList<AmuletData> GetAllData()
        {
            return m_listDatas.AsReadOnly();
        }

        public AmuletData GetDataByID(int iID)
        {
            return m_listDatas.Find(data => data.ID == iID);
        }

        /// <summary>
        /// Returns the amulet owning a level with this item ID, checking amulets in file order;
        /// null if no level matches.
        /// </summary>
        public AmuletData GetDateByItemID(int iItemID)
        {
            return m_listDatas.Find(data => data.GetLevelDataByItemID(iItemID) != null);
        }

        /// <summary>
        /// Same search as GetDateByItemID but returns the matching level itself.
        /// </summary>
        public AmuletLevelData GetLevelDataByItemID(int iItemID)
        {
            for (int i = 0; i < m_listDatas.Count; ++i )
            {
                AmuletLevelData levelData = m_listDatas[i].GetLevelDataByItemID(iItemID);
                if (levelData != null)
                {
                    return levelData;
                }
            }
            return null;
        }

        /// <summary>
        /// Two-step lookup, first the amulet by ID and then the level within it; null if either is
        /// missing.
        /// </summary>
        public AmuletLevelData GetLevelData(int iID, int iLevel)
        {
            var amuletData = GetDataByID(iID);
            if (amuletData == null)
            {
                return null;
            }
            return amuletData.GetLevelData(iLevel);
        }

		/// <summary>
		/// Takes five amulet type keys, pushes the global and the keys onto the Lua stack, reads
		/// stack slot 1 as an integer and pops one value. Any exception, including the
		/// NullReferenceException raised when the script failed to load, is logged and yields 0.
		/// </summary>
		public int GetAmuletActivateEffect (int amuletType1,int amuletType2,int amuletType3,int amuletType4,int amuletType5)
		{
			int effect = 0;
			try {
				m_luaState.GetGlobal(Lua_Amulet_Actiate_Fun);
				m_luaState.PushInteger(amuletType1);
				m_luaState.PushInteger(amuletType2);
				m_luaState.PushInteger(amuletType3);
				m_luaState.PushInteger(amuletType4);
				m_luaState.PushInteger(amuletType5);
				effect = m_luaState.ToInteger(1);
				m_luaState.Pop(1);
			} catch (Exception ex) {
				DevDebug.LogError (string.Format ("回调脚本函数 {0}  失败 {1}", Lua_Amulet_Actiate_Fun, ex));
				return 0;
			}
			return effect;
		}

        /// <summary>
        /// Only the first node of the loaded list is used as the root; a null list leaves the
        /// manager empty without logging.
        /// </summary>
        private void _Init()
        {
            XmlNodeList nodelist = AssetFileReader.LoadConfigXmlNodeList("configs/Amulet", "xml");
            if (nodelist == null)
            {
                return;
            }
            _LoadFromXML(nodelist[0]);
        }

        private void _LoadFromXML(XmlNode rootNode)
        {
            XmlNodeList childLsit = rootNode.ChildNodes;
            for (int i = 0; i < childLsit.Count; ++i)
            {
                AmuletData amuletData = new AmuletData();
                amuletData.LoadFromXML(childLsit[i]);

                m_listDatas.Add(amuletData);
            }
        }
    }

}
