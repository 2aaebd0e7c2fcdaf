using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml;
using selneRo.Generic.Assets.Scripts.Utility;
using xGameData.FX;
using xGameUtility;

namespace xGameEngine.FX
{
    /// <summary>
    /// Loads the effect table (configs/FXData, RECORD rows) once, on construction.
    /// </summary>
    public class FxDataManager : TSingleton<FxDataManager>
    {
        private Dictionary<int, FXData> m_dicData = new Dictionary<int, FXData>();

        public FxDataManager()
        {
            XmlNodeList list = AssetFileReader.LoadConfigXmlNodeList("configs/FXData", "xml");
            if (list == null)
            {
                return;
            }
            XmlNodeList records = list[0].ChildNodes;
            for (int i = 0; i < records.Count; i++)
            {
                XmlNode node = records[i];
                if (node.Attributes == null || node.Attributes["ID"] == null)
                {
                    continue;
                }
                FXData data = new FXData();
                data.ID = _Int(node, "ID", 0);
                data.ResPath = _Str(node, "ResPath");
                data.BindNodeName = _Str(node, "BindNodeName");
                data.PlayTime = _Float(node, "PlayTime", 0f);
                data.Scale = _Int(node, "Scale", 100);
                data.iSCanacel = _Int(node, "iSCanacel", 0) != 0;
                m_dicData[data.ID] = data;
            }
        }

        public FXData GetData(int id)
        {
            FXData data;
            m_dicData.TryGetValue(id, out data);
            return data;
        }

        private static string _Str(XmlNode node, string name)
        {
            XmlAttribute attr = node.Attributes[name];
            return attr != null ? attr.Value : string.Empty;
        }

        private static int _Int(XmlNode node, string name, int def)
        {
            int value;
            return int.TryParse(_Str(node, name), NumberStyles.Integer, CultureInfo.InvariantCulture, out value) ? value : def;
        }

        private static float _Float(XmlNode node, string name, float def)
        {
            float value;
            return float.TryParse(_Str(node, name), NumberStyles.Float, CultureInfo.InvariantCulture, out value) ? value : def;
        }
    }
}
