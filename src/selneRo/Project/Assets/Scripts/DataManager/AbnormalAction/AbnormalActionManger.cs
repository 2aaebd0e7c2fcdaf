/*
 * Loads the abnormal-action table from configs/Abnormal when the singleton is constructed, keyed
 * by each row's ID, and answers lookups of how a row reacts to a given interrupt type. Init sets
 * m_bInit only after the rows are parsed, so a missing file leaves the table unloaded and a later
 * Init call tries again.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using xGameUtility;
using System.Xml;
using System.Xml.XPath;
using selneRo.Generic.Assets.Scripts.Utility;

namespace selneRo.Project.Assets.Scripts.DataManager.AbnormalAction
{
    class AbnormalActionManger : TSingleton<AbnormalActionManger>, IDisposable
    {
        private bool m_bInit = false;
        private Dictionary<int, AbnormalActionData> m_dicAllData = new Dictionary<int, AbnormalActionData>();


        public AbnormalActionManger() { Init(); }

        public bool Init()
        {
            if (m_bInit)
            {
                return true;
            }

			XmlNodeList nodeLost = AssetFileReader.LoadConfigXmlNodeList("configs/Abnormal", "xml");
            if (null == nodeLost)
            {
                return false;
            }

            // Only the first node of the returned list is treated as the root, and its children
            // are the rows.
            return (_LoadFromXML(nodeLost[0]));
        }
        private bool _LoadFromXML(XmlNode rootNode)
        {
            XmlNode _XMLNodeRoot = null;
            XmlAttribute _XMLAttrRoot = null;
            XmlNodeList _XMLNodeListChild = rootNode.ChildNodes;

            int _iInt = 0;
            int _iCount = _XMLNodeListChild.Count;
            AbnormalActionData _Data;
            for (_iInt = 0; _iInt < _iCount; _iInt++)
            {
                _XMLNodeRoot = _XMLNodeListChild[_iInt];
                _XMLAttrRoot = _XMLNodeRoot.Attributes["ID"];
                if (null == _XMLAttrRoot)
                {
                    continue;
                }
                // A row without an ID attribute is skipped. A duplicate ID throws at Add.
                int k = Convert.ToInt32(_XMLAttrRoot.Value);
                _Data = new AbnormalActionData();
                // A row whose Init fails is dropped without being added.
                if (!_Data.Init(_XMLNodeRoot))
                {
                    continue;
                }
                m_dicAllData.Add(k, _Data);
            }
            m_bInit = true;
            return true;
        }

		/// <summary>
		/// sid selects the row and cid is cast to AInterruptType. An unknown sid returns
		/// ABNORMAL_NONE, and so does an out-of-range cid through GetInterrupt. For example,
		/// GetState(5, 1) gives row 5's Stun value.
		/// </summary>
		public AbnormalActionDefine.AbnormalActionType GetState(int sid, int cid)
		{
			if (!m_dicAllData.ContainsKey(sid))
			{
				return AbnormalActionDefine.AbnormalActionType.ABNORMAL_NONE;
			}
			return m_dicAllData[sid].GetInterrupt((AbnormalActionDefine.AInterruptType)cid);
		}

        public void Dispose()
        {
            // Clears the rows but leaves m_bInit set, so Init will not reload them afterwards.
            m_dicAllData.Clear();
        }
    }
}
