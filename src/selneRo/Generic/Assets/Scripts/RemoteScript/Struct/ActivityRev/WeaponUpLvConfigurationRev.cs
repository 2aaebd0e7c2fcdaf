/*
 * Parses a server packet that lists weapon upgrade settings. For each weapon id it holds a maximum
 * upgrade level and a list of upgrade steps, and each step has an attribute id, coin, patch and
 * diamond costs, and an attribute level. Read rebuilds two dictionaries keyed by weapon id. For
 * each step, Read also updates the matching WeaponData in WeaponeDataManager when the player does
 * not own it. Invoke then passes both dictionaries to
 * WeaponeDataManager.InitWeaponUpLvConfiguration, so Read must finish before Invoke.
 */
using UnityEngine;
using selneRo.Project.Assets.Scripts.RemoteScript;
using System;
using System.Collections.Generic;
using selneRo.DataManager.WeaponData;
using selneRo.GameLogic.UILogic;
using static selneRo.GameLogic.UILogic.UILogicEventDefine;
using xGameUtility;

namespace selneRo.Generic.Assets.Scripts.RemoteScript.Struct.ActivityRev
{
    class WeaponUpLvConfigurationRev : AutoIReceriver<WeaponUpLvConfigurationRev>, IReceriver
    {
        /// <summary>
        /// 武器可进阶数
        /// </summary>
        private int count;
        /// <summary>
        /// Upgrade step lists keyed by weapon id, in packet order, with at most one entry per
        /// weapon id.
        /// </summary>
        private Dictionary<int, List<WeaponUpLvConFiguration>> m_listWeaponUpLvConfiguration = new Dictionary<int, List<WeaponUpLvConFiguration>>();
        /// <summary>
        /// Maximum upgrade level per weapon id, read from one byte, so it is 0 to 255. Its keys
        /// always match the keys of the step dictionary.
        /// </summary>
        private Dictionary<int, int> listWeaponUpLvMax = new Dictionary<int, int>();

        public bool Read(BaseStructRev mRev)
        {
            try
            {
                // Clearing first means each packet replaces the previous configuration rather than
                // merging with it.
                m_listWeaponUpLvConfiguration.Clear();
                listWeaponUpLvMax.Clear();

                // The entry count is read as a short; a count of zero leaves both dictionaries
                // empty.
                count = mRev.ReadShort();
                for (int i = 0; i < count; i++)
                {
                    int weaponId = mRev.ReadInt();
                    int weaponUpLvMax = mRev.ReadByte();
                    int propInfoLength = mRev.ReadShort();
                    // 武器可进阶属性列表
                    if (m_listWeaponUpLvConfiguration.ContainsKey(weaponId))
                    {
                        // A repeated weapon id keeps its first entry. Its steps are still read and
                        // dropped, four ints and one byte each, the same layout as below, so the
                        // stream stays aligned for the next entry.
                        for (int j = 0; j < propInfoLength; j++)
                        {
                            mRev.ReadInt();
                            mRev.ReadInt();
                            mRev.ReadInt();
                            mRev.ReadInt();
                            mRev.ReadByte();
                        }
                        continue;
                    }
                    List<WeaponUpLvConFiguration> m_lsWeapon = new List<WeaponUpLvConFiguration>();
                    for (int j = 0; j < propInfoLength; j++)
                    {
                        WeaponUpLvConFiguration m_configuration = new WeaponUpLvConFiguration();
                        m_configuration.WeaponAttributeId = mRev.ReadInt();
                        m_configuration.UpLvNeedCoin = mRev.ReadInt();
                        m_configuration.UpLvNeedPatch = mRev.ReadInt();
                        m_configuration.UpLvNeedDiamond = mRev.ReadInt();
                        m_configuration.WeaponAttributeLv = mRev.ReadByte();


                        m_lsWeapon.Add(m_configuration);
                        // WeaponData is looked up by the step's attribute id, not by weaponId. A
                        // matching weapon the player does not own takes this step's attribute id
                        // and level, so when several steps share an attribute id, the last one
                        // read wins.
                        WeaponData weaponData = TSingleton<WeaponeDataManager>.GetInstance().GetDataByID(m_configuration.WeaponAttributeId);
                        if (weaponData != null)
                        {
                            if (!weaponData.IsOwn)
                            {
                                weaponData.AttributeId = m_configuration.WeaponAttributeId;
                                weaponData.AttributeLv = m_configuration.WeaponAttributeLv;
                            }
                        }
                        else
                        {
                            // A missing WeaponData is only logged; the step still stays in the
                            // list.
                            DevDebug.Log("英雄Id" + weaponId + "武器Id" + m_configuration.WeaponAttributeId + "不存在");
                        }

                    }
                    // A duplicate key cannot reach these Adds, because repeated ids are skipped by
                    // the ContainsKey branch above.
                    m_listWeaponUpLvConfiguration.Add(weaponId, m_lsWeapon);
                    listWeaponUpLvMax.Add(weaponId, weaponUpLvMax);
                }

            }
            catch (Exception e)
            {
                // A read failure is reported and Read returns false; entries added before the
                // failure stay in the dictionaries.
                ConnectProtocoolHelper.ReadError(this, e);
                return false;
            }
            return true;
        }

        public void Invoke()
        {
            // The field is initialized at construction and this class never sets it to null, so
            // the manager call always runs.
            if (m_listWeaponUpLvConfiguration != null)
                TSingleton<WeaponeDataManager>.GetInstance().InitWeaponUpLvConfiguration(m_listWeaponUpLvConfiguration, listWeaponUpLvMax);
        }

        public bool ShouldInvoke()
        {
            return true;
        }
    }
}
