/*
 * Reads hero IDs from the ServerHeroSkillList config when the singleton is constructed. Each XML
 * child node becomes a ServerControllHeroData. Its LoadFromXML reads ID and passes it at once to
 * UseHeroSkillHelper.AddServerHeroTestID, so loading the list is also what registers the heroes
 * with that helper. The manager keeps the objects in m_listData in file order.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using selneRo.Generic.Assets.Scripts.Utility;
using selneRo.Project.UIScript;
using xGameUtility;
using xGameUtility.Helper;
using selneRo.Project.Assets.Scripts.GameLogic.Skill;

namespace selneRo.DataManager.ServerControllHeroSkill
{
    public class ServerControllHeroData
    {
        private int _heroID;

        public ServerControllHeroData()
        {
        }

        public int HeroID
        {
            get { return _heroID; }
            private set { _heroID = value; }
        }

        public void LoadFromXML(XmlNode rootNode)
        {
            // A node without an ID parses to 0, and that 0 is still passed to the helper.
            _heroID = XMLDataHelper.Parse(rootNode, "ID", 0);
            UseHeroSkillHelper.AddServerHeroTestID(_heroID);
        }
    }

    class ServerControllHeroDataMgr : TSingleton<ServerControllHeroDataMgr>, IDisposable
    {
        private List<ServerControllHeroData> m_listData = new List<ServerControllHeroData>();

        public ServerControllHeroDataMgr()
        {
            _Init();
        }
     
        public void Dispose()
        {
            m_listData.Clear();
        }

        private void _Init()
        {
            var rootNodeList = CUpdateHelper.LoadConfigXmlNodeList("configs/ServerHeroSkillList", "xml");
            // If the config is missing, the list stays empty and no hero is registered.
            if (rootNodeList == null)
            {
                return;
            }

            _LoadFromXML(rootNodeList[0]);
        }

        private void _LoadFromXML(XmlNode rootNode)
        {
            m_listData.Clear();
            // Every child node is treated as a hero entry, in document order.
            XmlNodeList nodes = rootNode.ChildNodes;

            for (int index = 0; index < nodes.Count; index++)
            {
                ServerControllHeroData data = new ServerControllHeroData();
                data.LoadFromXML(nodes[index]);
                m_listData.Add(data);
            }
        }
    }
}
