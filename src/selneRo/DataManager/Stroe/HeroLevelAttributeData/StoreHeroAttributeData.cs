/*
 * Holds one hero attribute bonus, an attribute kind from CharactorDataDefine.EACTORDATA and an
 * integer amount. It can be filled from an XmlNode or from the current element of an XmlReader,
 * and is exposed read-only through AttributeType and AttributeValue.
 */
using System.Xml;
using xGameData.Charactor;
using xGameUtility.Helper;

namespace selneRo.DataManager.Stroe.HeroLevelAttributeData
{
    public class StoreHeroAttributeData
    {
        public StoreHeroAttributeData()
        {
            
        }

        public CharactorDataDefine.EACTORDATA AttributeType { get { return m_eAttributeType;} }

        internal void LoadFromXMLNode(XmlNode node)
        {
            // A null node returns early and keeps whatever values were loaded before.
            if (node == null)
            {
                return;
            }

            this.m_eAttributeType = (CharactorDataDefine.EACTORDATA)XMLDataHelper.Parse(node, "attributeID", 0);
            this.m_iAttributeAdded = XMLDataHelper.Parse(node, "attributeAdd", 0);
        }

        internal void LoadFromXMLReader(XmlReader xmlr)
        {
            if (xmlr == null)
            {
                return;
            }
            // Convert.ToInt32 on a null string returns 0, so a missing attribute reads as 0, while
            // non-numeric text throws FormatException.
            this.m_eAttributeType = (CharactorDataDefine.EACTORDATA)System.Convert.ToInt32(xmlr["attributeID"]);
            this.m_iAttributeAdded = System.Convert.ToInt32(xmlr["attributeAdd"]);
        }

        private CharactorDataDefine.EACTORDATA m_eAttributeType;
        private int m_iAttributeAdded;

        public int AttributeValue
        {
            get
            {
                return m_iAttributeAdded;
            }
        }
    }
}
