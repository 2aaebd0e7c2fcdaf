/*
 * Keeps hero definitions from configs/Heros keyed by hero ID, with names and descriptions merged
 * in from a language-specific string file. A further table, loaded on demand, overrides base
 * entries. _Init must read the string file before the hero file, because each hero's Name and
 * Description are copied from m_listDatasString as the hero is built. GetData checks the override
 * table first, while GetEnumeratorByFunc walks only the base table. ReInit clears all three tables
 * and repeats the load.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml;
using UnityEngine;
using selneRo;
using selneRo.Project.UIScript;
using selneRo.Generic.Assets.Scripts.Utility;
using xGameData.Charactor;
using xGameData.Charactor.ConcreteCharactor.DynamicCharactor;
using xGameUtility;
using Object = UnityEngine.Object;
using xGameData.Charactor.ConcreteCharactor;
using selneRo.DataManager.HeroSkins;

namespace selneRo.Project.Assets.Scripts.DataManager.CharactorData
{
    public class DynamicCharactorDataMgr : TSingleton<DynamicCharactorDataMgr>, IDisposable
    {
        private Dictionary<int, xGameData.Charactor.ConcreteCharactor.DynamicCharactor.DynamicCharactorData> m_listDatas = new Dictionary<int, xGameData.Charactor.ConcreteCharactor.DynamicCharactor.DynamicCharactorData>();
        private Dictionary<int, xGameData.Charactor.ConcreteCharactor.DynamicCharactor.DynamicCharactorData> m_listDatasEx = new Dictionary<int, xGameData.Charactor.ConcreteCharactor.DynamicCharactor.DynamicCharactorData>();
        private Dictionary<int, DynamicCharactorDataString> m_listDatasString = new Dictionary<int, DynamicCharactorDataString>();

        public DynamicCharactorDataMgr()
        {
            this._Init();
        }

        public void Dispose()
        {
            this.m_listDatas.Clear();
            this.m_listDatasEx.Clear();
            this.m_listDatasString.Clear();
        }

        /// <summary>
        /// Dispose must come first. Hero entries are written with the indexer and would be replaced
        /// anyway, but string entries are added only when absent, so without clearing, the old
        /// texts would remain.
        /// </summary>
        public void ReInit()
        {
            this.Dispose();
            this._Init();
        }
        /// <summary>
        /// A repeated ID here replaces the earlier entry, since it is set through the indexer;
        /// these entries get no localized name or description.
        /// </summary>
        public void LoadExData(string strDataFile)
        {
            XmlNodeList list = CUpdateHelper.LoadConfigXmlNodeList(string.Format("configs/{0}_Heros", strDataFile), "xml");
            if (list != null)
            {
                XmlNodeList childNodes = list[0].ChildNodes;
                for (int i = 0; i < childNodes.Count; i++)
                {
                    if (childNodes[i].Attributes["ID"] != null)
                    {
                        int iID = Convert.ToInt32(childNodes[i].Attributes["ID"].Value);
                        DynamicCharactorData data = new DynamicCharactorData(iID);
                        DataHelper.InitFromXML(data, childNodes[i]);
                        
                        m_listDatasEx[iID] = data;
                    }
                }
            }
        }

        public void RemoveExData()
        {
            if (this.m_listDatasEx != null)
            {
                this.m_listDatasEx.Clear();
            }
        }

        public DynamicCharactorData GetData(int iDataID)
        {
            DynamicCharactorData data;
            // A non-null override wins; otherwise the base entry, or null, is returned.
            this.m_listDatasEx.TryGetValue(iDataID, out data);
            if (data != null)
            {
                return data;
            }
            this.m_listDatas.TryGetValue(iDataID, out data);
            return data;
        }

        /// <summary>
        /// The iterator runs lazily: the filter is applied only as the caller advances, items come
        /// out typed as object, and override entries are never visited.
        /// </summary>
        public IEnumerator GetEnumeratorByFunc(Func<DynamicCharactorData, bool> func)
        {
            if (func == null)
            {
                yield break;
            }

            foreach (var item in m_listDatas)
            {
                if (func(item.Value))
                {
                    yield return item.Value;
                }
            }
        }

        private void _Init()
        {
            // The language name sets both the folder and the file suffix; for a language name X,
            // the path is configs/X/Heros_Str_X.
            string curLanguageName = TSingleton<LanguageManager>.GetInstance().GetCurLanguageName();

            XmlNodeList strDataList = CUpdateHelper.LoadConfigXmlNodeList("configs/"+curLanguageName+"/Heros_Str_"+curLanguageName, "xml");
            if (null != strDataList)
            {
                _LoadDataStringXML(strDataList[0]);
            }
           

            XmlNodeList list = CUpdateHelper.LoadConfigXmlNodeList("configs/Heros", "xml");
            if (null != list)
            {
                XmlNode rnode = list[0];
                XmlAttribute att = null;
                XmlNode node;
                DynamicCharactorData data;
                XmlNodeList hersRootNode = rnode.ChildNodes;
                for (int i = 0, imax = hersRootNode.Count; i < imax; i++)
                {
                    node = hersRootNode[i];
                    att = node.Attributes["ID"];
                    int heroID = Convert.ToInt32(att.Value);
                    data = new DynamicCharactorData(heroID);
                    DataHelper.InitFromXML(data, hersRootNode[i]);
                    // Heroes without a string entry keep the Name and Description left by
                    // DataHelper.InitFromXML.
                    if (this.m_listDatasString.ContainsKey(heroID))
                    {                    
                        data.Name = m_listDatasString[heroID].Name;
                        data.Description = m_listDatasString[heroID].Des;
                    }
                    // Indexer assignment, so if a hero ID repeats, the last node's data is kept.
                    m_listDatas[heroID] = data;
                }
                DevDebug.LogWarning("DynamicCharactorDataMgr:_Init:" + m_listDatas.Count);
            }
        }

        private void _LoadDataStringXML(XmlNode rnode)
        {
            XmlNodeList nodeList = rnode.ChildNodes;
            for (int i = 0; i < nodeList.Count; i++)
            {
                if (nodeList[i].Attributes["ID"] != null)
                {
                    int id = Convert.ToInt32(nodeList[i].Attributes["ID"].Value);

                    // The first string entry for an ID wins; later duplicates are skipped.
                    if (m_listDatasString.ContainsKey(id))
                        continue;

                    m_listDatasString.Add(id,new DynamicCharactorDataString(nodeList[i]));
                }
            }
        }
    }
}
