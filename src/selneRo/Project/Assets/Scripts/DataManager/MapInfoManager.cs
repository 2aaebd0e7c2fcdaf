/*
 * MapInfo holds one map's settings, and MapInfoManager loads all of them from configs/MapConfig
 * into a dictionary keyed by MapID when the singleton is constructed. Init reads the file only
 * when the dictionary is empty, so calling it again costs nothing. Dispose clears the dictionary,
 * so the next Init reads the file again. Callers then fetch a map with GetMapInfo.
 */
using System;
using System.Collections.Generic;
using System.Xml;

using xGameUtility;
using selneRo.Generic.Assets.Scripts.Utility;
using selneRo.Project.Assets.Scripts.DataManager.CharactorData;
using selneRo.Project.Assets.Scripts.DataManager.Item;
using XMLDataHelper = xGameUtility.Helper.XMLDataHelper;

/// <summary>
/// 地图
/// </summary>
namespace selneRo.Project.Assets.Scripts.DataManager
{
    public class MapInfo
    {
        public int mapID; // ID
        public string mapName;
        public string mapDesc;
        public int mapModel;	// 地图模型脚本。
        /// <summary>
        /// For the army, BGM and battle-time fields, these initializers only hold for a MapInfo
        /// built outside the loader. _LoadFromXML always assigns those fields with its own
        /// fallbacks; for example, a missing ArmyCount ends up as 3, not 1.
        /// </summary>
        public int iArmyID = 0;	// 普通小兵ID
        public int iArmyCount = 1;	// 每波怪物的数量
        public int iArmyBirthTime = 10; // 小兵的每波出生的时间
        public int iArmyRefresh = 7;  // 小兵刷新持续时间
        public int iCoreArmyID = 0;// 精英怪，但是其实就是一个小兵
        public int iCoreArmyCount = 1;	// 每波精英怪的数量
        public int iCoreArmyBirthTime = 10; // 每波精英怪的时间
        public int iCoreArmyRefresh = 7;  // 精英怪的刷新时间
		public int iInitMoney;  // 玩家初始拥有的金钱。
		public int iMoneyCDTime;	// 玩家自动收入时间。
		public int iMoneyAdd;   // 玩家自动获得金钱。
		public int iBGM = 1001; // 这个用于闯关不用在进游戏的时候就加载的
		public int iMapWidth;
		public int iMapHeight;
		/// <summary>
		/// Unlike the fields above, this one keeps its initializer of 1.0 when a record has no
		/// Scale attribute.
		/// </summary>
		public float fScale = 1.0f; // 地图的比例大小尺寸。
		public int iBattleTime = 600; // 战斗的时间
		//语言表头配置文件。
		public string strHeadercfgEx;
    }

    public class MapInfoManager : TSingleton<MapInfoManager>, IDisposable
    {
        Dictionary<int, MapInfo> m_dicMapInfos;

        public MapInfoManager()
        {
            m_dicMapInfos = new Dictionary<int, MapInfo>();
            Init();
        }

        public bool Init()
        {
            if (m_dicMapInfos.Count > 0)
            {
                return true;
            }

            // Only the first node of the returned list is treated as the root; its child elements
            // are the map records.
            XmlNodeList rootNodes = AssetFileReader.LoadConfigXmlNodeList("configs/MapConfig", "xml");
            if (null == rootNodes)
            {
                return false;
            }

            return _LoadFromXML(rootNodes[0]);
        }

        public void Dispose()
        {
            m_dicMapInfos.Clear();
        }

        /// <summary>
        /// Returns false and sets info to null when no map has that ID.
        /// </summary>
        public bool GetMapInfo(int iID, out MapInfo info)
        {
            return m_dicMapInfos.TryGetValue(iID, out info);
        }

        bool _LoadFromXML(XmlNode rootNode)
        {
            XmlNodeList childNodes = rootNode.ChildNodes;
            for (int i = 0; i < childNodes.Count; i++)
            {

                // Nodes with no attributes, such as text or comment nodes, and elements without
                // MapID are skipped rather than failing the load.
                if (null == childNodes[i].Attributes || null == childNodes[i].Attributes["MapID"])
                {
                    continue;
                }

                // Convert.ToInt32 throws on non-numeric text. Nothing here catches the exception,
                // so one bad MapID ends the load with the earlier maps already added.
                int iMapID = Convert.ToInt32(childNodes[i].Attributes["MapID"].Value);
                MapInfo mapInfo = new MapInfo();
                mapInfo.mapID = iMapID;

                string strXMLAttributeName = "MapName";
                if (null != childNodes[i].Attributes[strXMLAttributeName])
                {
                    mapInfo.mapName = childNodes[i].Attributes[strXMLAttributeName].Value;
                }

                strXMLAttributeName = "MapDesc";
                if (null != childNodes[i].Attributes[strXMLAttributeName])
                {
                    mapInfo.mapDesc = childNodes[i].Attributes[strXMLAttributeName].Value;
                }

                strXMLAttributeName = "MapModelScript";
                if (null != childNodes[i].Attributes[strXMLAttributeName])
                {
                    mapInfo.mapModel = Convert.ToInt32(childNodes[i].Attributes[strXMLAttributeName].Value);
                }

                strXMLAttributeName = "Scale";
                if (null != childNodes[i].Attributes[strXMLAttributeName])
                {
                    // Scale is stored as a percentage: 150 becomes 1.5f and 80 becomes 0.8f.
                    int nScale = Convert.ToInt32(childNodes[i].Attributes[strXMLAttributeName].Value);
                    mapInfo.fScale = nScale / 100.0f;
                }

                mapInfo.iBattleTime = XMLDataHelper.Parse(childNodes[i], "BattleTime", 600);

                mapInfo.iArmyID = XMLDataHelper.Parse(childNodes[i], "ArmyID", 0);
                mapInfo.iArmyCount = XMLDataHelper.Parse(childNodes[i], "ArmyCount", 3);
                mapInfo.iArmyBirthTime = XMLDataHelper.Parse(childNodes[i], "ArmyBirthTime", 10);
                mapInfo.iArmyRefresh = XMLDataHelper.Parse(childNodes[i], "ArmyRefresh", 7);

                mapInfo.iCoreArmyID = XMLDataHelper.Parse(childNodes[i], "CoreArmyID", 0);
                mapInfo.iCoreArmyCount = XMLDataHelper.Parse(childNodes[i], "CoreArmyCount", 1);
                mapInfo.iCoreArmyBirthTime = XMLDataHelper.Parse(childNodes[i], "CoreArmyBirthTime", 10);
                mapInfo.iCoreArmyRefresh = XMLDataHelper.Parse(childNodes[i], "CoreArmyRefresh", 7);

                mapInfo.iBGM = XMLDataHelper.Parse(childNodes[i], "MapBGM", 1001);

                mapInfo.iInitMoney = XMLDataHelper.Parse(childNodes[i], "InitialMoney", 0);
                mapInfo.iMoneyCDTime = XMLDataHelper.Parse(childNodes[i], "AutoTime", 0);
                mapInfo.iMoneyAdd = XMLDataHelper.Parse(childNodes[i], "AutoMoney", 0);
                // Height and Width fall back to 100 when absent, whereas the fields themselves
                // start at 0.
                mapInfo.iMapHeight = XMLDataHelper.Parse(childNodes[i], "Height", 100);
                mapInfo.iMapWidth = XMLDataHelper.Parse(childNodes[i], "Width", 100);

                // HeaderCfg is copied as text and stays null when absent.
                strXMLAttributeName = "HeaderCfg";
                if (null != childNodes[i].Attributes[strXMLAttributeName])
                {
                    mapInfo.strHeadercfgEx = childNodes[i].Attributes[strXMLAttributeName].Value;
                }


                // Dictionary.Add throws on a repeated MapID, which likewise stops the load
                // partway.
                m_dicMapInfos.Add(iMapID, mapInfo);
            }

            return true;
        }
    }


}
