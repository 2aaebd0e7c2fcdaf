using System.Collections.Generic;
using xGameData.Charactor;

namespace xGameData.Charactor.ConcreteCharactor.DynamicCharactor
{
    /// <summary>
    /// Static data of a hero, soldier, tower or other live actor (configs/Heros). Its base values
    /// are kept by EACTORDATA id; its skills can be replaced by a skin or weapon and restored with
    /// ResetExtraSkillData.
    /// </summary>
    public class DynamicCharactorData : CharactorData
    {
        /// <summary>
        /// Dynamic data ids the fight screens read and write.
        /// </summary>
        public enum DynamicCharactorEnum
        {
            FIGHTING_ATTRI_MY_HP = (int)CharactorDataDefine.EACTORDATA.ACTORDATA2101,
            FIGHTING_ATTRI_BATTLE_MONEY = (int)CharactorDataDefine.EACTORDATA.ACTORDATA2541,
        }

        private Dictionary<int, int> m_dicData = new Dictionary<int, int>();

        private int m_baseAttackSkillID = 0;
        private int m_basePositiveSkill = 0;
        private int m_baseDeadSkillID = 0;
        private List<int> m_baseKeyExtraData = null;

        public DynamicCharactorData(int iRoleID)
            : base(iRoleID)
        {
            Name = string.Empty;
            Description = string.Empty;
            Icon = string.Empty;
            Model = string.Empty;
            MoveAnimRate = 1.0f;
            WeaponList = new List<int>();
        }

        public CharactorDataDefine.EACTORROLETYPE RoleType { get; set; }
        public CharactorDataDefine.EACTORROLETYPE ShowRoleType { get; set; }
        public CharactorDataDefine.EACTORACTIONTYPE SubRoleType { get; set; }
        public CharactorDataDefine.KeyType RoleKeyType { get; set; }
        public CharactorDataDefine.EATKDMGTYPE DamageType { get; set; }
        public EACTORCONSUMTYPE ConsumeType { get; set; }

        public string Name { get; set; }
        public string Description { get; set; }
        public string Icon { get; set; }
        public string Model { get; set; }
        public int RoleStarLevel { get; set; }
        public float FogRange { get; set; }
        public float MoveAnimRate { get; set; }
        public List<int> WeaponList { get; set; }

        public int AttackSkillID { get; set; }
        public int PositiveSkill { get; set; }
        public int DeadSkillID { get; set; }

        /// <summary>
        /// The base value of an EACTORDATA id; false when the table gives none.
        /// </summary>
        public bool GetData(CharactorDataDefine.EACTORDATA type, out int value)
        {
            return m_dicData.TryGetValue((int)type, out value);
        }

        public void SetData(CharactorDataDefine.EACTORDATA type, int value)
        {
            m_dicData[(int)type] = value;
        }

        // A skin or weapon replaces a skill only when it names one (an id above 0; a weapon without a
        // common attack gives -1), or a non-empty list.
        public void ModifyAttackSkill(int iSkillID)
        {
            _SaveBase();
            if (iSkillID > 0)
            {
                AttackSkillID = iSkillID;
            }
        }

        public void ModifyPositiveSkill(int iSkillID)
        {
            _SaveBase();
            if (iSkillID > 0)
            {
                PositiveSkill = iSkillID;
            }
        }

        public void ModifyDeadSkill(int iSkillID)
        {
            _SaveBase();
            if (iSkillID > 0)
            {
                DeadSkillID = iSkillID;
            }
        }

        public void ModifyHeroskill(List<int> listSkills)
        {
            _SaveBase();
            if (listSkills != null && listSkills.Count > 0)
            {
                KeyExtraData = new List<int>(listSkills);
            }
        }

        /// <summary>
        /// Puts back the skills the table gave before any Modify call.
        /// </summary>
        public void ResetExtraSkillData()
        {
            if (m_baseKeyExtraData == null)
            {
                return;
            }
            AttackSkillID = m_baseAttackSkillID;
            PositiveSkill = m_basePositiveSkill;
            DeadSkillID = m_baseDeadSkillID;
            KeyExtraData = new List<int>(m_baseKeyExtraData);
        }

        private void _SaveBase()
        {
            if (m_baseKeyExtraData != null)
            {
                return;
            }
            m_baseAttackSkillID = AttackSkillID;
            m_basePositiveSkill = PositiveSkill;
            m_baseDeadSkillID = DeadSkillID;
            m_baseKeyExtraData = new List<int>(KeyExtraData);
        }
    }
}
