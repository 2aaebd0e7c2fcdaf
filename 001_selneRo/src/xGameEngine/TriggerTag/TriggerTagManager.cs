using System;
using System.Collections.Generic;
using System.Xml;
using selneRo.Generic.Assets.Scripts.Utility;
using xGameData.TriggerTag;
using xGameEngine.TriggerEvent;
using xGameUtility;

namespace xGameEngine.TriggerTag
{
    /// <summary>
    /// The trigger tag table (configs/TriggerTag, RECORD rows with ID, InitCount, MaxOverlap,
    /// LastedTime, IsInfinite and FXs "1;2") and a level's extra table that overrides it by id.
    /// </summary>
    public class TriggerTagManager : TSingleton<TriggerTagManager>, IDisposable
    {
        private Dictionary<int, TriggerTagData> m_dicData = new Dictionary<int, TriggerTagData>();
        private Dictionary<int, TriggerTagData> m_dicDataEx = new Dictionary<int, TriggerTagData>();

        public void Init()
        {
            m_dicData.Clear();
            _Load("configs/TriggerTag", m_dicData);
        }

        public void LoadExData(string strDataFile)
        {
            m_dicDataEx.Clear();
            _Load(string.Format("configs/{0}_TriggerTag", strDataFile), m_dicDataEx);
        }

        public void RemoveExData()
        {
            m_dicDataEx.Clear();
        }

        public TriggerTagData GetData(int id)
        {
            TriggerTagData data;
            if (m_dicDataEx.TryGetValue(id, out data))
            {
                return data;
            }
            m_dicData.TryGetValue(id, out data);
            return data;
        }

        public void Dispose()
        {
            m_dicData.Clear();
            m_dicDataEx.Clear();
        }

        private static void _Load(string path, Dictionary<int, TriggerTagData> map)
        {
            XmlNodeList list = AssetFileReader.LoadConfigXmlNodeList(path, "xml");
            if (list == null)
            {
                return;
            }
            XmlNodeList records = list[0].ChildNodes;
            for (int i = 0; i < records.Count; i++)
            {
                XmlNode node = records[i];
                if (node.NodeType != XmlNodeType.Element || node.Attributes["ID"] == null)
                {
                    continue;
                }
                TriggerTagData data = new TriggerTagData();
                data.ID = XmlValue.Int(node, "ID");
                data.InitCount = XmlValue.Int(node, "InitCount");
                data.MaxOverlap = XmlValue.Int(node, "MaxOverlap");
                data.LastedTime = XmlValue.Float(node, "LastedTime");
                data.IsInfinite = XmlValue.Int(node, "IsInfinite") != 0;
                data.FXs = XmlValue.IntList(node, "FXs");
                map[data.ID] = data;
            }
        }
    }
}
