/*
 * Loads chat entries from configs/Chat into a list once, guarded by m_bInit, and serves lookups by
 * ID and by scene type. The constructor triggers the load. Init returns false only when the file
 * cannot be loaded, and true when the data is already present or was just read.
 */
namespace selneRo.Project.Assets.Scripts.DataManager.ChatData
{
    using System;
    using System.Collections.Generic;
    using System.Xml;
    using selneRo.Generic.Assets.Scripts.Utility;
    using xGameUtility;

    public class ChatDataManager : TSingleton<ChatDataManager>, IDisposable
    {
        private bool m_bInit;
        private List<ChatData> m_listData = new List<ChatData>();

        public ChatDataManager()
        {
            this.Init();
        }

        public bool Init()
        {
            if (!this.m_bInit)
            {
                XmlNodeList list = AssetFileReader.LoadConfigXmlNodeList("configs/Chat", "xml");
                if (list == null)
                {
                    return false;
                }
                // The flag is set only inside _LoadFromXML, so after a failed load the next Init
                // call tries again.
                return this._LoadFromXML(list[0]);
            }
            return true;
        }

        private bool _LoadFromXML(XmlNode rootNode)
        {
            // Clearing first keeps a repeated load from doubling the entries.
            this.m_listData.Clear();
            XmlNodeList childNodes = rootNode.ChildNodes;
            for (int i = 0; i < childNodes.Count; i++)
            {
                if (childNodes[i].Attributes["ID"] != null)
                {
                    ChatData item = new ChatData();
                    if (item.LoadFromXMLNode(childNodes[i]))
                    {
                        this.m_listData.Add(item);
                    }
                }
            }
            this.m_bInit = true;
            return true;
        }

        public void Dispose()
        {
            this.m_listData.Clear();
        }

        public ChatData GetData(int ID)
        {
			if (this.m_listData != null) {
				// Linear search; with duplicate IDs the earliest entry is returned, and null when
				// none matches.
				return this.m_listData.Find(data => { return data.ID == ID; });
			} else {
				return null;
			}
        }

        public IList<ChatData> GetDatasByType(ChatSceneType sceneType)
        {
            List<ChatData> list = new List<ChatData>();
            for (int i = 0; i < this.m_listData.Count; i++)
            {
                if (this.m_listData[i].SceneTypeList.Contains(sceneType))
                {
                    list.Add(this.m_listData[i]);
                }
            }
            // A read-only wrapper over a fresh list, so callers can neither add nor remove
            // entries, and nothing they do changes the manager's list.
            return list.AsReadOnly();
        }
    }
}
