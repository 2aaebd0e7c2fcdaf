using System;
using System.Collections.Generic;

namespace xGameData.Skill
{
    /// <summary>
    /// One skill of the skill table: how it is aimed, shown and released, and its levels
    /// (m_lstSkillLv[0] is level 1).
    /// </summary>
    [Serializable]
    public class SkillModel : SkillModelDefine
    {
        public int ID;
        public string Name = string.Empty;
        public string Desc = string.Empty;
        public string Icon = string.Empty;
        public int BasicLevel;
        public int MaxLevel;

        public ESkillOperationType OprationType;
        public ESkillReleaseType ReleaseType;
        public ESkillShowType ShowRangeType;
        public ESkillShowCenterType CenterType;
        public ESkillTargetSelectType TargetSelectType;
        public float RangeParam1;
        public float RangeParam2;

        // Role masks of the allies and of the enemies the skill affects (bit 1 of the team mask is
        // the releaser).
        public int TeamTargetMask;
        public int EnemyTagetMask;

        public string SkillAnimation = string.Empty;
        // Animation speed in percent.
        public int SKillAnimSpeed = 100;
        public int Sound;
        public int AreaEffect;
        public bool Moveable;
        public bool HitInterruptSKill;
        public bool IsChangeAttack;
        public EMSkillCDType ModifySkillCDType;

        // States checked before use, and whether each must be set or clear.
        public StateCheckerType UseStateCheckerType;
        public List<int> m_listSkillUseStateChecker = new List<int>();

        public List<int> ReleaseEffect = new List<int>();
        public List<int> m_listChildSkill = new List<int>();
        public List<SkillLevel> m_lstSkillLv = new List<SkillLevel>();
    }
}
