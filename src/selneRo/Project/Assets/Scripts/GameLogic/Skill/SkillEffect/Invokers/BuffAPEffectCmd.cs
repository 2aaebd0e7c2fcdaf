/*
 * Handles magic (AP) buff damage and the heal that follows it. The static m_healParam is the only
 * state the parts share. Process resolves the effect data and both actors from a DamageInfo,
 * checks that the defender can be hit, runs the AP combat processer and writes the damage back
 * into the DamageInfo. NotifyProcess heals the attacker by a vampire percentage of info.iDamage,
 * so its heal reflects the hit only after Process has set it. _CmplEffect buffs up to MaxCounter
 * targets before the base invoker completes.
 */
using System;

namespace selneRo.Project.Assets.Scripts.GameLogic.Skill.SkillEffect.Invokers
{
    using selneRo.Project.Assets.Scripts.DataManager.SkillEffect;
    using selneRo.Project.Assets.Scripts.LevelScript.LevelUtility;
    using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
    using selneRo.Project.Assets.Scripts.GameLogic.Helper;
    using selneRo.Project.Assets.Scripts.GameLogic.GameStrategy.Combat;
    using xGameUtility;
    using xGameData.SkillEffect;
    using selneRo.Project.Assets.Scripts.DataManager;
    using xGameUtility.Helper;
    using xGameData.Charactor;
    using selneRo.Generic.Assets.Scripts.GameLogic.Buff.Action;
    using EACTORDATA = xGameData.Charactor.CharactorDataDefine.EACTORDATA;

    internal class BuffAPEffectCmd : AutoSkillEffectInvokerCmd<BuffAPEffectCmd>
    {
        /// <summary>
        /// One heal param is shared by all calls and instances. NotifyProcess sets every field it
        /// relies on just before requesting the heal.
        /// </summary>
        static HealParam m_healParam = new HealParam();
        /// <summary>
        /// Failures are logged as warnings and return false with info untouched. No attacker or
        /// defender property is read here; the combat param is built straight from the DamageInfo
        /// ids.
        /// </summary>
        public static bool Process(DamageInfo info)
        {
            SkillEffectData skillEffect;
            if (!SkillEffectDataManager.GetInstance().GetData(info.iSourceID, out skillEffect))
            {
                DevDebug.LogWarning(string.Format("Process AP buff skill damage failed {0}, fail to find data", info.iSourceID));
                return false;
            }
            DynamicCharactor atker = DynamicCharactorMgr.GetInstance().FindCharactor(info.iAttackID);
            if (null == atker)
            {
                DevDebug.LogWarning(("Fail to find attacker " + info.iAttackID));
                return false;
            }

            DynamicCharactor defer = DynamicCharactorMgr.GetInstance().FindCharactor(info.iDefencerID);
            if (null == defer)
            {
                DevDebug.LogWarning(("Fail to find defencer " + info.iDefencerID));
                return false;
            }

            // This rejects a defender that the source effect may not hit, before any damage work
            // is done.
            if (!CharactorHelper.ActorCanBeAttack(defer, true, info.iSourceID))
            {
                DevDebug.LogWarning(("attacker can not be attack " + info.iDefencerID));
                return false;
            }

            int valueProcessed = 0;
            // Effect params 0, 1 and 2 give base damage, penetration and penetration rate. The
            // distance uses both actors' positions and collider radii, and the appended attribute
            // comes from the DamageInfo.
            var param = CombatBaseProcesserParam.AutoCreate(info.iAttackID, info.iDefencerID);
            param.SkillDamage = skillEffect.GetParam(0);
            param.SkillEffectPentr = skillEffect.GetParam(1);
            param.SkillEffectPentrRate = skillEffect.GetParam(2);
            param.SkillEffectID = skillEffect.ID;
            param.DistanceWithDefencer = xGameObjectUtility.DistanceWithBound(atker.transform.position, atker.colliderRaidus, defer.transform.position, defer.colliderRaidus);
            param.addProperites = info.iappendattribute;
            param.addvalue = info.iappendattributevalue;
            // The result is written back to info only if the AP processer succeeds for this pair
            // of role types.
            if (!CombatStrategy.GetInstance().ProcessCombat((int)atker.staticData.RoleType, (int)defer.staticData.RoleType, CombatProcesserType.CombatAPProcesser,
                    param,
                    out valueProcessed))
            {
                return false;
            }

            info.iDamage = valueProcessed;
            info.eSourceIDType = EDamageType.AP_DAMAGE;
            return true;
        }

        /// <summary>
        /// 只负责回血相关的处理
        /// </summary>
        /// <param name="info"></param>
        public static void NotifyProcess(DamageInfo info)
        {
            // Returns quietly on a null info, a missing or dead attacker, missing effect data or a
            // NONE vampire type. Otherwise the attacker heals itself.
            if (null == info)
            {
                return;
            }
            DynamicCharactor atker = DynamicCharactorMgr.GetInstance().FindCharactor(info.iAttackID);
            if (null == atker)
            {
                return;
            }
            if (!atker.Alive.Value)
            {
                return;
            }
            SkillEffectData effectData;
            if (SkillEffectDataManager.GetInstance().GetData(info.iSourceID, out effectData) && null != effectData)
            {
                if (effectData.VampireType == SkillEffectDataDefine.EEffectVampireType.EEFFECT_VAMPIRE_NONE)
                {
                    return;
                }
                int vampireValue = 0;

                // The magic vampire rate is the default read. ALL, and any type other than MAGIC
                // or PHYSICS, therefore heal by the magic rate; PHYSICS replaces it with the
                // physics rate.
                atker.DynamicData.GetValue((int)EACTORDATA.DYNAMIC_VAMPIRE_MAGIC, out vampireValue);
                if (effectData.VampireType != SkillEffectDataDefine.EEffectVampireType.EEFFECT_VAMPIRE_ALL)
                {
                    if (effectData.VampireType == SkillEffectDataDefine.EEffectVampireType.EEFFECT_VAMPIRE_MAGIC)
                    {
                        atker.DynamicData.GetValue((int)EACTORDATA.DYNAMIC_VAMPIRE_MAGIC, out vampireValue);
                    }
                    else if (effectData.VampireType == SkillEffectDataDefine.EEffectVampireType.EEFFECT_VAMPIRE_PHYSICS)
                    {
                        atker.DynamicData.GetValue((int)EACTORDATA.DYNAMIC_VAMPIRE_PHYSICS, out vampireValue);
                    }

                }
                // For example, a vampire value of 20 on 150 damage gives 30 HP. A value of 20 on
                // 47 damage gives 9.4, truncated to 9 when cast below.
                float healValue = vampireValue / 100.0f * info.iDamage;
                m_healParam.healType = HealParam.HealType.HP;
                m_healParam.healMethod = HealParam.HealMethod.FIX_VALUE;
                m_healParam.healValue = (int)healValue;
                m_healParam.healMaxValue = m_healParam.healValue;
                m_healParam.raiser = atker;
                m_healParam.healTarget = atker;
                m_healParam.skillEffectId = info.iSourceID;
                CombatStrategy.GetInstance().RequestHeal(m_healParam);
            }
        }


        #region Constructor
        /// <summary>
        /// Each new instance rewrites type and method on the static param that all instances share.
        /// </summary>
        public BuffAPEffectCmd()
        {
            m_healParam.healType = HealParam.HealType.HP;
            m_healParam.healMethod = HealParam.HealMethod.FIX_VALUE;
        }
        #endregion
        protected override bool _CmplEffect(SkillEffectData data, SkillParam param)
        {
            // A null raiser throws, while an empty list returns false and the base completion does
            // not run.
            if (null == param.raiser)
            {
                throw new ArgumentNullException("Need raise DynamicActor got null");
            }

            if (param.listTarget.Count <= 0)
            {
                return false;
            }
            // With 6 targets and MaxCounter 2, only indices 0 and 1 get the buff. A MaxCounter of
            // 0 or less buffs none but still calls the base.
            int length = Math.Min(param.listTarget.Count, data.MaxCounter);
            for (int kCounter = 0
                ; kCounter < length
                ; ++kCounter)
            {
                BaseBuffParam buffParam = new BaseBuffParam(data, param.EffectIntanceID, param.raiser.InstanceID, param.listTarget[kCounter].InstanceID, param.SkillSourceType, param.SkillIntanceID);
                CharactorBuffActionMgr.GetInstance().AddBuff(data.ID, param.raiser.staticData.RoleType, param.raiser.TeamID, buffParam);
            }

            return base._CmplEffect(data, param);
        }
    }
}
