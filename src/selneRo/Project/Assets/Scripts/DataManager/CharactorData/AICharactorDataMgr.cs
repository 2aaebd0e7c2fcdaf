/*
 * Keeps AI character data by ID in two tables. A base table is streamed once from
 * configs/AIObject, and an extra table loaded from a named file takes precedence over it.
 * GetCharactorData checks the extra table first and falls back to the base one, while RemoveExData
 * or a new LoadExData replaces the overrides. Repeated IDs overwrite, so the last record in a file
 * wins.
 */
using System;
using xGameUtility;
using selneRo.Generic.Assets.Scripts.Utility;
using selneRo.Project.UIScript;
using System.Xml;
using System.Collections.Generic;
using selneRo.DataManager.BattleNotice;
using xGameData.Charactor.ConcreteCharactor.AICharactor;

namespace selneRo.Project.Assets.Scripts.DataManager.CharactorData
{
    public class AICharactorDataMgr : TSingleton<AICharactorDataMgr>, IDisposable
    {
        private Dictionary<int, AICharactorData> m_listDatas = new Dictionary<int, AICharactorData>();
        private Dictionary<int, AICharactorData> m_listDatasEx = new Dictionary<int, AICharactorData>();

        public AICharactorDataMgr()
        {
            _Init();
        }

        public void Dispose()
        {
            m_listDatas.Clear();
            m_listDatasEx.Clear();
        }

        /// <summary>
        /// With ID 5 in both tables, the extra entry is returned; a miss in both returns null.
        /// </summary>
        public AICharactorData GetCharactorData(int iID)
        {
            AICharactorData data = null;
            m_listDatasEx.TryGetValue(iID, out data);
            if (data != null)
            {
                return data;
            }
            m_listDatas.TryGetValue(iID, out data);
            return data;
        }

        public void RemoveExData()
        {
            m_listDatasEx.Clear();
        }

        /// <summary>
        /// Clears the existing overrides before loading, so a missing file leaves none. For strFile
        /// "A" the path is configs/A_AIObject.
        /// </summary>
        public void LoadExData(string strFile)
        {
            m_listDatasEx.Clear();
            XmlNodeList nodeList = CUpdateHelper.LoadConfigXmlNodeList(string.Format("configs/{0}_AIObject", strFile), "xml");
            if (nodeList == null)
            {
                return;
            }
            XmlNodeList recordList = nodeList[0].ChildNodes;
            for (int i = 0; i < recordList.Count; ++i)
            {
                if (recordList[i].Attributes["ID"] != null)
                {
                    int id = System.Convert.ToInt32(recordList[i].Attributes["ID"].Value);
                    AICharactorData tempData = new AICharactorData(id);
                    DataHelper.InitFromXML(tempData, recordList[i]);
                    m_listDatasEx[id] = tempData;
                }
            }
            global::DevDebug.LogWarning("AICharactorDataMgr:LoadExData:" + m_listDatasEx.Count);
        }

        /// <summary>
        /// Size of the extra table whenever it holds anything, otherwise of the base table; it is
        /// not the number of distinct IDs across both.
        /// </summary>
        public Int32 Count
        {
            get
            {
                if (m_listDatasEx.Count > 0)
                {
                    return m_listDatasEx.Count;
                }
                else
                {
                    return m_listDatas.Count;
                }
            }
        }
        private void _Init()
        {
            if (m_listDatas.Count > 0)
            {
                return;
            }

            // Reads with XmlReader and handles each RECORD element as it streams past; other
            // elements are ignored.
            XmlReader nodeList = CUpdateHelper.LoadConfigXmlReader("configs/AIObject", "xml");
            if (nodeList == null)
            {
                return;
            }


            while (nodeList.Read())
            {
                if (nodeList.NodeType == XmlNodeType.Element)
                {
                    if (nodeList.Name == "RECORD")
                    {
                        AICharactorData data;
                        // nodeList["ID"] is null when the attribute is absent, and Convert.ToInt32
                        // of a null string is 0, so such records are stored under ID 0.
                        int iID = System.Convert.ToInt32(nodeList["ID"]);
                        data = new AICharactorData(iID);
                        DataHelper.InitFromXMLReader(data, nodeList);
                        m_listDatas[iID] = data;
                    }
                }
            }
            global::DevDebug.LogWarning("AICharactorDataMgr:_Init:" + m_listDatas.Count);
        }
    }
}
