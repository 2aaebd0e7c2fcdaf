using xGameData.Charactor;

namespace selneRo.GameLogic.ConcreteCharactor.CharactorFactory
{
    /// <summary>
    /// Keys of the dynamic data group that the creator decorates with a hero's data-table
    /// bonuses. Each is the actor data id of the same value; the resistances, reactance and
    /// restore bonuses have no actor data value and get keys of their own below the actor data
    /// ids.
    /// </summary>
    public enum EDynamicCharactorDataIndex
    {
        eDynamicCharactorDataIndex_HpCurrent = (int)CharactorDataDefine.EACTORDATA.ACTORDATA2101,
        eDynamicCharactorDataIndex_HpRecovery = (int)CharactorDataDefine.EACTORDATA.ACTORDATA2103,
        eDynamicCharactorDataIndex_HpLimit = (int)CharactorDataDefine.EACTORDATA.ACTORDATA2105,
        eDynamicCharactorDataIndex_PhySicAttackModifier = (int)CharactorDataDefine.EACTORDATA.ACTORDATA2401,
        eDynamicCharactorDataIndex_SkillAttackModifier = (int)CharactorDataDefine.EACTORDATA.ACTORDATA2411,
        eDynamicCharactorDataIndex_PhysicDefenseModifier = (int)CharactorDataDefine.EACTORDATA.ACTORDATA2421,
        eDynamicCharactorDataIndex_SkillDefenseModifier = (int)CharactorDataDefine.EACTORDATA.ACTORDATA2431,
        eDynamicCharactorDataIndex_PhyResistModifier = (int)CharactorDataDefine.EACTORDATA.ACTORDATA2491,
        eDynamicCharactorDataIndex_PhyPenetrateModifier = (int)CharactorDataDefine.EACTORDATA.ACTORDATA2521,
        eDynamicCharactorDataIndex_CritSkillAttackRate = (int)CharactorDataDefine.EACTORDATA.ACTORDATA2621,
        eDynamicCharactorDataIndex_CritSkillAttackModifier = (int)CharactorDataDefine.EACTORDATA.ACTORDATA2631,
        eDynamicCharactorDataIndex_SkillSlowModifier = 1,
        eDynamicCharactorDataIndex_SkillStunModifier,
        eDynamicCharactorDataIndex_SkillFearModifier,
        eDynamicCharactorDataIndex_SkillSilentModifier,
        eDynamicCharactorDataIndex_SkillBlindModifier,
        eDynamicCharactorDataIndex_SkillWeakModifier,
        eDynamicCharactorDataIndex_SkillDizzyModifier,
        eDynamicCharactorDataIndex_SkillPoisonModifier,
        eDynamicCharactorDataIndex_SkillSickModifier,
        eDynamicCharactorDataIndex_SkillMagicOutputModifier,
        eDynamicCharactorDataIndex_SkillMagicResistModifier,
        eDynamicCharactorDataIndex_reactance_phyDefAdder,
        eDynamicCharactorDataIndex_reactance_phyDefDecr,
        eDynamicCharactorDataIndex_reactance_phyMulAdder,
        eDynamicCharactorDataIndex_reactance_phyMulDecr,
        eDynamicCharactorDataIndex_reactance_magDefAdder,
        eDynamicCharactorDataIndex_restoreChange,
    }
}
