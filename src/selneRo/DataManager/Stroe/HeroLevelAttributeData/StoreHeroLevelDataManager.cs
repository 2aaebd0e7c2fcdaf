/*
 * Caches per-hero level data in a dictionary keyed by hero ID. It answers lookups by hero, or by
 * hero and level, and returns null whenever either is missing. The cache is filled by one of two
 * private loaders that read the same config either as a DOM node list or through a streaming
 * XmlReader. Dispose empties it.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using selneRo.Generic.Assets.Scripts.Utility;
using selneRo.Project.UIScript;
using xGameUtility;
using xGameUtility.Helper;

namespace selneRo.DataManager.Stroe.HeroLevelAttributeData
{
    public class StoreHeroLevelDataManager : TSingleton<StoreHeroLevelDataManager>, IDisposable
    {
        private Dictionary<int, StoreHeroLevelData> m_dicDatas = new Dictionary<int, StoreHeroLevelData>();
        public StoreHeroLevelDataManager()
        { }

        public void Dispose()
        {
            m_dicDatas.Clear();
        }

        public StoreHeroLevelData GetDataByHeroID(int iHeroID)
        {
            StoreHeroLevelData data = null;
            // TryGetValue leaves data null on a miss, so both paths return null for an unknown
            // hero.
            if (m_dicDatas.TryGetValue(iHeroID, out data))
                return data;
            return null;
        }

        public StoreHeroLevel GetAttributeListByLevel(int iHeroID, int iLevel)
        {
            StoreHeroLevelData data = GetDataByHeroID(iHeroID);
            if (data == null)
                return null;

            return data.GetDataByLevel(iLevel);
        }

        private void _LoadFromXML(string fileName)
        {
            // Only the first node of the returned list is used, and its children are the hero
            // entries.
            XmlNodeList rootList = AssetFileReader.LoadConfigXmlNodeList(fileName, "xml");
            if (rootList == null)
                return;

            XmlNodeList listHeroNode = rootList[0].ChildNodes;
            for (int i = 0, count = listHeroNode.Count; i < count; ++i)
            {
                XmlNode heroNode = listHeroNode[i];
                int heroId = XMLDataHelper.Parse(heroNode, "ID", 0);
                // Entries whose ID parses to 0 are skipped.
                if (heroId != 0)
                {
                    StoreHeroLevelData data = new StoreHeroLevelData();
                    data.LoadFromXMLNode(heroNode);
                    // Add throws on a repeated hero ID. This includes a second load over a cache
                    // that was not disposed.
                    m_dicDatas.Add(heroId, data);
                }
            }
        }

        private void _LoadFromXMLReader(string fileName)
        {
            System.Xml.XmlReader xmlr = CUpdateHelper.LoadConfigXmlReader(fileName, "xml");
            while (xmlr.Read())
            {
                if (xmlr.NodeType == System.Xml.XmlNodeType.Element)
                {
                    // StoreHeroLevelData reads through to the matching closing Hero tag, so this
                    // loop resumes after that hero.
                    if (xmlr.Name == "Hero")
                    {
						// A missing ID attribute converts to 0, so that hero is skipped.
						int heroId = Convert.ToInt32(xmlr["ID"]);
						if (heroId != 0)
						{
							StoreHeroLevelData data = new StoreHeroLevelData();
							data.LoadFromXMLReader(xmlr);
							m_dicDatas.Add(heroId, data);
						}
                    }
                }
            }
        }
    }
}
