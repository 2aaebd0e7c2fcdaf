/*
 * A singleton that loads the charge reward table once, when it is constructed. The base config
 * file fills the list in node order. An optional per-channel file, whose name adds the channel ID
 * from LanguageManager, then replaces base entries that have a matching ID. Channel entries with
 * IDs not in the base file are dropped. GetData returns the first entry with the given ID, and
 * AllChargeAward gives a read-only view of the live list.
 */
using System.Collections.Generic;
using selneRo.Generic.Assets.Scripts.Utility;
using selneRo.Project.Assets.Scripts.DataManager;
using xGameUtility;

namespace selneRo.DataManager.RewardData
{
    public class ChargeAwardDataManager : TSingleton<ChargeAwardDataManager>,System.IDisposable
    {
        private List<ChargeAwardData> m_listData = new List<ChargeAwardData>();


        public ChargeAwardDataManager()
        {
            _Init();
        }
        
        public void Dispose()
        {
            m_listData.Clear();
        }

        public ChargeAwardData GetData(int Id)
        {
            // List.Find returns null when no entry has this ID.
            return m_listData.Find((ChargeAwardData data) => { return data.ID == Id; });
        }
 

        public IList<ChargeAwardData> AllChargeAward
        {
            get { return m_listData.AsReadOnly(); }
        }

        private void _Init()
        {
            var rootNodeList = AssetFileReader.LoadConfigXmlNodeList("configs/ChargeFrTO", "xml");
            // Without the base file, the list stays empty and the channel file is never read.
            if (rootNodeList == null)
            {
                return;
            }

            _LoadFromXML(rootNodeList[0]);

            var rootNodeListChannel = AssetFileReader.LoadConfigXmlNodeList("configs/ChargeFrTO_" + TSingleton<LanguageManager>.GetInstance().ChannelId, "xml");
            if (rootNodeListChannel != null)
            {
                _LoadFromXMLChannel(rootNodeListChannel[0]);
            }
        }

        private void _LoadFromXML(System.Xml.XmlNode rootNode)
        {
            // Clearing first means a repeated load replaces the table instead of appending to it.
            m_listData.Clear();

            System.Xml.XmlNodeList nodes = rootNode.ChildNodes;

            for (int index = 0; index < nodes.Count; index++)
            {
                ChargeAwardData data = new ChargeAwardData(nodes[index]);
                m_listData.Add(data);
            }
        }

        private void _LoadFromXMLChannel(System.Xml.XmlNode rootNode)
        {
            System.Xml.XmlNodeList nodes = rootNode.ChildNodes;

            for (int index = 0; index < nodes.Count; index++)
            {
                // Each channel node is fully parsed, including its Item dictionary, before the
                // code checks whether any base entry shares its ID.
                ChargeAwardData data = new ChargeAwardData(nodes[index]);

                // The loop does not stop at the first match. If the base file lists an ID more
                // than once, every copy is replaced by the same channel object.
                for (int i = 0; i < m_listData.Count; i++)
                {
                    if (m_listData[i].ID == data.ID)
                    {
                        m_listData[i] = data;
                    }
                }
            }
        }      
    }
}
