/*
 * Records, for each defending instance ID, which attacking instances hit it and when, keeping one
 * DamageSourceInfo per attacker. ModifyDamageSource adds or updates entries. TryGetValue and
 * DicDamageSource expose the stored lists. GetEndAttackID picks the latest attacker, and Dispose
 * empties everything. All of them work on the one dictionary held by the singleton.
 */
using System;
using System.Collections.Generic;
using xGameUtility;
using UnityEngine;

namespace selneRo.GameLogic.GameStrategy.Combat
{
    public class CombatDamageManager : TSingleton<CombatDamageManager>, IDisposable
    {
        /// <summary>
        /// Keyed by defender instance ID. As long as entries are added only through
        /// ModifyDamageSource, each list holds at most one entry per AttackInstanceID.
        /// </summary>
        Dictionary<int, List<DamageSourceInfo>> m_dicDamage = new Dictionary<int, List<DamageSourceInfo>>();

        public CombatDamageManager()
        {
            
        }

        public Dictionary<int, List<DamageSourceInfo>> DicDamageSource
        {
            get { return m_dicDamage; }
        }
        
        /// <summary>
        /// A new defender gets a list that starts with info. Otherwise the method looks for the
        /// same attacker. An entry with a later AttackTime is kept and info is dropped, while an
        /// equal or earlier one is replaced. Example: with 5.0 stored, a new 3.0 is ignored, and a
        /// new 5.0 or 7.0 replaces it.
        /// </summary>
        public void ModifyDamageSource(int iDefInstanceID, DamageSourceInfo info)
        {
            if (!m_dicDamage.ContainsKey(iDefInstanceID))
            {
                m_dicDamage.Add(iDefInstanceID, new List<DamageSourceInfo>());
                m_dicDamage[iDefInstanceID].Add(info);
            }
            else
            {
                int i = 0;
                for (; i < m_dicDamage[iDefInstanceID].Count; i++)
                {
                    DamageSourceInfo oldinfo = m_dicDamage[iDefInstanceID][i];
                    if (oldinfo.AttackInstanceID == info.AttackInstanceID)
                    {
                        if (oldinfo.AttackTime > info.AttackTime)
                        {
                            break;
                        }
                        else
                        {
                            m_dicDamage[iDefInstanceID][i] = info;
                            break;
                        }
                    }
                }
                // i reaches Count only when the loop found no entry for this attacker, so info is
                // appended as a new entry.
                if (i >= m_dicDamage[iDefInstanceID].Count)
                {
                    m_dicDamage[iDefInstanceID].Add(info);
                }
            }
        }

        /// <summary>
        /// Returns the stored list object itself, so changes the caller makes show up in the
        /// manager.
        /// </summary>
        public bool TryGetValue(int iDefInstanceID, out List<DamageSourceInfo> damageInfoList)
        {
            bool bResult = false;
            damageInfoList = null;

            if (m_dicDamage.ContainsKey(iDefInstanceID))
            {
                damageInfoList = m_dicDamage[iDefInstanceID];
                bResult = true;
            }
            else
            {
                bResult = false;
            }
            return bResult;
        }

        /// <summary>
        /// Returns null for an unknown defender. Otherwise it returns the entry with the largest
        /// AttackTime, and the first entry wins ties because the test is strict. Lists created by
        /// ModifyDamageSource start with one entry, so index 0 exists for them.
        /// </summary>
        public DamageSourceInfo GetEndAttackID(int iDefInstanceID)
        {
            DamageSourceInfo endAttack = null;
            if (m_dicDamage.ContainsKey(iDefInstanceID))
            {
                endAttack = m_dicDamage[iDefInstanceID][0];
                for (int i = 0; i < m_dicDamage[iDefInstanceID].Count; i++)
                {
                    if (m_dicDamage[iDefInstanceID][i].AttackTime > endAttack.AttackTime)
                    {
                        endAttack = m_dicDamage[iDefInstanceID][i];
                    }
                }
            }
            return endAttack;
        }

        public void Dispose()
        {
            m_dicDamage.Clear();
        }
 
    }

    public class DamageSourceInfo
    {
        public int AttackInstanceID;
        public float AttackTime;
    }
}
