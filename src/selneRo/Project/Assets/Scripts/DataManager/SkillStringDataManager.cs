/*
 * Loads localized skill text for the current language from two XML files and serves it by skill
 * id. Init reads the skill file into a map of SkillStringData, then reads the level file and
 * attaches each level row to its skill through SetLevelData. The m_bInit flag stops repeated
 * loading. Dispose clears every level table and the map and resets the flag, so ReInit reads both
 * files again. Lookups for an unknown skill or level give an empty string.
 */
using System.Collections.Generic;
using selneRo.Project.Assets.Scripts.Prop.GameProp;
using xGameData.Skill;
using xGameUtility;
using UnityEngine;
using System.Xml;
using xGameUtility.Helper;
using System;
using selneRo.Project.Assets.Scripts.GameLogic;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
using selneRo.Generic.Assets.Scripts.Utility;
using selneRo.Project.Assets.Scripts.RemoteScript;
using selneRo.Project.Assets.Scripts.DataManager.SkillEffect;
using xGameData.SkillEffect;
using xGameData.Charactor;
using selneRo.Project.Assets.Scripts.GameLogic.Buff;
using selneRo.Project.UIScript;

namespace selneRo.Project.Assets.Scripts.DataManager
{
    /// <summary>
    /// Localized name and description for one skill, with per-level descriptions keyed by level
    /// number.
    /// </summary>
    public class SkillStringData
    {
        public int ID { private set; get; }

        public string Name { private set; get; }

        public string Des { private set; get; }

        Dictionary<int, SkillLevelStringData> m_leveldata = new Dictionary<int, SkillLevelStringData>();

        public Dictionary<int, SkillLevelStringData> LevelData
        {
            get
            {
                return m_leveldata;
            }
        }

        public SkillStringData(XmlNode node)
        {
            // Missing attributes give ID 0 and empty Name and Des. The map key comes separately
            // from the same ID attribute in _LoadSkillFromXML.
            ID = XMLDataHelper.Parse(node, "ID", 0);
            Name = XMLDataHelper.Parse(node, "Name", "");
            Des = XMLDataHelper.Parse(node, "Description", "");
        }

        /// <summary>
        /// le is the level number as stored from the SkillLevel attribute. For example, asking for
        /// level 3 when only levels 1 and 2 were read gives an empty string.
        /// </summary>
        public string GetlevelDes(int le)
        {
            if(m_leveldata.ContainsKey(le))
            {
                return m_leveldata[le].LevelDes;
            }
            return string.Empty;
        }

        /// <summary>
        /// A duplicate level for the same skill is ignored, so the first row read wins.
        /// </summary>
        public void SetLevelData(XmlNode node)
        {
            // A row with no SkillLevel attribute is stored under level 0.
            int le = XMLDataHelper.Parse(node, "SkillLevel", 0);
            string des = XMLDataHelper.Parse(node, "Description", "");
            if(m_leveldata.ContainsKey(le))
            {
                return;
            }
            m_leveldata.Add(le, new SkillLevelStringData(le, des));
        }

        public void Dispose()
        {
            m_leveldata.Clear();
        }
    }

    public class SkillLevelStringData
    {
        public int Level { private set; get; }

        public string LevelDes { private set; get; }

        public SkillLevelStringData(int level, string str)
        {
            Level = level;
            LevelDes = str;
        }
    }

    /// <summary>
    /// Loads skill strings for the current language once. Call ReInit after the language changes.
    /// </summary>
    public class SkillStringDataManager : TSingleton<SkillStringDataManager>, IDisposable
    {
        Dictionary<int,SkillStringData> m_dicAllData = new Dictionary<int,SkillStringData>();

        /// <summary>
        /// Set by _LoadSkillFromXML once skill rows are read, before level rows, so a later Init
        /// returns true without reading either file again.
        /// </summary>
        private bool m_bInit = false;
        public SkillStringDataManager()
        {
            this.Init();
        }

        public bool Init()
        {
            if (this.m_bInit)
            {
                return true;
            }
            var currLang = LanguageManager.GetInstance().GetCurLanguageName();

            // Example: with language name "en", this reads configs/en/Str_Skill_en.
            var pXmlStrNode = AssetFileReader.LoadConfigXmlNodeList("configs/" + currLang + "/Str_Skill_" + currLang, "xml");
            var pXmlStrLevelNode = AssetFileReader.LoadConfigXmlNodeList("configs/" + currLang + "/Str_SkillLevel_" + currLang, "xml");
            // If either file is missing, nothing is loaded and m_bInit stays false, so the next
            // Init tries both files again.
            if (pXmlStrNode == null || pXmlStrLevelNode == null)
            {
                return false;
            }
            // Only the first node of each list is used as the root. Skills must load before
            // levels, because level rows for unknown skill ids are dropped.
            this._LoadSkillFromXML(pXmlStrNode[0]);
            return (this._LoadSkillLevelFromXML(pXmlStrLevelNode[0]));
        }

        public bool ReInit()
        {
            Dispose();
            return Init();
        }

        /// <summary>
        /// On a miss, data is null and false is returned. CopyStr in SkillDataManager then leaves
        /// the skill's existing text unchanged.
        /// </summary>
        public bool GetData(int id, out SkillStringData data)
        {
            return m_dicAllData.TryGetValue(id, out data);
        }

        /// <summary>
        /// An unknown id gives an empty string rather than null.
        /// </summary>
        public string GetSkillDes(int id)
        {
            SkillStringData data;
            m_dicAllData.TryGetValue(id, out data);
            if (data == null)
                return string.Empty;
            return data.Des;
        }

        public void Dispose()
        {
            // Each skill's level table is cleared before the map itself is cleared.
            foreach (var v in m_dicAllData)
            {
                v.Value.Dispose();
            }
            m_dicAllData.Clear();
            // Resetting the flag is what lets ReInit's following Init reload both files.
            this.m_bInit = false;
        }

        private void _LoadSkillFromXML(XmlNode rootNode)
        {
            XmlNodeList nodeList = rootNode.ChildNodes;
            for (int i = 0; i < nodeList.Count; i++)
            {
                // Child nodes without an ID attribute are skipped.
                if (nodeList[i].Attributes["ID"] != null)
                {
                    // A duplicate ID makes Dictionary.Add throw, and the rest of the file is not
                    // loaded.
                    int id = Convert.ToInt32(nodeList[i].Attributes["ID"].Value);
                    SkillStringData pSkill = new SkillStringData(nodeList[i]);
                    this.m_dicAllData.Add(id, pSkill);
                }
            }
            m_bInit = true;
        }

        private bool _LoadSkillLevelFromXML(XmlNode rootNode)
        {
            XmlNodeList nodeList = rootNode.ChildNodes;
            for (int i = 0; i < nodeList.Count; i++)
            {
                // Rows whose SkillID has no entry in the skill map are dropped without a log.
                if (nodeList[i].Attributes["SkillID"] != null)
                {
                    int id = Convert.ToInt32(nodeList[i].Attributes["SkillID"].Value);
                    if (this.m_dicAllData.ContainsKey(id))
                    {
                        m_dicAllData[id].SetLevelData(nodeList[i]);
                    }
                }
            }

            // This always returns true, so Init's result only reports whether both files were
            // found.
            return true;
        }

        private void _LogAllData()
        {
            foreach (var v in this.m_dicAllData)
            {
                // Writes each loaded key with its Name to DevDebug.
                DevDebug.Log("SkillStringDataManager " + v.Key + " has total level " + v.Value.Name);
            }
        }
    }
}
