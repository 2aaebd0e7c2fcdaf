using System.Collections.Generic;
using System.Xml;
using xGameData.Charactor.ConcreteCharactor.DynamicCharactor;

namespace selneRo.Project.Assets.Scripts.DataManager.Actor
{
    /// <summary>
    /// The level table of one hero: one row of values per level, keyed by the row's Level.
    /// </summary>
    public class DynamicCharactorLevelData
    {
        private int m_iHeroID;
        private SortedDictionary<int, DynamicCharactorCombatData> m_dicLevelData = new SortedDictionary<int, DynamicCharactorCombatData>();

        public DynamicCharactorLevelData(int heroID)
        {
            m_iHeroID = heroID;
        }

        /// <summary>
        /// A second row for a level already in the table is refused.
        /// </summary>
        public bool AddLevelData(XmlReader reader)
        {
            return _AddLevelData(new DynamicCharactorCombatData(reader));
        }

        public bool AddLevelData(XmlNode node)
        {
            return _AddLevelData(new DynamicCharactorCombatData(node));
        }

        /// <summary>
        /// The row of the level, or of the highest level below it when the table stops earlier;
        /// null when the table has no row at or below the level.
        /// </summary>
        public DynamicCharactorCombatData GetLevelData(int iLevel)
        {
            DynamicCharactorCombatData ret = null;
            foreach (KeyValuePair<int, DynamicCharactorCombatData> kv in m_dicLevelData)
            {
                if (kv.Key > iLevel)
                    break;
                ret = kv.Value;
            }
            return ret;
        }

        private bool _AddLevelData(DynamicCharactorCombatData data)
        {
            if (m_dicLevelData.ContainsKey(data.Level))
                return false;
            m_dicLevelData.Add(data.Level, data);
            return true;
        }
    }
}
