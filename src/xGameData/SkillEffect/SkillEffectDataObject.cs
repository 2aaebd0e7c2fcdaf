using System.Collections.Generic;
using UnityEngine;

namespace xGameData.SkillEffect
{
    /// <summary>
    /// A skill effect table asset (configs/SkillEffectDataObject and its level variants).
    /// </summary>
    public class SkillEffectDataObject : ScriptableObject
    {
        public List<SkillEffectData> m_listData = new List<SkillEffectData>();

        /// <summary>
        /// Puts every effect into map, replacing entries with the same id.
        /// </summary>
        public void CopyToMap(Dictionary<int, SkillEffectData> map)
        {
            for (int i = 0; i < m_listData.Count; i++)
            {
                if (m_listData[i] != null)
                {
                    map[m_listData[i].ID] = m_listData[i];
                }
            }
        }

        /// <summary>
        /// Like CopyToMap, but an effect already in map is kept.
        /// </summary>
        public void AddToMap(Dictionary<int, SkillEffectData> map)
        {
            for (int i = 0; i < m_listData.Count; i++)
            {
                if (m_listData[i] != null && !map.ContainsKey(m_listData[i].ID))
                {
                    map.Add(m_listData[i].ID, m_listData[i]);
                }
            }
        }
    }
}
