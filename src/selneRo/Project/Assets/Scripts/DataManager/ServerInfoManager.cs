/*
 * Loads named server endpoints from ServerConfig.xml in streaming assets on construction. Gates
 * can also be added at runtime under generated names Gate1, Gate2 and so on. GetPublisGate returns
 * the gate named by a 1-based index that AddPublishGateIndex advances. The remaining members hold
 * update URLs, limits, region and version settings that are set from outside. Setting UpdateType
 * also sets IsNewVersion. Init returns early once a load has finished, so repeat calls do not
 * re-read the file.
 */
using System;
using System.Xml;
using System.Collections.Generic;
using xGameUtility;
using selneRo.Generic.Assets.Scripts.Utility;

namespace selneRo.Project.Assets.Scripts.DataManager
{
    public class ServerInfo
    {
        public string   Name;
        public string   Ip;
        public int      Port;
    }

    public class ServerInfoManager : TSingleton<ServerInfoManager>, IDisposable
    {
        private Dictionary<string, ServerInfo> m_dicServerInfos;
        private bool m_bInit;
        private int m_FrameLimit = 25;
        /// <summary>
        /// Starts at 1 to match the first name AddGate generates, and it only ever grows.
        /// </summary>
        private int m_curGateIndex = 1;
        private int m_Five2FiveLimit;
        private string m_sUpdateUrl;
        private string m_sNewUpdateUrl;
        private string m_sNormalVersionUrl;
        private string m_sPhpRetIp = string.Empty;
        private string m_sPhpRetPort = string.Empty;
        private UPDATE_TYPE m_eUpdateType;
        private string m_appStarUrl;
        private bool m_bChina;
        private bool m_bNewVersion;
        private bool m_bSimple = true;
        public ServerInfoManager()
        {
            m_bInit = false;
            m_dicServerInfos = new Dictionary<string, ServerInfo>();
            Init();
        }      
       
        public bool Init()
        {
            if (m_bInit)
            {
                return true;
            }

            XmlNodeList rootNodeList = FS.loadXmlNodeListFromStreamingAssetsPath("ServerConfig.xml");
            if (rootNodeList == null)
            {
                DevDebug.LogError("ServerInfoManager: nodeList == null");
                return false;
            }
            return _LoadFromXML(rootNodeList[0]);
        }

        public void Dispose()
        {
            m_dicServerInfos.Clear();
        }

        public void AddGate(string ip, int port)
        {
            // Finds the lowest free index starting at 1. With Gate1 and Gate3 present it picks
            // Gate2, so a config entry named that way takes up that number.
            int gateIndex = 0;

            do
            {
                ++gateIndex;
            }
            while (m_dicServerInfos.ContainsKey("Gate" + gateIndex));


            DevDebug.Log("Add Gate" + gateIndex + "/ip:" + ip + "/port:" + port);

            ServerInfo info = new ServerInfo();
            info.Name = "Gate" + gateIndex;
            info.Ip = ip;
            info.Port = port;
            // The search above guarantees the name is free, so this Add does not hit a duplicate
            // key.
            m_dicServerInfos.Add(info.Name, info);
		}

		public ServerInfo GetPublisGate()
		{
			// Returns null once the index passes the last gate. For example, with Gate1 and Gate2
			// present, it returns null after two calls to AddPublishGateIndex, since the index
			// does not wrap.
			if (m_dicServerInfos.ContainsKey ("Gate" + m_curGateIndex)) {
				return m_dicServerInfos["Gate" + m_curGateIndex];
			}
            return null;
		}

		public void AddPublishGateIndex()
		{
			m_curGateIndex += 1; 
		}

        public bool GetServerInfo(string sName, out ServerInfo info)
        {
            // On a miss, info is null and false is returned; the log line only adds a diagnostic.
            bool bRet = m_dicServerInfos.TryGetValue(sName, out info);
            if (info == null)
            {
                DevDebug.Log("GetServerInfo: null for " + sName);
            }
            return bRet;
        }

        private bool _LoadFromXML(XmlNode rootNode)
        {
            XmlNodeList nodes = rootNode.ChildNodes;
            for (int i = 0; i < nodes.Count; i++)
            {
                // Nodes without a Name attribute are skipped. This includes comment and text
                // nodes, whose Attributes is null.
                if (nodes[i].Attributes != null && nodes[i].Attributes["Name"] != null)
                {
                    ServerInfo info = new ServerInfo();

                    info.Name = nodes[i].Attributes["Name"].Value;

                    string sKey = "Ip";
                    if (nodes[i].Attributes[sKey] != null)
                    {
                        // A missing Ip leaves the field null, and a missing Port leaves it 0.
                        info.Ip = nodes[i].Attributes[sKey].Value;
                    }

                    sKey = "Port";
                    if (nodes[i].Attributes[sKey] != null)
                    {
                        // Convert.ToInt32 throws on a non-numeric Port, which aborts the load
                        // before m_bInit is set.
                        info.Port = Convert.ToInt32(nodes[i].Attributes[sKey].Value);
                    }

                    // Dictionary.Add throws on a repeated Name, which also leaves m_bInit false so
                    // a later Init tries again.
                    m_dicServerInfos.Add(info.Name, info);
                }
            }

            // Set even when no node matched, so a file with no usable entries still counts as
            // loaded.
            m_bInit = true;
            return true;
        }

        public string UpdateUrl
        {
            get { return m_sUpdateUrl; }
            set { m_sUpdateUrl = value; }
        }
        public string NewUpdateUrl
        {
            get { return m_sNewUpdateUrl; }
            set { m_sNewUpdateUrl = value; }
        }
        public string NormalVersionUrl
        {
            get { return m_sNormalVersionUrl; }
            set { m_sNormalVersionUrl = value; }
        }
        public int FrameLimit
        {
            get { return m_FrameLimit; }
            set { m_FrameLimit = value; }
        }
        public int Five2FiveLimit
        {
            get { return m_Five2FiveLimit; }
            set { m_Five2FiveLimit = value; }
        }
        public UPDATE_TYPE UpdateType
        {
            get{return m_eUpdateType;}
            set
            {
                m_eUpdateType = value;
                // IsNewVersion has a private setter, so this setter is the only place it changes.
                IsNewVersion = m_eUpdateType == UPDATE_TYPE.NEW_VERSION;
            }
	    }
        public string PhpRetIp
        {
            get { return m_sPhpRetIp; }
            set { m_sPhpRetIp = value; }
        }
        public string PhpRetPort
        {
            get { return m_sPhpRetPort; }
            set { m_sPhpRetPort = value; }
        }
        public string AppStarUrl
        {
            get { return m_appStarUrl; }
            set { m_appStarUrl = value; }
        }
        public bool Simple
        {
            get { return m_bSimple; }
            set { m_bSimple = value; }
        }
        public bool IsChina
        {
            get { return m_bChina; }
            set { m_bChina = value; }
        }

        public int ClientVersion { get; set; }

        public bool IsNewVersion
        {
            get { return m_bNewVersion; }
            private set { m_bNewVersion = value; }
        }
    }  
}
