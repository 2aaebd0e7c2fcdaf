using System;
using System.Collections.Generic;
using UnityEngine;

namespace xGameData.Skill
{
    /// <summary>
    /// A skill table asset (configs/SkillData/SkillDataObject_*): the skills with their levels.
    /// </summary>
    public class SkillDataObject : ScriptableObject
    {
        public List<SkillModel> m_listSkill = new List<SkillModel>();

        /// <summary>
        /// Puts every skill into map, replacing entries with the same id. copyStr is called for
        /// each skill and for each of its levels so their texts can be filled in.
        /// </summary>
        public void CopyToMap(IDictionary<int, SkillModel> map, Action<SkillModel, SkillLevel> copyStr)
        {
            for (int i = 0; i < m_listSkill.Count; i++)
            {
                _Put(map, m_listSkill[i], copyStr);
            }
        }

        /// <summary>
        /// Like CopyToMap, but a skill already in map is kept.
        /// </summary>
        public void AddToMap(IDictionary<int, SkillModel> map, Action<SkillModel, SkillLevel> copyStr)
        {
            for (int i = 0; i < m_listSkill.Count; i++)
            {
                if (m_listSkill[i] != null && !map.ContainsKey(m_listSkill[i].ID))
                {
                    _Put(map, m_listSkill[i], copyStr);
                }
            }
        }

        private static void _Put(IDictionary<int, SkillModel> map, SkillModel skill, Action<SkillModel, SkillLevel> copyStr)
        {
            if (skill == null)
            {
                return;
            }
            map[skill.ID] = skill;
            if (copyStr == null)
            {
                return;
            }
            copyStr(skill, null);
            for (int i = 0; i < skill.m_lstSkillLv.Count; i++)
            {
                copyStr(null, skill.m_lstSkillLv[i]);
            }
        }
    }
}
