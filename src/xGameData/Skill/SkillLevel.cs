/*
 * Holds one skill level's table values and gives out its effect ids by index. The three effect
 * getters share _Get, which checks the index and returns false with a zero id rather than
 * throwing.
 */
using System;
using System.Collections.Generic;

namespace xGameData.Skill
{
    /// <summary>
    /// One level of a skill: its costs, cool down, reach and the effects it invokes. Times are in
    /// milliseconds unless a field says otherwise.
    /// </summary>
    [Serializable]
    public class SkillLevel
    {
        public int SkillID;
        public int Level;
        public string Des = string.Empty;
        public string ShortReview = string.Empty;

        public int CDTime;
        public int RaceCDTime;
        // Chant time in seconds.
        public float ChantTime;
        /// <summary>
        /// Starts at 1 rather than 0, so a level with no value set in the table can still be used
        /// once.
        /// </summary>
        public int MaxUseTimes = 1;

        public SkillModelDefine.ConsumClassType ConsumClass1;
        public int ConsumType1;
        public int ConsumValue1;
        public SkillModelDefine.ConsumClassType ConsumClass2;
        public int ConsumType2;
        public int ConsumValue2;

        public float MaxDistance;
        // Distance within which the skill's hit is settled.
        public float HurtSettle;
        public float RangeParam1;
        public float RangeParam2;
        public int MobileShake;

        public int LevelUpActorLevel;
        public int LevelUpPoint;

        /// <summary>
        /// The lists start empty, so the count properties give 0 on a new level.
        /// </summary>
        public List<int> ReleaseSkillEffect = new List<int>();
        public List<int> SkillEffects = new List<int>();
        public List<int> PositiveSkillEffects = new List<int>();
        public List<int> DeActSkillEffects = new List<int>();
        // Normalized times of the attack keys of the skill's animation, in order.
        public List<float> CommonAttackKeys = new List<float>();

        public int SkillEffectCount
        {
            get { return SkillEffects.Count; }
        }

        public int PositiveEffectCount
        {
            get { return PositiveSkillEffects.Count; }
        }

        public int DeActEffectCount
        {
            get { return DeActSkillEffects.Count; }
        }

        public bool GetSkillEffect(int index, out int effectID)
        {
            return _Get(SkillEffects, index, out effectID);
        }

        public bool GetPositiveSkillEffect(int index, out int effectID)
        {
            return _Get(PositiveSkillEffects, index, out effectID);
        }

        public bool GetDeActSkillEffect(int index, out int effectID)
        {
            return _Get(DeActSkillEffects, index, out effectID);
        }

        public IList<float> GetCommonAttackKeys()
        {
            // Callers can read the keys through this wrapper but cannot change them, and changes
            // made to the list itself still show through.
            return CommonAttackKeys.AsReadOnly();
        }

        /// <summary>
        /// For a list of two ids, index 1 gives the second id and true, while index 2 or -1 gives 0
        /// and false. A stored 0 looks the same as a miss, so callers must check the returned bool.
        /// </summary>
        private static bool _Get(List<int> list, int index, out int value)
        {
            if (list == null || index < 0 || index >= list.Count)
            {
                value = 0;
                return false;
            }
            value = list[index];
            return true;
        }
    }
}
