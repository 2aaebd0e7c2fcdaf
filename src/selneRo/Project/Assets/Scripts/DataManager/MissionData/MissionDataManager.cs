/*
 * Loads every quest from configs/Quest into a dictionary of MissionData keyed by ID when the
 * singleton is built, and serves lookups by ID through GetData. Init loads only once: m_bInit is
 * set after a successful parse. A missing file returns false and leaves the flag unset, so a later
 * Init tries again.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using xGameUtility;
using selneRo.Generic.Assets.Scripts.Utility;

namespace selneRo.Project.Assets.Scripts.DataManager.MissionData
{
    public class MissionDataManager : TSingleton<MissionDataManager>, IDisposable
    {
        bool m_bInit = false;
        //任务数据
        Dictionary<int, MissionData> _missionDatas = new Dictionary<int, MissionData>();

        public MissionDataManager()
        {
            Init();
        }

        public bool Init()
        {
            if (m_bInit)
            {
                return true;
            }

            XmlNodeList rootNodes = AssetFileReader.LoadConfigXmlNodeList("configs/Quest", "xml");
            if (null == rootNodes)
            {
                return false;
            }

            return _LoadFromXML(rootNodes[0]);
        }

        /// <summary>
        /// Returns null for an unknown ID.
        /// </summary>
        public MissionData GetData(int missionId)
        {
            MissionData data = null;
            _missionDatas.TryGetValue(missionId, out data);
            return data;
        }

        public void Dispose()
        {
            _missionDatas.Clear();
        }

        #region Func

        bool _LoadFromXML(XmlNode rootNode)
        {
            _missionDatas.Clear();

            XmlNodeList childNodes = rootNode.ChildNodes;
            for (int i = 0; i < childNodes.Count; i++)
            {
                // Skips nodes without attributes or without an ID attribute. Dictionary.Add throws
                // on a repeated ID, which stops the load before m_bInit is set.
                if (null == childNodes[i].Attributes || null == childNodes[i].Attributes["ID"])
                {
                    continue;
                }

                MissionData data = new MissionData();
                if (!data.LoadFromXMLNode(childNodes[i]))
                {
                    continue;
                }

                _missionDatas.Add(data.ID, data);
            }

            m_bInit = true;
            return true;
        }
        #endregion
    }
}
