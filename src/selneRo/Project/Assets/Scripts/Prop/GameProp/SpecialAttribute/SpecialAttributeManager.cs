/*
 * Loads special attribute entries once from the configs/AttrbuteSpecial XML and looks them up by
 * item ID. The singleton's constructor runs Init, which reads the file and hands its first node to
 * _LoadFromXML. That parser keeps each child node that has an ID attribute and that
 * SpecialAttrData can load.
 */
using System;
using System.Collections.Generic;
using selneRo.Generic.Assets.Scripts.Utility;
using xGameData.Charactor;
using xGameUtility;
using xGameUtility.Helper;
using System.Xml;

namespace selneRo.Project.Assets.Scripts.Prop.GameProp.SpecialAttribute {
    public class SpecialAttributeManager : TSingleton<SpecialAttributeManager>, IDisposable
    {
        /// <summary>
        /// Set only after a successful parse, so Init tries the load again if the file could not be
        /// read.
        /// </summary>
        private bool m_bInit = false;

        private List<SpecialAttrData> m_listData = new List<SpecialAttrData>();

        public SpecialAttributeManager()
        {
            Init();
        }

        public bool Init()
        {
            if (m_bInit)
                return true;

            XmlNodeList nodelist = AssetFileReader.LoadConfigXmlNodeList("configs/AttrbuteSpecial", "xml");
            if (null == nodelist)
                return false;

            // Only the first node of the list is parsed, as the root.
            return _LoadFromXML(nodelist[0]);

        }
        public SpecialAttrData GetData(int itemID)
        {
            // Linear search that returns the first entry with that ItemID, or null when none
            // matches.
            return m_listData.Find(data => data.ItemID == itemID);
        }
        
        public void Dispose()
        {
            // The list is emptied but m_bInit stays true, so a later Init returns true without
            // reloading.
            m_listData.Clear();
        }

        //解析XML
        private bool _LoadFromXML(XmlNode rootNode)
        {
            m_listData.Clear();
            XmlNodeList listNode = rootNode.ChildNodes;

            for (int i = 0; i < listNode.Count; ++i)
            {
                // Child nodes without an ID attribute, and those whose LoadFromXMLNode fails, are
                // skipped.
                if (null != listNode[i].Attributes && null != listNode[i].Attributes["ID"])
                {
                    SpecialAttrData data = new SpecialAttrData();
                    if (null == data)
                        continue;

                    if (!data.LoadFromXMLNode(listNode[i]))
                        continue;

                    m_listData.Add(data);
                }
            }
            m_bInit = true;
            return true;
        }
    }
}
