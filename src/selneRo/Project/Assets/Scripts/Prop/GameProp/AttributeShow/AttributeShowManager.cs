/*
 * Loads the localized attribute display table for the current language and finds the entry for an
 * attribute ID and modify type. The file path is built from the language name; for example, the
 * name zh gives configs/zh/AttributeShow_zh. Init loads only once. ReInit clears the data and the
 * loaded flag through Dispose, then loads again, so it picks up the file for whichever language is
 * current at that moment.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using selneRo.Generic.Assets.Scripts.Utility;
using selneRo.Project.Assets.Scripts.DataManager;
using xGameUtility;
using xGameEngine.DataComponet;

namespace selneRo.Project.Assets.Scripts.Prop.GameProp.AttributeShow
{
    public class AttributeShowManager : TSingleton<AttributeShowManager>, IDisposable
    {
        private bool m_bInit = false;
        private List<AttributeShowData> m_listData = new List<AttributeShowData>();

        public AttributeShowManager()
        {
            Init();
        }

        public bool Init()
        {
            if (m_bInit)
            {
                return true;
            }
            string strcurLanguage = LanguageManager.GetInstance().GetCurLanguageName();
            XmlNodeList rootChildNodes = AssetFileReader.LoadConfigXmlNodeList("configs/" + strcurLanguage + "/AttributeShow_" + strcurLanguage, "xml");
            if (rootChildNodes == null)
            {
                return false;
            }
            // Only the first node returned is treated as the root whose children are the entries.
            return _LoadFromXML(rootChildNodes[0]);
        }
        /// <summary>
        /// 重新初始化
        /// </summary>
        /// <returns></returns>
        public bool ReInit()
        {
            Dispose();
            return Init();
        }
        /// <summary>
        /// Both the attribute ID and the modify type must match; returns the first such entry, or
        /// null.
        /// </summary>
        public AttributeShowData GetData(int attrID, AttributeModifierData.MODIFIER_MODIFY_TYPE attrModifyType)
        {
            return m_listData.Find((AttributeShowData data) =>
            {
                return data.AttributeID == attrID && data.AttrModifyType == attrModifyType;
            });
        }

        public void Dispose()
        {
            m_listData.Clear();
            m_bInit = false;
        }
        private bool _LoadFromXML(XmlNode rootNode)
        {
            m_listData.Clear();
            XmlNodeList nodeChildNodes = rootNode.ChildNodes;
            int count = nodeChildNodes.Count;
            for (int i = 0; i < count; i++)
            {
                // Children without an AttributeID attribute, such as comments or other elements,
                // are skipped. A node with no attributes at all has null Attributes and is skipped
                // too.
                if (nodeChildNodes[i].Attributes != null && nodeChildNodes[i].Attributes["AttributeID"] != null)
                {
                    AttributeShowData dataInfo = new AttributeShowData();
                    if (dataInfo == null)
                    {
                        continue;
                    }
                    // Entries that fail to parse are left out without stopping the load.
                    if (false == dataInfo.LoadFromXMLNode(nodeChildNodes[i]))
                    {
                        continue;
                    }
                    m_listData.Add(dataInfo);
                }
            }
            // Set even when no entry loaded, so an empty table still counts as initialized.
            m_bInit = true;
            return true;
        }
    }
}
