/*
 * A singleton that builds the list of WeaponData from configuration XML when it is constructed,
 * and serves lookups by weapon id. Construction runs _Init, which first reads the per-language
 * string file into a dictionary keyed by Id. It then reads the weapon file and attaches each
 * weapon's localized name as the weapon is created, so the strings must be loaded first. Upgrade
 * tables and maximum levels arrive separately through InitWeaponUpLvConfiguration and drive the
 * upgrade queries. UpdateWeaponData writes a weapon's current attribute back and notifies the UI.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using UnityEngine;
using selneRo.GameLogic.UILogic;
using static selneRo.GameLogic.UILogic.UILogicEventDefine;
using selneRo.Generic.Assets.Scripts.RemoteScript.Struct.ActivityRev;
using selneRo.Generic.Assets.Scripts.Utility;
using selneRo.Project.Assets.Scripts.DataManager;
using selneRo.Project.Assets.Scripts.RemoteScript;
using xGameUtility;
using xGameUtility.Helper;

namespace selneRo.DataManager.WeaponData
{
    /// <summary>
    /// 武器数据管理器
    /// </summary>
    public class WeaponeDataManager : TSingleton<WeaponeDataManager>, IDisposable
    {
        /// <summary>
        /// 已经加载武器数据集合
        /// </summary>
        private List<WeaponData> m_listDatas = new List<WeaponData>();
        //武器强化配置列表
        private Dictionary<int, List<WeaponUpLvConFiguration>> m_listWeaponUpLvConfiguration = new Dictionary<int,List<WeaponUpLvConFiguration>>();
        /// <summary>
        /// key weapon的id
        /// value 该武器属性最大强化等级
        /// </summary>
        private Dictionary<int, int> m_listWeaponUpLvMax = new Dictionary<int, int>();
        /// <summary>
        /// 已经加载武器字符串数据集合
        /// </summary>
        private Dictionary<int, WeaponDataString> m_listDatasString = new Dictionary<int, WeaponDataString>();

        public WeaponeDataManager()
        {
            this._Init();
        }

        /// <summary>
        /// Clears only the weapon list. The string dictionary and the upgrade tables stay filled,
        /// so a following _Init skips string entries whose Id is already present.
        /// </summary>
        public new void Dispose()
        {
            this.m_listDatas.Clear();
        }

        /// <summary>
        /// Rebuilds the weapon list as new objects. WeaponData obtained earlier is not updated, and
        /// attribute values set through UpdateWeaponData do not carry over to the new objects.
        /// </summary>
        public void ReInit()
        {
            this.Dispose();
            this._Init();
        }

        /// <summary>
        /// A read-only wrapper over the live list: it shows later clears and reloads of that list,
        /// but callers cannot add or remove entries.
        /// </summary>
        public IList<WeaponData> GetAllData()
        {
            return m_listDatas.AsReadOnly();
        }

        /// <summary>
        /// Searches the list in load order and returns the first weapon with the id, or null when
        /// none matches.
        /// </summary>
        public WeaponData GetDataByID(int iID)
        {
            WeaponData temp = null;
            for (int i = 0; i < m_listDatas.Count; i++)
            {
                temp = m_listDatas[i];
                if (temp.ID == iID)
                {
                    return temp;
                }
            }
            return null;
        }

        /// <summary>
        /// Sends the caller's arguments unchanged to the server as main protocol 211; no local data
        /// changes here.
        /// </summary>
        public void ReaRebuildWeapon(object[] objs )
        {
            //发送消息
            TSingleton<NetManager>.GetInstance().SendToSeverMainProtcol(
                            211, objs
                            );
        }

        /// <summary>
        /// Returns the upgrade steps that come after the weapon's current attribute. The weapon id
        /// is mapped through WeaponHelper to the key of the upgrade tables, and that key's ordered
        /// list is scanned. Entries after the one whose WeaponAttributeId equals the weapon's
        /// AttributeId are kept if their level does not exceed the key's maximum. Example: ids 10,
        /// 11, 12 at levels 1, 2, 3, with current id 11 and maximum 3, give only the entry for 12.
        /// </summary>
        public List<WeaponUpLvConFiguration> GetUpLvConfigByWeaponModeId(int id)
        {
            int pid=WeaponHelper.GetWeaponCanUseDefaultHeroID(id);
            List<WeaponUpLvConFiguration> list = new List<WeaponUpLvConFiguration>();
            // The result is empty when the key has no table or the weapon id is unknown.
            if (m_listWeaponUpLvConfiguration.ContainsKey(pid) && GetDataByID(id) != null)
            {
                int length=m_listWeaponUpLvConfiguration[pid].Count;
                // Becomes true only after the current entry has been checked, so that entry itself
                // is never returned. If the current id is not in the table, the result stays
                // empty.
                bool isL = false;
                for (int i = 0; i < length; i++)
                {
                    // The maximum-level dictionary is read only after a match is found, and at
                    // that point it must contain pid.
                    if (isL && m_listWeaponUpLvConfiguration[pid][i].WeaponAttributeLv<=m_listWeaponUpLvMax[pid])
                    {
                        list.Add(m_listWeaponUpLvConfiguration[pid][i]);
                    }
                    if (m_listWeaponUpLvConfiguration[pid][i].WeaponAttributeId == GetDataByID(id).AttributeId)
                    {
                        isL = true;
                    }
                }
            }
            return list;
        }

        /// <summary>
        /// Passes the attribute id through the same WeaponHelper mapping to choose a table, then
        /// returns the level of the first entry with that id. Returns 0 when the table or the id is
        /// missing.
        /// </summary>
        public int GetWeaponAttributeLv(int WeaponAttributeId)
        {
            int pid=WeaponHelper.GetWeaponCanUseDefaultHeroID(WeaponAttributeId);
            if (m_listWeaponUpLvConfiguration.ContainsKey(pid))
            {
                int length = m_listWeaponUpLvConfiguration[pid].Count;
                for (int i = 0; i < length; i++)
                {
                    if (m_listWeaponUpLvConfiguration[pid][i].WeaponAttributeId== WeaponAttributeId)
                    {
                        return m_listWeaponUpLvConfiguration[pid][i].WeaponAttributeLv;
                    }
                }
            }
            return 0;
        }

        /// <summary>
        /// Static form of WeaponData.AttributeName, for callers that hold only a level; it uses the
        /// same table and the same Gray fallback.
        /// </summary>
        public static string GetAttributeNameByAttributeLv(int AttributeLv)
        {
            WeaponAttributeType type = (WeaponAttributeType)AttributeLv;

            switch (type)
            {
                case WeaponAttributeType.Gray:
                    return UIStringHelper.GetUIStringInfo(EStringTable.E_Hero_Weapon_ATTR_TYPE_0);
                case WeaponAttributeType.White:
                    return UIStringHelper.GetUIStringInfo(EStringTable.E_Hero_Weapon_ATTR_TYPE_1);
                case WeaponAttributeType.Green:
                    return UIStringHelper.GetUIStringInfo(EStringTable.E_Hero_Weapon_ATTR_TYPE_2);
                case WeaponAttributeType.Blue:
                    return UIStringHelper.GetUIStringInfo(EStringTable.E_Hero_Weapon_ATTR_TYPE_3);
                case WeaponAttributeType.Purple:
                    return UIStringHelper.GetUIStringInfo(EStringTable.E_Hero_Weapon_ATTR_TYPE_4);
                case WeaponAttributeType.Orange:
                    return UIStringHelper.GetUIStringInfo(EStringTable.E_Hero_Weapon_ATTR_TYPE_5);
                default:
                    return UIStringHelper.GetUIStringInfo(EStringTable.E_Hero_Weapon_ATTR_TYPE_0);
            }
        }

        /// <summary>
        /// Same colour table as WeaponData.AttributeColor, with Gray for unknown levels.
        /// </summary>
        public static Color GetAttributeColorByAttributeLv(int AttributeLv)
        {
            WeaponAttributeType type = (WeaponAttributeType)AttributeLv;
            switch (type)
            {
                case WeaponAttributeType.Gray:
                    return new Color(0x86 / 255.0f, 0x86 / 255.0f, 0x86 / 255.0f);
                case WeaponAttributeType.White:
                    return new Color(0xff / 255.0f, 0xff / 255.0f, 0xff / 255.0f);
                case WeaponAttributeType.Green:
                    return new Color(0x0c / 255.0f, 0xc6 / 255.0f, 0x2f / 255.0f);
                case WeaponAttributeType.Blue:
                    return new Color(0x3a / 255.0f, 0xa0 / 255.0f, 0xf6 / 255.0f);
                case WeaponAttributeType.Purple:
                    return new Color(0xff / 255.0f, 0xd6 / 255.0f, 0xfe / 255.0f);
                case WeaponAttributeType.Orange:
                    return new Color(0xff / 255.0f, 0xf6 / 255.0f, 0xd6 / 255.0f);
                default:
                    return new Color(0x86 / 255.0f, 0x86 / 255.0f, 0x86 / 255.0f);
            }
        }
        /// <summary>
        /// Same outline table as WeaponData.OutLineColor; only Purple and Orange are not black.
        /// </summary>
        public static Color GetOutLineColorByAttributeLv(int AttributeLv)
        {
            WeaponAttributeType type = (WeaponAttributeType)AttributeLv;

            switch (type)
            {
                case WeaponAttributeType.Gray:
                    return new Color(0x00, 0x00, 0x00);
                case WeaponAttributeType.White:
                    return new Color(0x00, 0x00, 0x00);
                case WeaponAttributeType.Blue:
                    return new Color(0x00, 0x00, 0x00);
                case WeaponAttributeType.Green:
                    return new Color(0x00, 0x00, 0x00);
                case WeaponAttributeType.Purple:
                    return new Color(0xff / 255.0f, 0x00, 0xf0 / 255.0f);
                case WeaponAttributeType.Orange:
                    return new Color(0xff / 255.0f, 0x7e / 255.0f, 0x00);
                default:
                    return new Color(0x00, 0x00, 0x00);
            }


        }

        /// <summary>
        /// True when GetUpLvConfigByWeaponModeId finds at least one further step within the maximum
        /// level.
        /// </summary>
        public bool GetWeaponIsCanUpLvByModeId(int id)
        {
            if (GetUpLvConfigByWeaponModeId(id).Count>0)
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// Unknown weapon ids are ignored and no event is raised. Otherwise the weapon's attribute
        /// id and level are set first, and then the UI event carries the same three values.
        /// </summary>
        public void UpdateWeaponData(int weaponModeId,int weaponAttributeId,int weaponLv)
        {
            WeaponData wd=GetDataByID(weaponModeId);
            if (wd!=null)
            {
                wd.AttributeId = weaponAttributeId;
                wd.AttributeLv = weaponLv;
                WeaponUpLvInformation wi = new WeaponUpLvInformation() { weaponModeId = weaponModeId, weaponAttributeId = weaponAttributeId, weaponAttributeLv = weaponLv };
                TSingleton<UILogicManager>.GetInstance().RaiseUIEvent(EUILogicEvent.UILogicEvent_NotifyUpdateWeaponAttribute, wi);
            }
        }

        /// <summary>
        /// Keeps the current tables when list is null, but always replaces the maximum-level
        /// dictionary, even with null. Both fields then refer to the caller's dictionary objects.
        /// </summary>
        public void InitWeaponUpLvConfiguration(Dictionary<int, List<WeaponUpLvConFiguration>> list,Dictionary<int, int> dict2)
        {
            if (list!=null)
            {
                m_listWeaponUpLvConfiguration = list;
            }
            m_listWeaponUpLvMax = dict2;
        }

        #region private function
        private void _Init()
        {
            string language = TSingleton<LanguageManager>.GetInstance().GetCurLanguageName();
            // The language name appears twice in the path, as the folder and as the file suffix:
            // configs/<language>/Weapons_Str_<language>.
            XmlNodeList stringList = AssetFileReader.LoadConfigXmlNodeList("configs/" + language + "/Weapons_Str_" + language, "xml");
            // Without a string file, weapons still load but their names stay empty.
            if (stringList != null)
                this._LoadStringXML(stringList[0]);
            XmlNodeList xmlNodeList = AssetFileReader.LoadConfigXmlNodeList("configs/Weapons","xml");
            if (xmlNodeList == null)
                return;           
            // Only the first node of the returned list is used as the root, and its children are
            // the weapon entries.
            this._LoadFromXML(xmlNodeList[0]);
        }

        /// <summary>
        /// Keeps the first entry for each Id and skips later duplicates, including ones read again
        /// after ReInit. Children without an Id attribute are ignored, and a non-numeric Id makes
        /// Convert.ToInt32 throw.
        /// </summary>
        private void _LoadStringXML(XmlNode rootNode)
        {
            XmlNodeList nodeList = rootNode.ChildNodes;
            for (int i = 0; i < nodeList.Count; i++)
            {
                if (nodeList[i].Attributes["Id"] != null)
                {
                    int iDataID = Convert.ToInt32(nodeList[i].Attributes["Id"].Value);
                    if (m_listDatasString.ContainsKey(iDataID))
                        continue;
                    WeaponDataString data = new WeaponDataString(nodeList[i]);
                    m_listDatasString.Add(iDataID, data);
                }
            }
        }

        /// <summary>
        /// Unlike the string loader, this one appends duplicate ids; GetDataByID then returns the
        /// earlier one.
        /// </summary>
        private void _LoadFromXML(XmlNode rootNode)
        {
            XmlNodeList nodeList = rootNode.ChildNodes;
            for (int i = 0; i < nodeList.Count; i++)
            {
                if (nodeList[i].Attributes["Id"] != null)
                {
                    int iDataID = Convert.ToInt32(nodeList[i].Attributes["Id"].Value);
                    WeaponData data = new WeaponData();
                    data.LoadFromXML(nodeList[i]);
                    // The name is attached here, which is why _Init reads the strings before the
                    // weapons.
                    if (m_listDatasString.ContainsKey(iDataID))
                        data.Name = m_listDatasString[iDataID].Name;
                    m_listDatas.Add(data);
                }
            }
        }
        #endregion
    }

    /// <summary>
    /// One entry of an upgrade table: an attribute id with its level, plus the coin, patch and
    /// diamond amounts named as upgrade needs.
    /// </summary>
    public class WeaponUpLvConFiguration
    {
        public int WeaponAttributeId;
        public int UpLvNeedCoin;
        public int UpLvNeedPatch;
        public int UpLvNeedDiamond;
        public int WeaponAttributeLv;
    }
}
