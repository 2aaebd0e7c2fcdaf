/*
 * Builds an id-keyed table of FXData from the config rows in the constructor, and GetData only
 * looks entries up, so nothing is read again afterwards.
 */
using System.Collections.Generic;
using System.Xml;
using selneRo.Generic.Assets.Scripts.Utility;
using xGameData.FX;
using xGameUtility;
using xGameUtility.Helper;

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
            // No file leaves the table empty, so every GetData returns null.
            if (list == null)
            {
                return;
            }
            XmlNodeList records = list[0].ChildNodes;
            for (int i = 0; i < records.Count; i++)
            {
                XmlNode node = records[i];
                // Nodes with no attributes, such as comments or text, and rows lacking ID are
                // skipped.
                if (node.Attributes == null || node.Attributes["ID"] == null)
                {
                    continue;
                }
                FXData data = new FXData();
                data.ID = XMLDataHelper.Parse(node, "ID", 0);
                data.ResPath = XMLDataHelper.Parse(node, "ResPath", string.Empty);
                data.BindNodeName = XMLDataHelper.Parse(node, "BindNodeName", string.Empty);
                data.PlayTime = XMLDataHelper.Parse(node, "PlayTime", 0f);
                data.Scale = XMLDataHelper.Parse(node, "Scale", 100);
                // Any nonzero value counts as true.
                data.iSCanacel = XMLDataHelper.Parse(node, "iSCanacel", 0) != 0;
                // The indexer rather than Add: a repeated ID replaces the earlier row instead of
                // throwing.
                m_dicData[data.ID] = data;
            }
        }

        public FXData GetData(int id)
        {
            FXData data;
            // An unknown id leaves data null.
            m_dicData.TryGetValue(id, out data);
            return data;
        }
    }
}
