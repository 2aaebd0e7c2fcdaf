/*
 * Builds two lookup tables from one XML config. Rows with a nonzero cluster attribute are grouped
 * into CharClusterData objects that hold (spawn point, role id) pairs. Rows with cluster 0 become
 * CharDegreeData entries, each carrying a role's team, road and power values. Init must run before
 * any lookup, because both lists start empty and only _LoadFromXML fills them. GetCluID scans
 * clusters for a role/spawn pair, while GetDegree and GetRoadID resolve a role plus team through
 * GetDegreeDatabyTeamId, returning -1 when nothing matches.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using System.Xml;
using xGameUtility;
using selneRo.Generic.Assets.Scripts.Utility;
using xGameUtility.Helper;

namespace selneRo.DataManager.CharCluster
{
    public class CharClusterDataMgr : TSingleton<CharClusterDataMgr>, System.IDisposable
    {
        private List<CharClusterData> m_roleslist = new List<CharClusterData>();
        private List<CharDegreeData> m_roledrgreelist = new List<CharDegreeData>();

        public CharClusterDataMgr()
        {

        }

        public CharClusterData GetDataByCluID(int id)
        {           
            return _FindCharData(id);
        }

        /// <summary>
        /// Scans clusters in the order they were added, so if a role/spawn pair sits in several
        /// clusters the first one wins; -1 means no cluster holds the pair.
        /// </summary>
        public int GetCluID(int roleid, int spawnpoint)
        {
            for (int i = 0; i < m_roleslist.Count; i++)
            {
                if (m_roleslist[i].HasRoleID(roleid, spawnpoint))
                {
                    return m_roleslist[i].CluID;
                }
            }
            return -1;
        }

        /// <summary>
        /// Returns the DeGreeID of the first degree entry whose role and team both match, or -1
        /// when none does; GetRoadID uses the same lookup.
        /// </summary>
        public int GetDegree(int roleid,int teamid)
        {
            CharDegreeData data = GetDegreeDatabyTeamId(roleid,teamid);
            if (data == null) return -1;

            return data.DeGreeID;
        }

        public int GetRoadID(int roleid,int teamid)
        {
            CharDegreeData data = GetDegreeDatabyTeamId(roleid,teamid);
            if (data == null) return -1;

            return (int)data.RoadID;
        }

        /// <summary>
        /// Matches on road instead of team; RoadID is compared by its integer value, so roadid must
        /// follow the RoadType numbering.
        /// </summary>
        public CharDegreeData GetDegreeData(int roleid, int roadid)
        {
            return m_roledrgreelist.Find(data => 
            {
                return data.RoleID == roleid && (int)data.RoadID == roadid;
            });
        }

        public CharDegreeData GetDegreeDatabyTeamId(int roleid,int teamid)
        {
            return m_roledrgreelist.Find(data =>
            {
                return data.RoleID == roleid && data.TeamID == teamid;
            });
        }

        public void Dispose()
        {
            m_roleslist.Clear();
            m_roledrgreelist.Clear();
        }

        public void Init()
        {
            // Only the first node of the loaded list is used as the root; a null list leaves both
            // tables as they were.
            XmlNodeList node = AssetFileReader.LoadConfigXmlNodeList("configs/Initial/Initial_7", "xml");
            if (node == null)
                return;

            _LoadFromXML(node[0]);
        }


        private  void _LoadFromXML(XmlNode rootNode)
        {
            XmlNodeList nodeList = rootNode.ChildNodes;
            for (int i = 0; i < nodeList.Count; i++)
            {
                // Rows without a maptmpid attribute are skipped entirely, whatever else they
                // carry.
                if (nodeList[i].Attributes["maptmpid"] != null)
                {
                    // A cluster value of 0 sends the row to the degree table; any other value is
                    // treated as a cluster id.
                    int cluID = XMLDataHelper.Parse(nodeList[i], "cluster", 0);
                    if (cluID == 0)
                    {
                        int type = XMLDataHelper.Parse(nodeList[i], "roletype", 0);
                        // Rows with roletype 1 are left out of the degree table.
                        if (type == 1) continue;

                        CharDegreeData data = new CharDegreeData(XMLDataHelper.Parse(nodeList[i], "roletmplid", 0));                        
                        data.TeamID = XMLDataHelper.Parse(nodeList[i], "teamid", 0);
                        data.RoadID = (RoadType)XMLDataHelper.Parse(nodeList[i], "roadid", 0);
                        data.DeGreeID =XMLDataHelper.Parse(nodeList[i], "powerid", 0);

                        if (!m_roledrgreelist.Contains(data))
                        {
                            m_roledrgreelist.Add(data);
                        }                 
                    }
                    else
                    {
                        // Rows that share a cluster id accumulate into one CharClusterData, which
                        // is created on first sight. For example, two rows with cluster 5 and role
                        // 100 at relive points 1 and 2 yield one cluster 5 holding two pairs.
                        CharClusterData data = _FindCharData(cluID);
                        if (data == null)
                        {
                            data = new CharClusterData(cluID);
                            m_roleslist.Add(data);
                        }
                        // relivepoint becomes the spawn point, passed with 1 as its fallback
                        // argument, and roletmplid becomes the role id; AddRoleID takes the spawn
                        // point first.
                        data.AddRoleID(XMLDataHelper.Parse(nodeList[i], "relivepoint", 1), XMLDataHelper.Parse(nodeList[i], "roletmplid", 0));
                    }

                }
            }
        }


        private CharClusterData _FindCharData(int id)
        {
            return m_roleslist.Find(data => { 
                    return data.CluID == id;                
            });
        }

    }



    /// <summary>
    /// Plain pair of spawn point and role id, stored inside a cluster.
    /// </summary>
    public class CharData
    {
        public int RoleID;
        public int SpawnPoint;

        public CharData(int sid,int rid)
        {
            SpawnPoint = sid;
            RoleID = rid;
        }

    }

    /// <summary>
    /// One cluster id with its role/spawn pairs; AddRoleID and HasRoleID compare the same two
    /// fields, so an exact repeat of a pair is not stored twice.
    /// </summary>
    public class CharClusterData
    {
        private List<CharData> m_rolelist = new List<CharData>();

        public CharClusterData(int ID)
        {
            CluID = ID;
        }

        public int CluID { get; private set; }

        public int MapID { get; set; }

        public int TeamID { get; set; }

        public int SpawnPoint { get; set; }


        public bool HasRoleID(int roleid,int spawnid)
        {
            return null != m_rolelist.Find(data => {

                return data.RoleID == roleid && data.SpawnPoint ==  spawnid;

            });
        }




        /// <summary>
        /// Returns the live list rather than a copy, so a caller that changes it changes the
        /// cluster.
        /// </summary>
        public List<CharData> RoleList
        {
            get { return m_rolelist; }
        }

        public void AddRoleID(int spawnid,int roleid)
        {
            if (m_rolelist.Find(data =>{
                return data.RoleID == roleid && data.SpawnPoint == spawnid;
            }) == null)
            {
                CharData cdata = new CharData(spawnid, roleid);
                m_rolelist.Add(cdata);
            }
        }

    }

    /// <summary>
    /// Per-role data from cluster-0 rows; the constructor sets only the role, and the loader fills
    /// team, road and degree afterwards.
    /// </summary>
    public class CharDegreeData
    {
        public CharDegreeData(int roleid)
        {
            RoleID = roleid;
        }

        public int RoleID { get; set; }

        public int TeamID { get; set; }

        public int DeGreeID { get; set; }

        public RoadType RoadID { get; set; }

    }


}
