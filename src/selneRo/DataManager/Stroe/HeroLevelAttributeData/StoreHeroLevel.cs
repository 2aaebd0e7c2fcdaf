/*
 * Holds one hero level's attribute entries and answers lookups by attribute type or by position.
 * The level number and entries come from either a DOM XmlNode or a streaming XmlReader. Both
 * loaders clear the list first, so a reload replaces the entries instead of appending to them. The
 * reader loader consumes the stream up to the closing Level element, which leaves the caller's
 * reader just past it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using xGameData.Charactor;
using xGameUtility.Helper;

namespace selneRo.DataManager.Stroe.HeroLevelAttributeData
{
    public class StoreHeroLevel
    {
        private int m_iLevel;
        private List<StoreHeroAttributeData> m_listAttributes = new List<StoreHeroAttributeData>();

        public StoreHeroLevel()
        { }

        internal void LoadFromXMLNode(XmlNode node)
        {
            if (node == null)
                return;
            m_iLevel = XMLDataHelper.Parse(node, "ID", 0);

            m_listAttributes.Clear();
            // Every child node becomes an entry, with no filter on node type or name.
            XmlNodeList listNode = node.ChildNodes;
            for (int i = 0; i < listNode.Count; ++i )
            {
                StoreHeroAttributeData data = new StoreHeroAttributeData();
                data.LoadFromXMLNode(listNode[i]);

                m_listAttributes.Add(data);
            }
        }

        internal void LoadFromXMLReader(System.Xml.XmlReader xmlr)
        {
            if (xmlr == null)
                return;
            // ID is read from the reader's current element before Read moves on. Convert.ToInt32
            // returns 0 when the attribute is absent and throws on non-numeric text.
            m_iLevel = System.Convert.ToInt32(xmlr["ID"]);

            m_listAttributes.Clear();
            while (xmlr.Read())
            {
                // Any element met before the closing Level tag, at any depth, starts a new
                // attribute entry read from the same reader.
                if (xmlr.NodeType == System.Xml.XmlNodeType.Element) // 这里是数据了
                {
                    StoreHeroAttributeData data = new StoreHeroAttributeData();
                    data.LoadFromXMLReader(xmlr);

                    m_listAttributes.Add(data);
                }
                else if (xmlr.NodeType == System.Xml.XmlNodeType.EndElement)
                {
                    if (xmlr.Name == "Level") // 属性列表读取完成
                        break;
                }
            }
        }

        /************************************************************************/
        /* External Operation                                                   */
        /************************************************************************/
        public StoreHeroAttributeData GetAttributeByType(CharactorDataDefine.EACTORDATA type)
        {
            // Returns the first entry of that type, or null when none matches.
            return m_listAttributes.Find(
                delegate(StoreHeroAttributeData data)
                {
                    return  data.AttributeType == type;
                }
                );
        }

        /************************************************************************/
        /* Properties Define                                                    */
        /************************************************************************/

        public StoreHeroAttributeData this[int index]
        {
            get 
            {
                // Only the upper bound is checked. An index past the end gives null, while a
                // negative index still throws from the list.
                if (index >= m_listAttributes.Count)
                    return null;
                return m_listAttributes[index];
            }
        }

        public int AttributeCount
        {
            get { return m_listAttributes.Count; }
        }

        public int Level
        {
            get { return m_iLevel; }
        }
    }
}
