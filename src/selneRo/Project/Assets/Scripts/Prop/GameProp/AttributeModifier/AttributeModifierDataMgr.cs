/*
 * Loads attribute modifier definitions from the configs/AttributeModifier XML once and answers
 * lookups by ID. The constructor runs Init, which parses each element child of the first loaded
 * node into an AttributeModifierData and keeps those whose LoadFromXMLNode returns true.
 * GetPropPowerValue in GamePropHelper reads these entries.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using UnityEngine;
using selneRo.Generic.Assets.Scripts.Utility;
using selneRo.Project.Assets.Scripts;
using xGameUtility;
using xGameEngine.DataComponet;

namespace selneRo.Project.Assets.Scripts.Prop.GameProp.AttributeModifier
{
    public class AttributeModifierDataMgr : TSingleton<AttributeModifierDataMgr>, IDisposable
    {
        private bool m_bInit = false;
        private List<AttributeModifierData> m_listProps = new List<AttributeModifierData>();

        public AttributeModifierDataMgr()
        {
            Init();
        }

        public bool Init()
        {
            // After a successful load this returns early; Dispose clears the list but leaves this
            // flag set, so a later Init returns true without reloading.
            if (m_bInit)
            {
                return true;
            }

            XmlNodeList rootChildNodes = AssetFileReader.LoadConfigXmlNodeList("configs/AttributeModifier", "xml");
            if (rootChildNodes == null)
            {
                return false;
            }

            return _LoadFromXML(rootChildNodes[0]);
        }

        public AttributeModifierData GetData(int id)
        {
            // Linear search; returns the first entry with the ID, or null when none matches.
            return m_listProps.Find((AttributeModifierData prop) =>
            {
                return prop.ID == id;
            });
        }
        public void Dispose()
        {
            m_listProps.Clear();
        }

        private bool _LoadFromXML(XmlNode rootNode)
        {
            m_listProps.Clear();
            AttributeModifierData dataInfo;
            XmlAttribute attrib = null;
            XmlNodeList nodeChildNodes = rootNode.ChildNodes;
            int count = nodeChildNodes.Count;
            for (int i = 0; i < count; i++)
            {
                XmlNode propNode = nodeChildNodes[i];
                // Skips whitespace, comments and other non-element nodes.
                if (propNode.NodeType != XmlNodeType.Element)
                {
                    continue;
                }

                attrib = propNode.Attributes["ID"];
                dataInfo = new AttributeModifierData();
                if (false == dataInfo.LoadFromXMLNode(propNode))
                {
                    continue;
                }
                m_listProps.Add(dataInfo);
            }
            m_bInit = true;
            return true;
        }
    }
}
