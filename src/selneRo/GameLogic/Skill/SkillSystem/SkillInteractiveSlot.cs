/*
 * Wraps a skill slot's ID, index, cooldown, release count, level and active flag in notifiers, so
 * UI code can read the current values and subscribe to changes of the ID, index and cooldown. Game
 * logic in the same assembly writes the values through the internal setters. LogicModel and
 * GetLogicLevelModel look up skill data from SkillDataManager using the stored ID and level.
 */
using System;
using UnityEngine.Events;
using selneRo.Project.Assets.Scripts.DataManager;
using xGameData.Skill;
using xGameUtility;

namespace selneRo.GameLogic.Skill.SkillSystem
{
    /// <summary>
    /// A technical class that helps UI maintain skills interactively.
    /// </summary>
    public class SkillInteractiveSlot : IDisposable
    {
        /// <summary>
        /// Zero means no skill is bound, and LogicModel returns null in that case.
        /// </summary>
        private TSimpleNotifier<int> m_iLogicSkillID = new TSimpleNotifier<int>(0);
        /// <summary>
        /// Starts at -1 until game logic assigns an index.
        /// </summary>
        private TSimpleNotifier<int> m_iLogicIndex = new TSimpleNotifier<int>(-1);

        private TSimpleNotifier<int> m_iCD = new TSimpleNotifier<int>(0);

        private TSimpleNotifier<int> m_iCurrentReleaseTimes = new TSimpleNotifier<int>(0);
        private TSimpleNotifier<int> m_iLevel = new TSimpleNotifier<int>(0);

        private TSimpleNotifier<bool> m_bActive = new TSimpleNotifier<bool>(false);

        public SkillInteractiveSlot()
        {

        }

        /// <summary>
        /// Removes every listener from the index, cooldown, release-count and level notifiers.
        /// </summary>
        public void Dispose()
        {
            m_iLogicIndex.RemoveAllListener();
            m_iCD.RemoveAllListener();
            m_iCurrentReleaseTimes.RemoveAllListener();
            m_iLevel.RemoveAllListener();
        }

        /// <summary>
        /// Returns null while the ID is 0, so a null check tells UI the slot is empty; otherwise
        /// the model is fetched from SkillDataManager again on every read.
        /// </summary>
        public SkillModel LogicModel { get
        {
            if (m_iLogicSkillID.Value == 0)
                return null;
            return SkillDataManager.GetInstance().GetSkillModel(m_iLogicSkillID.Value, -1);
        } }

        /// <summary>
        /// Combines the current ID and level at read time, so the result follows whichever of the
        /// two was set last.
        /// </summary>
        public SkillLevel GetLogicLevelModel { get
        {
            return SkillDataManager.GetInstance().GetSkillLevelModel(m_iLogicSkillID.Value, m_iLevel.Value);
        } }

        public int LogicSkillID { get { return m_iLogicSkillID.Value; } 
            // Only code in this assembly can change the ID; UI observes it through the register
            // methods below.
            internal set 
            {
                m_iLogicSkillID.Value = value;
            }
        }

        public void RegistLogicSkillIDChangeListener(UnityAction<int, int> listener)
        {
            m_iLogicSkillID.AddListener(listener);
        }

        public void UnregistLogicSkillIDChangeListener(UnityAction<int, int> listener)
        {
            m_iLogicSkillID.RemoveListener(listener);
        }

        public int LogicIndex { get { return m_iLogicIndex.Value; } 
            internal set 
            {
                m_iLogicIndex.Value = value;
            }
        }

        public void RegistLogicSkillIndexChangeListener(UnityAction<int, int> listener)
        {
            m_iLogicIndex.AddListener(listener);
        }

        public void UnregistLogicSkillIndexChangeListener(UnityAction<int, int> listener)
        {
            m_iLogicIndex.RemoveListener(listener);
        }

        public int CD { get { return m_iCD.Value; }
            internal set
            {
                m_iCD.Value = value;
            }
        }

        public void RegistCDChangeListener(UnityAction<int, int> listener)
        {
            m_iCD.AddListener(listener);
        }

        public void UnregistCDChangeListener(UnityAction<int, int> listener)
        {
            m_iCD.RemoveListener(listener);
        }

        public bool IsActive { get { return m_bActive.Value; }
            internal set 
            {
                m_bActive.Value = value;
            }
        }
    }
}
