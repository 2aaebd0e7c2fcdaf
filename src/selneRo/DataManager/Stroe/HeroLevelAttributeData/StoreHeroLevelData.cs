/*
 * Holds one hero's per-level attribute tables, each level a StoreHeroLevel, and finds a level by
 * its number or by position. Loading works like the level class one layer down. The hero ID is
 * read from the node or reader, the list is cleared, and each child node or element is handed to
 * StoreHeroLevel to parse. The reader variant stops at the closing Hero element.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using xGameUtility.Helper;

namespace selneRo.DataManager.Stroe.HeroLevelAttributeData
{
    public class StoreHeroLevelData
    {
        private int m_iHeroID;
        private List<StoreHeroLevel> m_listLevels = new List<StoreHeroLevel>();
        
        public StoreHeroLevelData()
        { }

        /************************************************************************/
        /* External Loading                                                     */
        /************************************************************************/
        internal void LoadFromXMLNode(XmlNode node)
        {
            if (node == null)
                return;
            m_iHeroID = XMLDataHelper.Parse(node, "ID", 0);

            m_listLevels.Clear();
            // Every child node becomes a level, whatever its node type.
            XmlNodeList listLevelNode = node.ChildNodes;
            for (int i = 0; i < listLevelNode.Count; ++i)
            {
                StoreHeroLevel data = new StoreHeroLevel();
                data.LoadFromXMLNode(listLevelNode[i]);

				m_listLevels.Add(data);
            }
        }

        internal void LoadFromXMLReader(System.Xml.XmlReader xmlr)
        {
            if (xmlr == null)
                return;
            // Read from the current Hero element before the loop advances. A missing attribute
            // converts to 0.
            m_iHeroID = System.Convert.ToInt32(xmlr["ID"]);

            m_listLevels.Clear();

            // Each StoreHeroLevel reads on through its own closing Level tag, so this loop next
            // sees the following sibling element or the closing Hero tag.
            while (xmlr.Read())
			{
				if (xmlr.NodeType == System.Xml.XmlNodeType.Element)
				{
					StoreHeroLevel data = new StoreHeroLevel();
					data.LoadFromXMLReader(xmlr);

					m_listLevels.Add(data);
				}
				else if (xmlr.NodeType == System.Xml.XmlNodeType.EndElement)
				{
					if (xmlr.Name == "Hero") // 英雄属性列表读取完成
						break;
				}
			}
        }

        /************************************************************************/
        /* External Operation                                                   */
        /************************************************************************/
        public StoreHeroLevel GetDataByLevel(int iLevel) 
        {
            // With duplicate level numbers, the first one in load order wins. No match gives null.
            return m_listLevels.Find(
                delegate(StoreHeroLevel data)
                {
                    return data.Level == iLevel;
                }
                );
        }
        /************************************************************************/
        /* Properties Define                                                    */
        /************************************************************************/
        public int HeroID
        {
            get { return m_iHeroID; }
        }

        public StoreHeroLevel this[int index]
        {
            get
            {
                // An index past the end gives null, while a negative one throws.
                if (index >= m_listLevels.Count)
                    return null;
                return m_listLevels[index];
            }
        }
    }
}
