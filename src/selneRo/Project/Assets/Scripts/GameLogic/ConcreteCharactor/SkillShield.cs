/*
 * Shield stores one shield's absorb amount, damage percent, minimum remaining HP, the damage type
 * and skill source type it applies to, and its source ID. AddShield keeps a list of shields keyed
 * by m_SourceID and refuses a second shield with the same ID, so each ID appears at most once.
 * Lookup by ID, the indexer, and removal all go through one linear search that returns the first
 * match or null. Reset empties the list, while Dispose and CompareTo do no work.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

using xGameUtility;

using EDamageType = selneRo.Project.Assets.Scripts.LevelScript.LevelUtility.EDamageType;
using EDamageSourceType = selneRo.Project.Assets.Scripts.LevelScript.LevelUtility.EDamageSourceType;

namespace selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor
{
    public class Shield
    {
        public int m_MaxDamage;                                        //每一种护盾吸收血量
        public float m_DamagePercent;
        public int m_MinRestHp;                                        //最小剩余血量
        public EDamageType m_DamageType;                   //那种伤害才可以消除
        public EDamageSourceType m_EffectType;             //来自那种技能
        public int m_SourceID;
        public int m_StartDamage;
        public Shield(int damage, float percent, int hp, EDamageType type, EDamageSourceType sourcetype, int SourceID)
        {
            m_MaxDamage = damage;
            // Both amounts start equal; m_StartDamage keeps the value given to the constructor.
            m_StartDamage = damage;
            m_DamagePercent = percent;
            m_MinRestHp = hp;
            m_DamageType = type;
            m_EffectType = sourcetype;
            m_SourceID = SourceID;
        }
    }
    /// <summary>
    /// 添加的护盾集合
    /// </summary>
    public class AddShield : IDisposable,IComparable
    {
        public List<Shield> ShieldDataList = new List<Shield>(); //护盾的已有数据

        public AddShield()
        {
            ShieldDataList.Clear();
        }
        //索引器，用于访问某个护盾的数据
        public Shield this[int id]
        {
            get
            {
                // Returns null for an ID with no shield rather than throwing.
                return _findshielddata(id);
            }
        }

        public void Dispose()
        {
            
        }

        public bool AddData(Shield shield)
        {
            // Example: adding two shields with source ID 7 keeps the first; the second call
            // returns false and the list is unchanged.
            if (_findshielddata(shield.m_SourceID) !=  null)
            {
                return false;
            }
            ShieldDataList.Add(shield);
            return true;
        }
        /// <summary>
        /// 判断哪个护盾可以移除并移除
        /// </summary>
        public bool RemoveDataByID(int sourceid)
        {
            if (_findshielddata(sourceid) == null)
            {
                return false;
            }            
            // Remove deletes the first list entry that is the same object as the one found by ID.
            ShieldDataList.Remove(_findshielddata(sourceid));
            return true;
        }

        public int CompareTo(object obj)
        {
            // Returns 1 for any argument, including null, so no two AddShield objects ever compare
            // as equal.
            return 1;
        }

        public void Reset()
        {
            ShieldDataList.Clear();
        }

        private Shield _findshielddata(int id)
        {
            // Linear scan in insertion order; cost grows with the number of shields.
            for (int i = 0; i < ShieldDataList.Count; i ++)
            {
                if (ShieldDataList[i].m_SourceID == id)
                {
                    return ShieldDataList[i];
                }
            }
            return null;
        }
    }
}
