/*
 * Keeps the game's item templates in memory as a singleton. The constructor runs Init, which reads
 * a per-language string table and then the main item table, creating the BattleProp subclass
 * chosen by each record's ClassType. A second list holds extra props loaded from a named file by
 * LoadExData and dropped by RemoveExData, and GetData searches it before the main list. The flags
 * m_bInit and m_bInitEx make repeated loads return early, and InscriptionMaxLevel records the
 * highest SpellLevel seen among inscription props. Quality helpers map a quality number to a color
 * and to a frame sprite name.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml;
using UnityEngine;
using selneRo.Project.Assets.Scripts.DataManager;
using selneRo.Project.UIScript;
using selneRo.Generic.Assets.Scripts.Utility;
using xGameUtility;
using xGameUtility.Helper;

namespace selneRo.Project.Assets.Scripts.Prop.GameProp.ConcreteProp
{
    #region BattlePropString
    /// <summary>
    /// Localized name and description for one item ID, read from the current element of the string
    /// table reader.
    /// </summary>
    public class BattlePropString
    {
        public BattlePropString(XmlReader node)
        {
            ID = XMLDataHelper.Parse(node, "id", 0);
            Name = XMLDataHelper.Parse(node, "Name", string.Empty);
            Des = XMLDataHelper.Parse(node, "Description", string.Empty);
        }
        public int ID { get; set; }
        public string Name { get; set; }
        public string Des { get; set; }
    }
    #endregion

    public class BattlePropManager : TSingleton<BattlePropManager>, IDisposable
    {
        bool m_bInit = false;
        List<BattleProp> m_listProps = new List<BattleProp>();

        bool m_bInitEx = false;
        List<BattleProp> m_listPropsEx = new List<BattleProp>();

        /// <summary>
        /// Maps item ID to localized strings; the first record seen for an ID wins.
        /// </summary>
        Dictionary<int, BattlePropString> m_listPropsString = new Dictionary<int, BattlePropString>();

        public BattlePropManager()
        {
            Init();
        }


        public int InscriptionMaxLevel
        {
            get;
            private set;
        }

        #region 初始化
        public bool Init()
        {
            if (m_bInit)
            {
                return true;
            }

            // The string table must load before the item table, because _LoadFromXMLReader copies
            // names from it as each prop is created. If it is missing, props keep empty names.
            string curLanName = TSingleton<LanguageManager>.GetInstance().GetCurLanguageName();

            XmlReader xmlr = CUpdateHelper.LoadConfigXmlReader("configs/" + curLanName + "/Item_Str_" + curLanName, "xml");
            if (null != xmlr)
            {
                _LoadStringXMLReader(xmlr);
            }

            xmlr = CUpdateHelper.LoadConfigXmlReader("configs/Item", "xml");
            return this._LoadFromXMLReader(xmlr);
        }

        /// <summary>
        /// Only the main list and its flag are reset. The string table stays, and since
        /// _LoadStringXMLReader skips known IDs, names from the earlier load are kept when Init
        /// reads it again.
        /// </summary>
        public bool ReInit()
        {
            m_bInit = false;
            m_listProps.Clear();
            return this.Init();
        }

        #endregion

        public void RemoveExData()
        {
            for (int i = 0; i < m_listPropsEx.Count; ++i)
            {
                m_listPropsEx[i].Dispose();
            }
            m_listPropsEx.Clear();
            m_bInitEx = false;
        }

        /// <summary>
        /// Returns true at once while extra data is loaded, even for a different file name, so
        /// RemoveExData must run before another file is loaded. Extra props take Name and
        /// Description from their own nodes, not from the string table.
        /// </summary>
        public bool LoadExData(string strFile)
        {
            if (m_bInitEx)
            {
                return true;
            }
            XmlNodeList xmlList = AssetFileReader.LoadConfigXmlNodeList(string.Format("configs/{0}_Item", strFile), "xml");
            if (null == xmlList)
            {
                return false;
            }

            // Only the first node of the loaded list is used; each of its children is one prop
            // record.
            return _LoadFromXML(xmlList[0], true);
        }

        /// <summary>
        /// Searches linearly, extra list first, so an extra prop shadows a main prop with the same
        /// ID. Returns null when neither list has the ID.
        /// </summary>
        public BattleProp GetData(int id)
        {
            BattleProp targetProp = m_listPropsEx.Find((BattleProp prop) =>
            {
                return (prop.ID == id);
            });
            if (null != targetProp)
            {
                return targetProp;
            }
            return (m_listProps.Find((BattleProp prop) =>
            {
                return (prop.ID == id);
            }));
        }

        /// <summary>
        /// Lazily yields matching props from the main list only; a null filter yields nothing.
        /// </summary>
        public IEnumerator GetEnumerator(Func<BattleProp, bool> filterFunc)
        {
            if (null == filterFunc)
            {
                yield break;
            }

            for (int i = 0; i < m_listProps.Count; ++i)
            {
                if (filterFunc(m_listProps[i]))
                {
                    yield return m_listProps[i];
                }
            }
        }
        //获取套装数据

        public List<int> GetSuitEquipmentList(int suitID)
        {
            // Returns the IDs of main-list props whose ItemsetID equals suitID. It returns null
            // both for a suitID of 0 or less and when nothing matches, and never returns an empty
            // list.
            if (suitID <= 0)
            {
                return null;
            }
            List<int> propIDList = new List<int>();

            for (int i = 0; i < m_listProps.Count; i++)
            {
                if (m_listProps[i].ItemsetID == suitID)
                {
                    propIDList.Add(m_listProps[i].ID);
                }
            }
            return propIDList.Count <= 0 ? null : propIDList;
        }

        /// <summary>
        /// Quality 1 to 5 map to white, green, blue, magenta and yellow. Any other value falls back
        /// to white, the same as quality 1.
        /// </summary>
        public Color GetQualityColor(int quality)
        {
            switch (quality)
            {
                case 1:
                    return Color.white;
                case 2:
                    return Color.green;
                case 3:
                    return Color.blue;
                case 4:
                    return Color.magenta;
                case 5:
                    return Color.yellow;
                default:
                    return Color.white;
            }
        }

        /// <summary>
        /// Frame sprite for each quality, in the same order as GetQualityColor; unknown qualities
        /// use the quality-1 frame.
        /// </summary>
        public string GetQualitySpritName(int quality)
        {
            switch (quality)
            {
                case 1:
                    return "frame_gray";
                case 2:
                    return "frame_prop_green";
                case 3:
                    return "frame_prop_blue";
                case 4:
                    return "frame_prop_pink";
                case 5:
                    return "frame_prop_orange";
                default:
                    return "frame_gray";
            }
        }

        #region IDisposable
        /// <summary>
        /// Disposes every prop and empties all three collections but leaves m_bInit and m_bInitEx
        /// set. A later Init or LoadExData therefore returns true without reloading, while ReInit
        /// does reload the main table.
        /// </summary>
        public void Dispose()
        {
            m_listPropsString.Clear();
            for (int i = 0; i < m_listProps.Count; ++i)
            {
                m_listProps[i].Dispose();
            }
            m_listProps.Clear();

            for (int i = 0; i < m_listPropsEx.Count; ++i)
            {
                m_listPropsEx[i].Dispose();
            }
            m_listPropsEx.Clear();
        }
        #endregion

        #region Loader
        void _LoadStringXMLReader(XmlReader xmlr)
        {
            while (xmlr.Read())
            {
                if (xmlr.NodeType == XmlNodeType.Element && xmlr.Name == "RECORD")
                {
                    // Records without an ID attribute are skipped, and for duplicate IDs the first
                    // entry is kept.
                    if (xmlr["ID"] == null)
                    {
                        continue;
                    }
                    int id = Convert.ToInt32(xmlr["ID"]);
                    if (m_listPropsString.ContainsKey(id))
                        continue;
                    m_listPropsString.Add(id, new BattlePropString(xmlr));
                }
            }
        }



        /// <summary>
        /// Fills the main list, or the extra list when bEx is true, after clearing it and resetting
        /// InscriptionMaxLevel to 0. Records the prop rejects, such as those with ID 0, are
        /// skipped. Duplicate IDs are all kept, and GetData returns the first. It returns true
        /// whether or not any record loaded.
        /// </summary>
        bool _LoadFromXMLReader(XmlReader xmlr, bool bEx = false)
        {
            List<BattleProp> targetList = m_listProps;
            if (bEx)
            {
                targetList = m_listPropsEx;
            }
            targetList.Clear();
            InscriptionMaxLevel = 0;
            while (xmlr.Read())
            {
                if (xmlr.NodeType == XmlNodeType.Element && xmlr.Name == "RECORD")
                {
                    BattleProp prop = null;

                    // A missing ClassType converts to 0 here, while the node path defaults to 1.
                    PropClassType classType = (PropClassType)Convert.ToInt32(xmlr["ClassType"]);
                    prop = _CreateProp(classType);
                    if (null == prop)
                    {
                        continue;
                    }


                    if (!prop.LoadFromXMLReader(xmlr))
                    {
                        continue;
                    }
                    // Name and Description are filled only when the string table has this ID.
                    if (m_listPropsString.ContainsKey(prop.ID))
                    {
                        prop.Name = m_listPropsString[prop.ID].Name;
                        prop.Description = m_listPropsString[prop.ID].Des;
                    }
                    targetList.Add(prop);
                    // For example, inscriptions with SpellLevel 3, 7 and 5 leave
                    // InscriptionMaxLevel at 7.
                    if (classType == PropClassType.Inscription)
                    {
                        if (InscriptionMaxLevel < prop.SpellLevel)
                        {
                            InscriptionMaxLevel = prop.SpellLevel; 
                        }
                    }
                }
            }

            if (!bEx)
            {
                m_bInit = true;
            }
            else
            {
                m_bInitEx = true;
            }

            return true;
        }

        /// <summary>
        /// Node-based counterpart used for extra data. Unlike _LoadFromXMLReader it doesn't reset
        /// InscriptionMaxLevel, so extra inscriptions can only raise it, and RemoveExData doesn't
        /// lower it again.
        /// </summary>
        bool _LoadFromXML(XmlNode rootNode, bool bEx = false)
        {
            List<BattleProp> targetList = m_listProps;
            if (bEx)
            {
                targetList = m_listPropsEx;
            }
            targetList.Clear();

            XmlNodeList list = rootNode.ChildNodes;
            for (int j = 0; j < list.Count; ++j)
            {
                BattleProp prop = null;

                XmlNode node = list[j];
                PropClassType classType = (PropClassType)XMLDataHelper.Parse(node, "ClassType", 1);
                prop = _CreateProp(classType);
                if (null == prop)
                {
                    continue;
                }
                if (!prop.LoadFromXMLNode(node))
                {
                    continue;
                }

                targetList.Add(prop);
                if (classType == PropClassType.Inscription)
                {
                    if (InscriptionMaxLevel < prop.SpellLevel)
                    {
                        InscriptionMaxLevel = prop.SpellLevel;
                    }
                }
            }

            if (!bEx)
            {
                m_bInit = true;
            }
            else
            {
                m_bInitEx = true;
            }

            return true;
        }
        #endregion

        /// <summary>
        /// Every path returns a new prop. ClassType values not matched to a subclass, including
        /// Skin and the currency, box and card group, fall back to plain BattleProp.
        /// </summary>
        BattleProp _CreateProp(PropClassType classType)
        {
            if (classType == PropClassType.BattleConsumable)
            {
                return new UseableBattleProp();
            }
            else if (classType == PropClassType.Battle)
            {
                return new BattleProp();
            }
            else
            {
                if (classType == PropClassType.BattleEquipment)
                {
                    return new EquipableBattleProp();
                }
                else if (classType == PropClassType.StoreEquipment)
                {
                    return new ExtraAttrEquipableProp();
                }
                else if (classType == PropClassType.Skin)
                {
                    return new BattleProp();
                }
                else if (classType == PropClassType.Inscription)
                {
                    return new InscriptionProp();
                }
                else if (classType == PropClassType.Box ||
                         classType == PropClassType.Gold ||
                       classType == PropClassType.Diamond ||
                         classType == PropClassType.Experience ||
                       classType == PropClassType.Hero ||
                       classType == PropClassType.Decoration ||
                       classType == PropClassType.PreciousBox ||
                       classType == PropClassType.Talent ||
                       classType == PropClassType.Weapon ||
                       classType == PropClassType.Power||
                       classType==PropClassType.DoubleAwardCard||
                       classType == PropClassType.PowerCard||
                       classType == PropClassType.GodStone||
                       classType==PropClassType.GodPower
                       )
                {
                    return new BattleProp();
                }
                else
                {
                    return new BattleProp();
                }
            }
        }
    }
}
