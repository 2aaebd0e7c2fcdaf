/*
 * Keeps two id-keyed tables of rows that a subclass's _Read builds from XML RECORD elements: a
 * base table loaded by Init and an optional per-level extra table loaded by LoadExData. GetData
 * looks in the extra table first and falls back to the base one. RemoveExData drops only the extra
 * table, and Dispose empties both. _IntList is a helper for _Read implementations that parse list
 * attributes.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml;
using selneRo.Generic.Assets.Scripts.Utility;
using xGameUtility;
using xGameUtility.Helper;

namespace xGameEngine.TriggerEvent
{
    /// <summary>
    /// A trigger table of RECORD rows by ID (configs/Name) and a level's extra table
    /// (configs/level_Name) that overrides it by id; the manager of each table reads its rows.
    /// </summary>
    public abstract class TriggerTableManager<T, TData> : TSingleton<T>, IDisposable where T : class, new()
    {
        private Dictionary<int, TData> m_dicData = new Dictionary<int, TData>();
        private Dictionary<int, TData> m_dicDataEx = new Dictionary<int, TData>();
        private readonly string m_strName;

        protected TriggerTableManager(string strName)
        {
            m_strName = strName;
        }

        protected abstract TData _Read(XmlNode node);

        public void Init()
        {
            m_dicData.Clear();
            // Clearing first drops rows from an earlier load that the file no longer holds.
            _Load("configs/" + m_strName, m_dicData);
        }

        public void LoadExData(string strDataFile)
        {
            m_dicDataEx.Clear();
            // For example, LoadExData("level1") on the "TriggerTag" table reads
            // configs/level1_TriggerTag.
            _Load(string.Format("configs/{0}_{1}", strDataFile, m_strName), m_dicDataEx);
        }

        public void RemoveExData()
        {
            m_dicDataEx.Clear();
        }

        public TData GetData(int id)
        {
            TData data;
            // An extra-table row replaces the base row as a whole, not field by field.
            if (m_dicDataEx.TryGetValue(id, out data))
            {
                return data;
            }
            m_dicData.TryGetValue(id, out data);
            // When the id is in neither table, the result is default(TData), which is null for a
            // class.
            return data;
        }

        public void Dispose()
        {
            m_dicData.Clear();
            m_dicDataEx.Clear();
        }

        // "1;2;3" (commas also accepted)
        protected static List<int> _IntList(XmlNode node, string name)
        {
            List<int> list = new List<int>();
            string text = XMLDataHelper.Parse<string>(node, name, null);
            if (string.IsNullOrEmpty(text))
            {
                return list;
            }
            // For example, "1; 2,,x" splits into "1", " 2" and "x" and yields [1, 2], because
            // entries that are not integers are skipped.
            string[] parts = text.Split(new char[] { ';', ',' }, StringSplitOptions.RemoveEmptyEntries);
            for (int i = 0; i < parts.Length; i++)
            {
                int value;
                if (int.TryParse(parts[i].Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out value))
                {
                    list.Add(value);
                }
            }
            return list;
        }

        private void _Load(string path, Dictionary<int, TData> map)
        {
            XmlNodeList list = AssetFileReader.LoadConfigXmlNodeList(path, "xml");
            if (list == null)
            {
                // A missing file leaves the map as the caller cleared it.
                return;
            }
            // The rows are the children of the first top-level node.
            XmlNodeList records = list[0].ChildNodes;
            for (int i = 0; i < records.Count; i++)
            {
                XmlNode node = records[i];
                if (node.NodeType != XmlNodeType.Element || node.Attributes["ID"] == null)
                {
                    continue;
                }
                // When two rows share an ID, the later one wins.
                map[XMLDataHelper.Parse(node, "ID", 0)] = _Read(node);
            }
        }
    }
}
