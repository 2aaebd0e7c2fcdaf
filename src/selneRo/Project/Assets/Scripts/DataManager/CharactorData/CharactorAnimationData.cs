/*
 * Maps character animation types to clip names per model ID, read from configs/Motion. Each record
 * becomes a CharactorAnimationData whose slots are filled from the attribute that a shared static
 * table names for each type index. The manager groups records by ID into lists in file order, and
 * lookups fall back to the ID 1 group when an ID is unknown. Per-instance name overrides are added
 * and removed through the manager, on the first record of a group.
 */
using System;
using UnityEngine;
using xGameUtility;
using xGameUtility.Helper;
using selneRo.Generic.Assets.Scripts.Utility;
using System.Xml;
using System.Collections.Generic;
using selneRo.DataManager.BattleNotice;

namespace selneRo.Project.Assets.Scripts.DataManager.CharactorData
{
    public class CharactorAnimationData : IDisposable
    {
        /// <summary>
        /// Shared by all instances and filled by the first constructor call.
        /// </summary>
        static bool m_bInit = false;
        /// <summary>
        /// Attribute name for each CharactorAnimType index; the read loop indexes it for every
        /// value below TYPE_NUM, so each such index needs an entry here.
        /// </summary>
        static string[] m_nameReflection = new string[19];
        string[] m_arrAnims = new string[(int)CharactorAnimType.TYPE_NUM];
        /// <summary>
        /// Instance ID mapped to its own dictionary from animation type index to override name.
        /// </summary>
        Dictionary<int, Dictionary<int, string> > m_battleAnims = new Dictionary<int, Dictionary<int, string>>();
        public CharactorAnimationData(XmlNode node)
        {
            if (!m_bInit)
            {
                m_nameReflection[(int)CharactorAnimType.STAND] = "Stand";
                m_nameReflection[(int)CharactorAnimType.WALK] = "Walk";
                m_nameReflection[(int)CharactorAnimType.RUN] = "Run";
                m_nameReflection[(int)CharactorAnimType.REWALK] = "ReWalk";
                m_nameReflection[(int)CharactorAnimType.RERUN] = "ReRun";
                m_nameReflection[(int)CharactorAnimType.BATTLESTAND] = "BattleStand";
                m_nameReflection[(int)CharactorAnimType.BATTLEWALK] = "BattleWalk";
                m_nameReflection[(int)CharactorAnimType.BATTLERUN] = "BattleRun";
                m_nameReflection[(int)CharactorAnimType.BATTLEREWALK] = "BattleReWalk";
                m_nameReflection[(int)CharactorAnimType.BATTLERERUN] = "BattleReRun";
                m_nameReflection[(int)CharactorAnimType.HIT] = "Hit";
                m_nameReflection[(int)CharactorAnimType.BATTLEHIT] = "BattleHit";
                m_nameReflection[(int)CharactorAnimType.KNOCKDOWN] = "KnockDown";
                m_nameReflection[(int)CharactorAnimType.KNOCKBACK] = "KnockBack";
                m_nameReflection[(int)CharactorAnimType.KNOCKFLOAT] = "KnockFloat";
                m_nameReflection[(int)CharactorAnimType.DIE] = "Death";
                m_nameReflection[(int)CharactorAnimType.DISPLAY] = "Display";
                m_nameReflection[(int)CharactorAnimType.WIN] = "Win";
                m_nameReflection[(int)CharactorAnimType.DEFEAT] = "Defeat";
                m_bInit = true;
            }

            // Without an ID attribute the object keeps ID 0, Index 0 and null clip names, yet the
            // manager still stores it under ID 0.
            if (node.Attributes["ID"] == null)
            {
                return;
            }
            this.ID = XMLDataHelper.Parse(node, "ID", 0);
            this.Index = XMLDataHelper.Parse(node, "Index", 0);
            for (int i = 0; i < (int)CharactorAnimType.TYPE_NUM; ++i)
            {
                // A missing attribute gives an empty name, so a model lacking a clip returns ""
                // for that type.
                m_arrAnims[i] = XMLDataHelper.Parse(node, m_nameReflection[i], string.Empty);
            }
        }

        public int ID { get; private set; }
        public int Index { get; private set; }

        public void Dispose()
        {
            m_arrAnims = null;
        }

        /// <summary>
        /// Adds an override only when the type index is below TYPE_NUM, the instance ID is nonzero
        /// and no name is set yet for that pair. An existing entry is never overwritten and must be
        /// deleted first; for example, setting type 3 for instance 7 twice returns true and then
        /// false.
        /// </summary>
        public bool SetChangeAnimationName(int NumID, string animname, int intanceID)
        {
            if(NumID >= (int)CharactorAnimType.TYPE_NUM)
                return false;
            
            if(intanceID == 0)
                return false;
            if(m_battleAnims.ContainsKey(intanceID))
            {
                if (m_battleAnims[intanceID].ContainsKey(NumID))
                    return false;
                m_battleAnims[intanceID].Add(NumID, animname);
            }
            else
            {
                Dictionary<int, string> tempAnimList = new Dictionary<int, string>();
                tempAnimList.Add(NumID, animname);
                m_battleAnims.Add(intanceID, tempAnimList);
            }
            return true;
        }

		/// <summary>
		/// Removes the override for this instance and type whatever name is passed, and returns
		/// false if none existed; the instance's inner dictionary stays even when emptied.
		/// </summary>
		public bool DelChangeAnimationName(int NumID, string animname, int intanceID)
        {
            if (m_battleAnims.ContainsKey(intanceID) && m_battleAnims[intanceID].ContainsKey(NumID))
            {
                m_battleAnims[intanceID].Remove(NumID);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Reads only the loaded clip names and returns empty for indices at or beyond TYPE_NUM.
        /// </summary>
        public string GetAnimationName(CharactorAnimType animType)
        {
            if (animType >= CharactorAnimType.TYPE_NUM)
            {
                return string.Empty;
            }
            return m_arrAnims[(int)animType];
        }
    }

    public class CharactorAnimationDataMgr : TSingleton<CharactorAnimationDataMgr>, IDisposable
    {
        /// <summary>
        /// Model ID mapped to its records in file order; GetData's index selects by list position,
        /// not by the parsed Index attribute.
        /// </summary>
        private Dictionary<int, List<CharactorAnimationData>> m_mapDatas;

        public CharactorAnimationDataMgr()
        {
            m_mapDatas = new Dictionary<int, List<CharactorAnimationData>>();
            _Init();
        }

        /// <summary>
        /// Sets each record's clip array to null through its Dispose, then empties the map.
        /// </summary>
        public void Dispose()
        {
            foreach (List<CharactorAnimationData> dataList in m_mapDatas.Values)
            {
                for (int i = 0; i < dataList.Count; ++i)
                {
                    dataList[i].Dispose();
                }
            }
            m_mapDatas.Clear();
        }

        /// <summary>
        /// An unknown ID falls back to the group with ID 1, and an index past the group's end
        /// returns null. The index must not be negative, since a negative value passes the check
        /// and the list indexer then throws.
        /// </summary>
        public CharactorAnimationData GetData(int iDataID, int index = 0)
        {
            List<CharactorAnimationData> dataList;
            m_mapDatas.TryGetValue(iDataID, out dataList);
            if (dataList == null)
            {
                m_mapDatas.TryGetValue(1, out dataList);
            }
            if (dataList != null && dataList.Count > index)
            {
                return dataList[index];
            }
            return null;
        }

        /// <summary>
        /// Returns empty when no record is found; a record read without an ID attribute can still
        /// return null.
        /// </summary>
        public string GetAnimationName(int iDataID, CharactorAnimType type, int index = 0)
        {
            CharactorAnimationData data = GetData(iDataID, index);
            if (data == null)
            {
                return string.Empty;
            }
            return data.GetAnimationName(type);
        }

		/// <summary>
		/// Always acts on the first record of the group, so overrides live there whichever Index is
		/// queried later; instance ID 0 is rejected.
		/// </summary>
		public bool SetChangeAnimationName(int iDataID, int NumID, string name, int intanceid = 0)
        {
            CharactorAnimationData data = GetData(iDataID, 0);
            if (data == null)
            {
                return false;
            }
            return data.SetChangeAnimationName(NumID,name,intanceid);
        }

		public bool DelChangeAnimationName(int iDataID, int NumID, string name, int intanceid = 0)
        {
            CharactorAnimationData data = GetData(iDataID, 0);
            if (data == null)
            {
                return false;
            }
			return data.DelChangeAnimationName(NumID, name, intanceid);
        }

        /// <summary>
        /// Builds one record per child of the root, grouped by ID; a missing file leaves the map
        /// empty.
        /// </summary>
        private void _Init()
        {
            var nodeList = AssetFileReader.LoadConfigXmlNodeList("configs/Motion", "xml");
            if (nodeList == null)
            {
                return;
            }

            CharactorAnimationData data;
            XmlAttribute attr;
            XmlNode childNode;
            XmlNodeList childList = nodeList[0].ChildNodes;
            for (int i = 0; i < childList.Count; ++i)
            {
                childNode = childList[i];
                attr = childNode.Attributes["ID"];
                data = new CharactorAnimationData(childNode);
                if (m_mapDatas.ContainsKey(data.ID))
                {
                    m_mapDatas[data.ID].Add(data);
                }
                else
                {
                    m_mapDatas.Add(data.ID, new List<CharactorAnimationData> { data });
                }
            }

        }
    }
}
