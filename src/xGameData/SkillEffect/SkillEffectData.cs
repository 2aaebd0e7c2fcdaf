using System;
using System.Collections.Generic;

namespace xGameData.SkillEffect
{
    /// <summary>
    /// One skill effect: an instant effect (InstantType) or a buff (BuffType), who it reaches, how
    /// long it lasts, and ten integer parameters whose meaning depends on the effect kind.
    /// </summary>
    [Serializable]
    public class SkillEffectData
    {
        public const int PARAM_COUNT = 10;

        public int ID;
        public SkillEffectDataDefine.EInstEffectType InstantType;
        public SkillEffectDataDefine.EBuffEffectType BuffType;
        public int[] Params = new int[PARAM_COUNT];

        // Who is reached: role masks and how many of the allies and of the enemies, and at most
        // how many targets in all.
        public int TeamTargetMask;
        public int TeamTargetCount;
        public int EnemyTargetMask;
        public int EnemyTargetCount;
        public int MaxCounter = 1;
        public int InvokeVisibleMask;
        public SkillEffectDataDefine.EEffectExtraCondition ExtraCondition;

        // Buff life: seconds it lasts (negative: until removed) and seconds between its ticks.
        public float ConsistTime;
        public float LoopInterval;
        public SkillEffectDataDefine.EBuffBlendType CheckType;
        public int MaxOverly = 1;
        public int InterruptFlag;
        public int RaiserVisibleInterruptMask;
        public int BuffTriggerCheck;

        // Dispel: the types this buff counts as, whether it can be dispelled, the types it
        // dispels (or, for an immune buff, keeps out) and how many of them.
        public SkillEffectDataDefine.EBuffType BuffDisType;
        public List<int> BuffDispelTypeList = new List<int>();
        public bool CanDispel = true;
        public List<int> Disples = new List<int>();
        public int DispelCount;

        public bool CanMiss = true;
        public bool IsCanCritical = true;
        public SkillEffectDataDefine.EEffectVampireType VampireType;
        public SkillEffectDataDefine.EEffectVamNumType VamNumType;

        // Presentation: effects on the target hit (and hit critically), effects of the buff,
        // camera shake in percent, and milliseconds the releaser is exposed.
        public List<int> AttackedEffects = new List<int>();
        public List<int> AttackedCritEffects = new List<int>();
        public List<int> BuffEffects = new List<int>();
        public int CameraShake;
        public int ExposeTime;
        public int OtherEffect;

        // Effects invoked when the buff ends.
        public List<int> ListEndEffects = new List<int>();

        [NonSerialized]
        public float RealConsistTime;

        public int EndEffectCount
        {
            get { return ListEndEffects.Count; }
        }

        /// <summary>
        /// Parameter index (0..9); 0 outside the range.
        /// </summary>
        public int GetParam(int index)
        {
            if (Params == null || index < 0 || index >= Params.Length)
            {
                return 0;
            }
            return Params[index];
        }

        public int GetParam(EffectParamType type)
        {
            return GetParam((int)type);
        }

        /// <summary>
        /// Whether this is an immune buff that keeps out a buff of one of the given dispel types.
        /// </summary>
        public bool CanImmuneBuff(List<int> buffDispelTypes)
        {
            if (BuffType != SkillEffectDataDefine.EBuffEffectType.eImmune || buffDispelTypes == null)
            {
                return false;
            }
            for (int i = 0; i < buffDispelTypes.Count; i++)
            {
                if (Disples.Contains(buffDispelTypes[i]))
                {
                    return true;
                }
            }
            return false;
        }
    }
}
