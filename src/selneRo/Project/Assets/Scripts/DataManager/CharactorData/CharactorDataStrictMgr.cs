/*
 * Holds attribute restriction entries from configs/AttAstrict, keyed by each entry's DataType,
 * plus an optional overlay set loaded from a file named after a given prefix. GetData checks the
 * overlay first and falls back to the base table. As a result, an overlay entry hides the base
 * entry with the same type until RemoveExData drops the overlay. In both loads the first entry for
 * a type is kept and later duplicates are ignored.
 */
namespace selneRo.Project.Assets.Scripts.DataManager.CharactorData
{
    using System;
    using System.Collections.Generic;
    using System.Xml;
    using selneRo.Generic.Assets.Scripts.Utility;
    using xGameUtility;


    public class CharactorDataStrictMgr : TSingleton<CharactorDataStrictMgr>, IDisposable
    {
        private IDictionary<int, CHaractorDataStrict> m_mapDatas;
        private IDictionary<int, CHaractorDataStrict> m_mapDatasEx;

        public CharactorDataStrictMgr()
        {
            this.m_mapDatas = new Dictionary<int, CHaractorDataStrict>();
            this._Init();
        }

        public void Dispose()
        {
            this.m_mapDatas.Clear();
            // The overlay map exists only after LoadExData has run, so it may be null here.
            if (this.m_mapDatasEx != null)
            {
                this.m_mapDatasEx.Clear();
            }
        }

        public CHaractorDataStrict GetData(int iDataID)
        {
            CHaractorDataStrict strict;
            if (this.m_mapDatasEx != null)
            {
                this.m_mapDatasEx.TryGetValue(iDataID, out strict);
                if (strict != null)
                {
                    return strict;
                }
            }
            this.m_mapDatas.TryGetValue(iDataID, out strict);
            return strict;
        }

        private void _Init()
        {
            // Loading only into an empty table keeps the first-entry-wins rule and avoids
            // duplicate keys.
            if (this.m_mapDatas.Count <= 0)
            {
                XmlNodeList list = AssetFileReader.LoadConfigXmlNodeList("configs/AttAstrict", "xml");
                if (list != null)
                {
                    XmlNodeList childNodes = list[0].ChildNodes;
                    for (int i = 0; i < childNodes.Count; i++)
                    {
                        if (childNodes[i].Attributes["Type"] != null)
                        {
                            CHaractorDataStrict strict = new CHaractorDataStrict();
                            // Nodes that fail to parse, or that repeat a type already stored, are
                            // dropped.
                            if (strict.LoadFromXML(childNodes[i]) && !this.m_mapDatas.ContainsKey(strict.DataType))
                            {
                                this.m_mapDatas.Add(strict.DataType, strict);
                            }
                        }
                    }
                }
            }
        }

        public void RemoveExData()
        {
            if (this.m_mapDatasEx != null)
            {
                this.m_mapDatasEx.Clear();
                // Setting the field to null, not just clearing it, makes GetData skip the overlay
                // lookup entirely.
                this.m_mapDatasEx = null;
            }
        }

        /// <summary>
        /// A second call adds to the existing overlay, and types already present stay as they are.
        /// With a prefix such as Arena, the file read is configs/Arena_AttAstrict.
        /// </summary>
        public void LoadExData(string strFile)
        {
            if (this.m_mapDatasEx == null)
            {
                this.m_mapDatasEx = new Dictionary<int, CHaractorDataStrict>();
            }
            XmlNodeList list = AssetFileReader.LoadConfigXmlNodeList(string.Format("configs/{0}_AttAstrict", strFile), "xml");
            if (list != null)
            {
                XmlNodeList childNodes = list[0].ChildNodes;
                for (int i = 0; i < childNodes.Count; i++)
                {
                    if (childNodes[i].Attributes["Type"] != null)
                    {
                        CHaractorDataStrict strict = new CHaractorDataStrict();
                        if (strict.LoadFromXML(childNodes[i]) && !this.m_mapDatasEx.ContainsKey(strict.DataType))
                        {
                            this.m_mapDatasEx.Add(strict.DataType, strict);
                        }
                    }
                }
            }
        }
    }
}
