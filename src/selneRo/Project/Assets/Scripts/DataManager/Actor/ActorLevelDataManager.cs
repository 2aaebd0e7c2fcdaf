/*
 * Builds per-level combat stats for heroes and weapon attribute ids from XML tables kept in
 * dictionaries keyed by HeroID. There are two sources. The first is level tables with one row per
 * level: the common file loaded at construction, plus per-hero files loaded on demand by
 * LoadHerolLevel. The second is an Ex pair loaded by LoadExData, made of base stats plus per-level
 * increments. GetData prefers Ex base stats scaled by level through LvUpData and otherwise returns
 * a stored level row. RemoveExData must run before LoadExData is called again, because the XmlNode
 * loaders use Dictionary.Add.
 */
using System;
using System.Collections.Generic;
using selneRo.Generic.Assets.Scripts.GameLogic;
using UnityEngine;
using selneRo.DataManager.WeaponData;
using selneRo.Generic.Assets.Scripts.Utility;
using selneRo.Project.Assets.Scripts.DataManager.Combat;
using selneRo.Project.UIScript;
using xGameData.Charactor;

using xGameData.Charactor.ConcreteCharactor.DynamicCharactor;

using xGameUtility;
using System.Xml;
using Object = UnityEngine.Object;


namespace selneRo.Project.Assets.Scripts.DataManager.Actor
{
    public class ActorLevelDataManager : TSingleton<ActorLevelDataManager>, IDisposable
    {
        /// <summary>
        /// Level rows from the common file: one DynamicCharactorLevelData per HeroID, collecting
        /// every level row for that id.
        /// </summary>
        private Dictionary<int, DynamicCharactorLevelData> m_dicAllData = new Dictionary<int, DynamicCharactorLevelData>();
        /// <summary>
        /// Base stats from the Ex common file; GetBaseData checks this first.
        /// </summary>
        private Dictionary<int, DynamicCharactorCombatData> m_dicAllDataEx = new Dictionary<int, DynamicCharactorCombatData>();
        /// <summary>
        /// Level rows from the per-hero files loaded by LoadHerolLevel.
        /// </summary>
        private Dictionary<int, DynamicCharactorLevelData> m_dicAllHeroData = new Dictionary<int, DynamicCharactorLevelData>();
        /// <summary>
        /// Base stats filled by the Ex branches of the hero loaders; GetBaseData checks this
        /// second.
        /// </summary>
        private Dictionary<int, DynamicCharactorCombatData> m_dicAllHeroDataEx = new Dictionary<int, DynamicCharactorCombatData>();
        /// <summary>
        /// HeroIDs already requested through LoadHerolLevel without the Ex flag (this set) or with
        /// it (the next). An id is recorded before its file is read, so a missing or failed file is
        /// not retried until the set is cleared.
        /// </summary>
        private Dictionary<int, bool> m_dicHeroData = new Dictionary<int, bool>();
        private Dictionary<int, bool> m_dicHeroDataEx = new Dictionary<int, bool>();
        /// <summary>
        /// Per-level increments from the regular level-up loader path; GetData uses them when no Ex
        /// increments exist for the id.
        /// </summary>
        private Dictionary<int, DynamicCharactorLvUpData> m_dicLvUpData = new Dictionary<int, DynamicCharactorLvUpData>();
        /// <summary>
        /// Per-level increments from the Ex level-up file.
        /// </summary>
        private Dictionary<int, DynamicCharactorLvUpData> m_dicLvUpDataEx = new Dictionary<int, DynamicCharactorLvUpData>();


        public ActorLevelDataManager() { Init(); }

        public bool Init()
        {
            // The guard is count-based, so if the common file yields no rows, each later Init call
            // reads it again.
            if (m_dicAllData.Count > 0)
            {
                return true;
            }

            XmlReader reader = CUpdateHelper.LoadConfigXmlReader("configs/HeroLevel/HeroLevel_Common", "xml");
            if (null == reader)
            {
                return false;
            }

            if (!_LoadFromXMLReader(reader, false))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Both flag values load into m_dicAllHeroData through the non-Ex reader path; bEx only
        /// picks which set records the request.
        /// </summary>
        public void LoadHerolLevel(int iHeroID, bool bEx)
        {
            if (bEx)
            {
                if (m_dicHeroDataEx.ContainsKey(iHeroID))
                {
                    return;
                }
                m_dicHeroDataEx.Add(iHeroID, true);
            }
            else
            {
                if (m_dicHeroData.ContainsKey(iHeroID))
                {
                    return;
                }
                m_dicHeroData.Add(iHeroID, true);
            }

            // For example, iHeroID 1001 reads configs/HeroLevel/HeroLevel_1001.
            string _sFileName = string.Format("configs/HeroLevel/HeroLevel_{0}", iHeroID);
            XmlReader reader = CUpdateHelper.LoadConfigXmlReader(_sFileName, "xml");

            bool bLoad = null != reader ? _LoadHeroFromXMLReader(reader) : false;
            if (!bLoad)
            {
                return;
            }
        }

        /// <summary>
        /// Loads the Ex base stats and then the Ex increments; for example, "Event" reads
        /// configs/HeroLevel/Event_HeroLevel_Common and then configs/Event_HeroLevelUp. If the
        /// first file is missing, the second is not read. A HeroID already present in either Ex
        /// dictionary, or a row without HeroID, throws.
        /// </summary>
        public void LoadExData(string strDataFile)
        {
            XmlNodeList nodeLost = CUpdateHelper.LoadConfigXmlNodeList(string.Format("configs/HeroLevel/{0}_HeroLevel_Common", strDataFile), "xml");
            if (null == nodeLost)
            {
                return;
            }

            _LoadFromXML(nodeLost[0], true);

            nodeLost = CUpdateHelper.LoadConfigXmlNodeList(string.Format("configs/{0}_HeroLevelUp", strDataFile), "xml");
            if (null == nodeLost)
            {
                return;
            }

            _LoadLvUpFromXML(nodeLost[0], true);
        }

        /// <summary>
        /// Leaves m_dicHeroDataEx as it is, so ids requested with the Ex flag stay marked and are
        /// not reloaded.
        /// </summary>
        public void RemoveHeroData()
        {
            if (null != m_dicHeroData)
            {
                m_dicHeroData.Clear();
            }
            if (null != m_dicAllHeroData)
            {
                m_dicAllHeroData.Clear();
            }
        }

        /// <summary>
        /// Clears every Ex dictionary, which lets LoadExData run again without duplicate-key
        /// exceptions.
        /// </summary>
        public void RemoveExData()
        {
            if (null != m_dicAllDataEx)
            {
                m_dicAllDataEx.Clear();
            }
            if (null != m_dicHeroDataEx)
            {
                m_dicHeroDataEx.Clear();
            }
            if (null != m_dicAllHeroDataEx)
            {
                m_dicAllHeroDataEx.Clear();
            }
            if (null != m_dicLvUpDataEx)
            {
                m_dicLvUpDataEx.Clear();
            }
        }

        /// <summary>
        /// Checks the Ex common base stats first, then the hero Ex base stats; a stored null counts
        /// as missing.
        /// </summary>
        public bool GetBaseData(int id, out DynamicCharactorCombatData data)
        {
            if (m_dicAllDataEx.TryGetValue(id, out data) && null != data)
            {
                return true;
            }

            if (m_dicAllHeroDataEx.TryGetValue(id, out data) && null != data)
            {
                return true;
            }

            return false;
        }
        /// <summary>
        /// Writes into outdata. When outdata is null it allocates a copy of data, otherwise it
        /// overwrites the caller's object, so data itself is not modified. Each stat then gains its
        /// increment times (iLv - 1).
        /// </summary>
        private void LvUpData(DynamicCharactorCombatData data, DynamicCharactorLvUpData lvdata, int iLv, ref DynamicCharactorCombatData outdata)
        {
            if (null == outdata)
            {
                outdata = new DynamicCharactorCombatData(data);				//必须使用copy咚咚
            }
            else
            {
                outdata.CopyFrom(data);
            }

            if (null == lvdata)
            {
                // Without an increment table, the copy is returned unscaled with EXP fixed at
                // 1073741823.
                outdata.EXP = 1073741823;
                return;
            }

            // At or above the cap, the level is clamped and EXP is set to the same fixed value;
            // the EXP increment below is still added on top of it.
            if (lvdata.iMaxLevel <= iLv)
            {
                outdata.EXP = 1073741823;
                iLv = lvdata.iMaxLevel;
            }

            // Level 1 and below keep the base stats unchanged.
            if (iLv <= 1)
            {
                return;
            }

            int i = iLv - 1;
            i = i >= 0 ? i : 0;

            // Example: base AD 50 with increment 5 at iLv 4 gives i = 3 and AD 65. With iMaxLevel
            // 10 and iLv 12, the level clamps to 10 and i = 9.
            outdata.AD += lvdata.AD * i;
            outdata.AP += lvdata.AP * i;
            outdata.Armor += lvdata.Armor * i;
            outdata.ArmorPen += lvdata.ArmorPen * i;
            outdata.ArmorPenRat += lvdata.ArmorPenRat * i;
            outdata.AtkSpeed += lvdata.AtkSpeed * i;
            outdata.AttackedXP += lvdata.AttackedXP * i;
            outdata.AttackXP += lvdata.AttackXP * i;
            outdata.ColdDown += lvdata.ColdDown * i;
            outdata.CriDmg += lvdata.CriDmg * i;
            outdata.CriPro += lvdata.CriPro * i;
            outdata.APCri += lvdata.APCri * i;
            outdata.APCriDmg += lvdata.APCriDmg * i;
            outdata.CruelShake += lvdata.CruelShake * i;
            outdata.DeadEnergy += lvdata.DeadEnergy * i;
            outdata.DeadExp += lvdata.DeadExp * i;
            outdata.DeadMoney += lvdata.DeadMoney * i;
            outdata.DeadScore += lvdata.DeadScore * i;
            outdata.DeathTimeRat += lvdata.DeathTimeRat * i;
            outdata.DropID += lvdata.DropID * i;
            outdata.DropMoney += lvdata.DropMoney * i;
            outdata.DropPercent += lvdata.DropPercent * i;
            outdata.EXP += lvdata.EXP * i;
            outdata.ExpRegen += lvdata.ExpRegen * i;
            outdata.HealthStealth += lvdata.HealthStealth * i;
            outdata.HPLimit += lvdata.HPLimit * i;
            outdata.HPRegen += lvdata.HPRegen * i;
            outdata.Level += lvdata.Level * i;
            outdata.MagicPen += lvdata.MagicPen * i;
            outdata.MagicPenRat += lvdata.MagicPenRat * i;
            outdata.MoneyGain += lvdata.MoneyGain * i;
            outdata.MoveSpeed += lvdata.MoveSpeed * i;
            outdata.MPLimit += lvdata.MPLimit * i;
            outdata.MPRegen += lvdata.MPRegen * i;
            outdata.ReviveTime += lvdata.ReviveTime * i;
            outdata.Scale += lvdata.Scale * i;
            outdata.SkillPoint += lvdata.SkillPoint * i;
            outdata.SpellBlock += lvdata.SpellBlock * i;
            outdata.SpellVamp += lvdata.SpellVamp * i;
            outdata.TotalDmgAdd += lvdata.TotalDmgAdd * i;
            outdata.TotalDmgRate += lvdata.TotalDmgRate * i;
            outdata.Toughness += lvdata.Toughness * i;
            outdata.XPLimit += lvdata.XPLimit * i;
            outdata.XPRegen += lvdata.XPRegen * i;
        }

        /// <param name="id">英雄Id或者武器固定Id</param>
        public bool GetData(int id, int ilv, ref DynamicCharactorCombatData data) 
        {
            DynamicCharactorCombatData baseData;
            DynamicCharactorLevelData dynamicCharactorLevelData;
            // With no Ex base stats, the stored level row is returned, checking the common table
            // before the hero table. data is replaced by whatever GetLevelData returns rather than
            // filled in, and success means that result was non-null.
            if (!GetBaseData(id, out baseData) || null == baseData)
            {
                if (m_dicAllData.TryGetValue(id, out dynamicCharactorLevelData) && null != dynamicCharactorLevelData)
                {
                    data = dynamicCharactorLevelData.GetLevelData(ilv);
                     return (null != data);
                }

                if (m_dicAllHeroData.TryGetValue(id, out dynamicCharactorLevelData) && null != dynamicCharactorLevelData)
                {
                    data = dynamicCharactorLevelData.GetLevelData(ilv);
                    return (null != data);
                }
                return false;
            }

            DynamicCharactorLvUpData lvupdata;
            // With base stats, Ex increments win over the regular ones. The level is capped at
            // iMaxLevel before scaling, and this branch always returns true.
            if (m_dicLvUpDataEx.TryGetValue(id, out lvupdata) && null != lvupdata)
            {
                ilv = ilv <= lvupdata.iMaxLevel ? ilv : lvupdata.iMaxLevel;
                LvUpData(baseData, lvupdata, ilv, ref data);
                return true;
            }

            if (m_dicLvUpData.TryGetValue(id, out lvupdata) && null != lvupdata)
            {
                ilv = ilv <= lvupdata.iMaxLevel ? ilv : lvupdata.iMaxLevel;
                LvUpData(baseData, lvupdata, ilv, ref data);
            }
            else
            {
                // With no increment table at all, data becomes an unscaled copy of the base stats
                // with the fixed EXP value.
                LvUpData(baseData, null, 0, ref data);
            }
            return true;
        }

        /// <summary>
        /// Uses the attribute id of the weapon in use in the hero's combat record. When there is no
        /// record or no hero in it, it uses the default weapon id for the role. If GetData finds
        /// nothing for that id, the role id is tried with the same data reference.
        /// </summary>
        public bool GetDataByWeaponID(selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor.DynamicCharactor actor, int ilv, ref DynamicCharactorCombatData data)
        {
            CombatCharInfo _lpCombatCharInfo = TSingleton<CombatDataRemoteManager>.GetInstance().GetComBatCharByHero(actor.TeamID, actor.staticData.RoleID);
            int _iWeaponID = 0;
            if (_lpCombatCharInfo != null && _lpCombatCharInfo.combatHero != null)
            {
                _iWeaponID = WeaponHelper.GetWeaponAttributeIdByWeaponID(_lpCombatCharInfo.combatHero.useWeaponID);
            }
            else
            {
                _iWeaponID = WeaponHelper.GetHeroLevelWeaponID(actor.staticData.RoleID);
            }

            if (GetData(_iWeaponID, ilv, ref data))
            {
                return true;
            }

            return GetData(actor.staticData.RoleID, ilv, ref data);
        }
        /// <summary>
        /// Leaves the two request sets, so LoadHerolLevel skips ids requested before Dispose. Init,
        /// however, reloads the common file, because m_dicAllData is now empty.
        /// </summary>
        public void Dispose()
        {
            m_dicAllData.Clear();
            m_dicAllHeroData.Clear();

            m_dicAllDataEx.Clear();
            m_dicAllHeroDataEx.Clear();
            m_dicLvUpData.Clear();
            m_dicLvUpDataEx.Clear();
        }
        /// <summary>
        /// Streams the reader and acts only on RECORD elements; a missing HeroID attribute converts
        /// to key 0. It always returns true and does not close the reader.
        /// </summary>
        private bool _LoadFromXMLReader(XmlReader xmlr, bool bEx = false)
        {
            while (xmlr.Read())
            {
                if ((xmlr.NodeType != XmlNodeType.Element) || (xmlr.Name != "RECORD"))
                {
                    continue;
                }
                int k = Convert.ToInt32(xmlr["HeroID"]);
                if (bEx)
                {
                    // Ex rows keep the first row seen for each HeroID and ignore later duplicates.
                    if (!m_dicAllDataEx.ContainsKey(k))
                    {
                        DynamicCharactorCombatData data = new DynamicCharactorCombatData(xmlr);
                        m_dicAllDataEx.Add(k, data);
                    }
                }
                else
                {
                    // Non-Ex rows are grouped: each HeroID gets one level container, and every
                    // matching row is appended to it. A row that AddLevelData rejects is logged
                    // and skipped.
                    DynamicCharactorLevelData _Data;
                    m_dicAllData.TryGetValue(k, out _Data);
                    if (null == _Data)
                    {
                        _Data = new DynamicCharactorLevelData(k);
                        m_dicAllData.Add(k, _Data);
                    }

                    if (!_Data.AddLevelData(xmlr))
                    {
                        DevDebug.LogError(string.Format("Init actor level data failed {0}", k));
                        continue;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// XmlNode counterpart of _LoadFromXMLReader. Every child must carry a HeroID attribute, or
        /// a NullReferenceException is thrown. Ex rows use Dictionary.Add, so a repeated HeroID
        /// throws instead of being skipped.
        /// </summary>
        private bool _LoadFromXML(XmlNode rootNode, bool bEx = false)
        {

            XmlNode _XMLNodeRoot = null;
            XmlAttribute _XMLAttrRoot = null;
            XmlNodeList _XMLNodeListChild = rootNode.ChildNodes;

            if (bEx)
            {
                DynamicCharactorCombatData data;
                int _iCount = _XMLNodeListChild.Count;
                for (int i = 0; i < _iCount; i++)
                {
                    _XMLNodeRoot = _XMLNodeListChild[i];
                    _XMLAttrRoot = _XMLNodeRoot.Attributes["HeroID"];
                    int k = Convert.ToInt32(_XMLAttrRoot.Value);
                    data = new DynamicCharactorCombatData(_XMLNodeRoot);
                    m_dicAllDataEx.Add(k, data);
                }
                return true;
            }

            DynamicCharactorLevelData _pTempLvData;
            int _iInt = 0;
            int _iCnt = _XMLNodeListChild.Count;
            for (_iInt = 0; _iInt < _iCnt; _iInt++)
            {
                _XMLNodeRoot = _XMLNodeListChild[_iInt];
                _XMLAttrRoot = _XMLNodeRoot.Attributes["HeroID"];
                int k = Convert.ToInt32(_XMLAttrRoot.Value);
                m_dicAllData.TryGetValue(k, out _pTempLvData);
                if (_pTempLvData == null)
                {
                    _pTempLvData = new DynamicCharactorLevelData(k);
                    m_dicAllData.Add(k, _pTempLvData);
                }

                if (!_pTempLvData.AddLevelData(_XMLNodeRoot))
                {
                    DevDebug.LogError(string.Format("Init actor level data failed {0}", k));
                    continue;
                }
            }
            return true;
        }

        /// <summary>
        /// Same as _LoadFromXMLReader but fills the hero dictionaries, and closes the reader once
        /// every node has been read.
        /// </summary>
        private bool _LoadHeroFromXMLReader(XmlReader xmlr, bool bEx = false)
        {
            while (xmlr.Read())
            {
                if ((xmlr.NodeType != XmlNodeType.Element) || (xmlr.Name != "RECORD"))
                {
                    continue;
                }
                int k = Convert.ToInt32(xmlr["HeroID"]);
                if (bEx)
                {
                    if (!m_dicAllHeroDataEx.ContainsKey(k))
                    {
                        DynamicCharactorCombatData data = new DynamicCharactorCombatData(xmlr);
                        m_dicAllHeroDataEx.Add(k, data);
                    }
                }
                else
                {
                    DynamicCharactorLevelData _Data;
                    m_dicAllHeroData.TryGetValue(k, out _Data);
                    if (null == _Data)
                    {
                        _Data = new DynamicCharactorLevelData(k);
                        m_dicAllHeroData.Add(k, _Data);
                    }

                    if (!_Data.AddLevelData(xmlr))
                    {
                        DevDebug.LogError(string.Format("Init actor level data failed {0}", k));
                        continue;
                    }
                }
            }
            xmlr.Close();
            return true;
        }

        /// <summary>
        /// XmlNode counterpart for the hero dictionaries, with the same HeroID and duplicate rules
        /// as _LoadFromXML.
        /// </summary>
        private bool _LoadHeroFromXML(XmlNode rootNode, bool bEx = false)
        {

            XmlNode _XMLNodeRoot = null;
            XmlAttribute _XMLAttrRoot = null;
            XmlNodeList _XMLNodeListChild = rootNode.ChildNodes;

            if (bEx)
            {
                DynamicCharactorCombatData data;
                int _iCount = _XMLNodeListChild.Count;
                for (int i = 0; i < _iCount; i++)
                {
                    _XMLNodeRoot = _XMLNodeListChild[i];
                    _XMLAttrRoot = _XMLNodeRoot.Attributes["HeroID"];
                    int k = Convert.ToInt32(_XMLAttrRoot.Value);
                    data = new DynamicCharactorCombatData(_XMLNodeRoot);
                    m_dicAllHeroDataEx.Add(k, data);
                }
                return true;
            }

            DynamicCharactorLevelData _pTempLvData;
            int _iInt = 0;
            int _iCnt = _XMLNodeListChild.Count;
            for (_iInt = 0; _iInt < _iCnt; _iInt++)
            {
                _XMLNodeRoot = _XMLNodeListChild[_iInt];
                _XMLAttrRoot = _XMLNodeRoot.Attributes["HeroID"];
                int k = Convert.ToInt32(_XMLAttrRoot.Value);
                m_dicAllHeroData.TryGetValue(k, out _pTempLvData);
                if (_pTempLvData == null)
                {
                    _pTempLvData = new DynamicCharactorLevelData(k);
                    m_dicAllHeroData.Add(k, _pTempLvData);
                }

                if (!_pTempLvData.AddLevelData(_XMLNodeRoot))
                {
                    DevDebug.LogError(string.Format("Init actor level data failed {0}", k));
                    continue;
                }
            }
            return true;
        }

        /// <summary>
        /// Expects one increment row per HeroID and stores it in the Ex or regular table according
        /// to bEx; a repeated HeroID throws at Add.
        /// </summary>
        private bool _LoadLvUpFromXML(XmlNode rootNode, bool bEx = false)
        {
            Dictionary<int, DynamicCharactorLvUpData> _dicTemp = m_dicLvUpData;
            if (bEx)
            {
                _dicTemp = m_dicLvUpDataEx;
            }

            DynamicCharactorLvUpData _lpTempLvData;
            XmlNode _XMLNodeRoot = null;
            XmlAttribute _XMLAttrRoot = null;
            XmlNodeList _XMLNodeListChild = rootNode.ChildNodes;

            int _iCnt = _XMLNodeListChild.Count;
            for (int _iInt = 0; _iInt < _iCnt; _iInt++)
            {
                _XMLNodeRoot = _XMLNodeListChild[_iInt];
                _XMLAttrRoot = _XMLNodeRoot.Attributes["HeroID"];
                int k = Convert.ToInt32(_XMLAttrRoot.Value);
                _lpTempLvData = new DynamicCharactorLvUpData(_XMLNodeRoot);
                _dicTemp.Add(k, _lpTempLvData);
            }
            return true;
        }

        private void _LogAllData()
        {
        }
    }
}
