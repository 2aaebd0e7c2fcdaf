/*
 * Turns a skill effect into damage requests, works out the damage each request deals from a
 * defender attribute, and turns dealt damage into a heal for the attacker. _CmplEffect sends one
 * DamageInfo per target, with zero damage, to CombatStrategy.RequestDamage. Process fills a
 * DamageInfo's iDamage from the effect's parameters and sends AD and AP damage through their
 * combat processers. NotifyProcess sizes its heal from iDamage, the field Process writes. It sends
 * the heal through one static HealParam that every call refills.
 */
using UnityEngine;
using selneRo.Project.Assets.Scripts.DataManager;
using selneRo.Project.Assets.Scripts.DataManager.SkillEffect;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
using selneRo.Project.Assets.Scripts.GameLogic.GameStrategy.Combat;
using selneRo.Project.Assets.Scripts.LevelScript.LevelUtility;
using xGameData.Charactor;
using xGameUtility;
using xGameUtility.Helper;
using xGameData.SkillEffect;
using selneRo.Project.Assets.Scripts.GameLogic.Helper;
namespace selneRo.Project.Assets.Scripts.GameLogic.Skill.SkillEffect.Invokers
{
    class AttributeDamageCmd : AutoSkillEffectInvokerCmd<AttributeDamageCmd>
    {
        public AttributeDamageCmd()
            : base()
        {

            // Each construction resets the shared static HealParam to a fixed-value HP heal, and
            // NotifyProcess sets both fields again on every call.
            m_healParam.healType = HealParam.HealType.HP;
            m_healParam.healMethod = HealParam.HealMethod.FIX_VALUE;
        }

        /// <summary>
        /// Shared by all NotifyProcess calls: each call overwrites its fields and passes the same
        /// object to RequestHeal, so any field not set there keeps its earlier value.
        /// </summary>
        static HealParam m_healParam = new HealParam();
        /// <summary>
        /// Heals the attacker by its HP or MP absorb rate, taken as a percentage of info.iDamage.
        /// It returns without healing on null info, a missing attacker or defender, a trap or totem
        /// defender, a dead attacker, missing effect data or a NONE vampire type.
        /// </summary>
        public static void NotifyProcess(DamageInfo info)
        {
            if (null == info)
            {
                return;
            }

            DynamicCharactor attackActor = DynamicCharactorMgr.GetInstance().FindCharactor(info.iAttackID);

            if (null == attackActor)
            {
                return;
            }

            DynamicCharactor defenderActor = DynamicCharactorMgr.GetInstance().FindCharactor(info.iDefencerID);
            if (null == defenderActor)
            {
                return;
            }
            if (defenderActor.staticData.RoleType == CharactorDataDefine.EACTORROLETYPE.ROLE_TRAP || defenderActor.staticData.RoleType == CharactorDataDefine.EACTORROLETYPE.ROLE_TOTEM)
            {
                return;
            }
            if (!attackActor.Alive.Value)
            {
                return;
            }

            SkillEffectData data;
            if (!TSingleton<SkillEffectDataManager>.GetInstance().GetData(info.iSourceID, out data))
            {
                DevDebug.LogWarning(string.Format("Process PercentDamageInstEffectCmd heal failed {0}, fail to find data", info.iSourceID));
                return;
            }
            int addvalue = 0;
            HealParam.HealType healType = HealParam.HealType.HP;
            // Parameter 0 matters only for BOTH: 1 picks the HP absorb rate, 2 picks MP, and any
            // other value ends the call.
            int rate = data.GetParam(0);
            if (data.VampireType == SkillEffectDataDefine.EEffectVampireType.NONE)
            {
                return;
            }
            else if (data.VampireType == SkillEffectDataDefine.EEffectVampireType.BOTH)
            {
                if (rate == 1)
                {
                    attackActor.DynamicData.GetValue((int)CharacterAttribute.AttributeDef.HP_ABSORB_RATE, out addvalue);
                }
                else if (rate == 2)
                {
                    attackActor.DynamicData.GetValue((int)CharacterAttribute.AttributeDef.MP_ABSORB_RATE, out addvalue);
                    healType = HealParam.HealType.MP;
                }
                else
                {
                    return;
                }
            }
            else if (data.VampireType == SkillEffectDataDefine.EEffectVampireType.HP)
            {
                attackActor.DynamicData.GetValue((int)CharacterAttribute.AttributeDef.HP_ABSORB_RATE, out addvalue);
            }
            else if (data.VampireType == SkillEffectDataDefine.EEffectVampireType.MP)
            {
                attackActor.DynamicData.GetValue((int)CharacterAttribute.AttributeDef.MP_ABSORB_RATE, out addvalue);
                healType = HealParam.HealType.MP;
            }
            // The absorb rate is a percentage: rate 15 on 380 damage gives 0.15 * 380 = 57. The
            // int cast truncates, so rate 15 on 6 damage (0.9) heals 0. A vampire type that
            // matches no branch leaves addvalue at 0, so the heal is 0.
            float HPByDamage = ((float)addvalue / 100.0f) * info.iDamage;

            m_healParam.healType = healType;
            m_healParam.healMethod = HealParam.HealMethod.FIX_VALUE;
            m_healParam.healValue = (int)HPByDamage;
            m_healParam.healMaxValue = m_healParam.healValue;

            m_healParam.raiser = attackActor;
            m_healParam.healTarget = attackActor;

            m_healParam.skillEffectId = info.iSourceID;
            m_healParam.sourcetype = defenderActor.staticData.RoleType;

            TSingleton<CombatStrategy>.GetInstance().RequestHeal(m_healParam);
        }
        /// <summary>
        /// Works out info.iDamage from effect data and a defender attribute and returns true. It
        /// returns false, with iDamage untouched, when data, attacker or defender is missing, the
        /// defender cannot be attacked, an attribute read fails, or the combat processer fails.
        /// </summary>
        public static bool Process(DamageInfo info)
        {
            SkillEffectData data;
            if (!TSingleton<SkillEffectDataManager>.GetInstance().GetData(info.iSourceID, out data))
            {
                DevDebug.LogError(string.Format("Process AD inst skill damage failed {0}, fail to find data", info.iSourceID));
                return false;
            }

            DynamicCharactor pAttCharactor = DynamicCharactorMgr.GetInstance().FindCharactor(info.iAttackID);
            if (null == pAttCharactor)
            {
                DevDebug.LogError("Fail to find attacker " + info.iAttackID);
                return false;
            }

            DynamicCharactor pDefCharactor = DynamicCharactorMgr.GetInstance().FindCharactor(info.iDefencerID);
            if (null == pDefCharactor)
            {
                DevDebug.LogError("Fail to find defencer " + info.iDefencerID);
                return false;
            }

            if (!CharactorHelper.ActorCanBeAttack(pDefCharactor, true))
            {
                DevDebug.LogWarning("attacker can not be attack " + info.iDefencerID);
                return false;
            }

            int appendAttribute = 0;
            // Both reads use the attribute id in PARAM_PROPERTY. The add-value read also takes the
            // DamageInfo's appended attribute and value, and a failed read ends the call with
            // false.
            if (!pDefCharactor.DynamicData.GetAddValue(data.GetParam(EffectParamType.PARAM_PROPERTY), info.iappendattribute, info.iappendattributevalue, out appendAttribute))
            {
                return false;
            }
            int SelfAttribute = 0;
            if (!pDefCharactor.DynamicData.GetBaseValue(data.GetParam(EffectParamType.PARAM_PROPERTY), ref SelfAttribute))
            {
                return false;
            }
            int AppendValueType = data.GetParam(EffectParamType.PARAM_VALUE_TYPE);
            int formula = data.GetParam(EffectParamType.PARAM_FORMULA);
            // PARAM_RATE is a percentage, so 50 gives 0.5. The float cast comes before the
            // division, so rates below 100 do not truncate to 0.
            float applyRate = (float)data.GetParam(EffectParamType.PARAM_RATE) / 100;

            int tempAtt = 0;
            int finalDamage = 0;
            // The value type picks the attribute base: the added part, the base value, or base
            // minus added. An unmatched type leaves tempAtt and finalDamage at 0, so only
            // PARAM_VALUE reaches the total.
            if (AppendValueType == (int)EAppendValueType.ADD_ATTRIBUTE)
            {
                tempAtt = (int)(appendAttribute);
                finalDamage = (int)(tempAtt * applyRate);
            }
            else if (AppendValueType == (int)EAppendValueType.SELF_ATTRIBUTE)
            {
                tempAtt = (int)(SelfAttribute);
                finalDamage = (int)(tempAtt * applyRate);
            }
            else if (AppendValueType == (int)EAppendValueType.SELF_ADD_ATTRIBUTE)
            {
                tempAtt = (int)(SelfAttribute - appendAttribute);
                finalDamage = (int)(tempAtt * applyRate);
            }
            // tempAtt becomes a second term: the same attribute divided by PARAM_RATIO with
            // integer division. A ratio of 0 drops the term instead of dividing by zero.
            if (data.GetParam(EffectParamType.PARAM_RATIO) != 0)
            {
                tempAtt = tempAtt / data.GetParam(EffectParamType.PARAM_RATIO);
            }
            else
            {
                tempAtt = 0;
            }
            // Example: SelfAttribute 1000, SELF_ATTRIBUTE, rate 50, ratio 10 and value 20 give 500
            // + 100 + 20 = 620 before any combat processer.
            finalDamage = data.GetParam(EffectParamType.PARAM_VALUE) + tempAtt + finalDamage;

            int nsearchDamage = 0;
            CombatBaseProcesserParam ADparam;
            int param = data.GetParam(EffectParamType.PARAM_DAMAGE_TYPE);
            // AD and AP pass the computed damage to their combat processer along with the
            // bound-adjusted distance and the appended attribute, then store the processer's
            // output. REAL stores the computed damage directly, and any other damage type leaves
            // info.iDamage as it was.
            if (param == (int)CommmonConstant.DamageTypeDefine.AD)
            {
                nsearchDamage = 0;
                ADparam = CombatBaseProcesserParam.AutoCreate(pAttCharactor.InstanceID, pDefCharactor.InstanceID);
                ADparam.SkillEffectID = data.ID;
                ADparam.DistanceWithDefencer = xGameObjectUtility.DistanceWithBound(pAttCharactor.transform.position, pAttCharactor.colliderRaidus, pDefCharactor.transform.position, pDefCharactor.colliderRaidus);
                ADparam.SkillDamage = finalDamage;
                ADparam.addProperites = info.iappendattribute;
                ADparam.addvalue = info.iappendattributevalue;
                if (!TSingleton<CombatStrategy>.GetInstance().ProcessCombat((int)pAttCharactor.staticData.RoleType, (int)pDefCharactor.staticData.RoleType, CombatProcesserType.CombatADProcesser, ADparam, out nsearchDamage))
                {
                    return false;
                }
                info.iDamage = nsearchDamage;
                info.eSourceIDType = EDamageType.AD_DAMAGE;
            }
            else if (param == (int)CommmonConstant.DamageTypeDefine.AP)
            {
                int APint = 0;
                CombatBaseProcesserParam APparam = CombatBaseProcesserParam.AutoCreate(info.iAttackID, info.iDefencerID);
                APparam.SkillDamage = finalDamage;
                APparam.SkillEffectID = data.ID;
                APparam.DistanceWithDefencer = xGameObjectUtility.DistanceWithBound(pAttCharactor.transform.position, pAttCharactor.colliderRaidus, pDefCharactor.transform.position, pDefCharactor.colliderRaidus);
                APparam.addProperites = info.iappendattribute;
                APparam.addvalue = info.iappendattributevalue;
                if (!TSingleton<CombatStrategy>.GetInstance().ProcessCombat((int)pAttCharactor.staticData.RoleType, (int)pDefCharactor.staticData.RoleType, CombatProcesserType.CombatAPProcesser, APparam, out APint))
                {
                    return false;
                }
                info.iDamage = APint;
                info.eSourceIDType = EDamageType.AP_DAMAGE;
            }
            else if (param == (int)CommmonConstant.DamageTypeDefine.REAL)//真实伤害
            {
                info.iDamage = finalDamage;
            }

            info.eSourceType = EDamageSourceType.EDST_SKILL;

            return true;

        }
        /// <summary>
        /// Sends one zero-damage DamageInfo for each target, up to MaxCounter targets. A null
        /// raiser throws, and an empty target list returns false without calling the base.
        /// </summary>
        protected override bool _CmplEffect(SkillEffectData data, SkillParam param)
        {
            if (null == param.raiser)
            {
                throw new System.ArgumentNullException("Need raise DynamicActor got null");
            }

            if (param.listTarget.Count <= 0)
            {
                return false;
            }

            int nTargetNum = System.Math.Min(param.listTarget.Count, data.MaxCounter);
            for (int i = 0; i < nTargetNum; i++)
            {
                DamageInfo info = TEventArgs<DamageInfo>.AutoCreate();
                info.iAttackID = param.raiser.InstanceID;
                info.iAttackTeamID = param.raiser.TeamID;
                info.eAttackerType = (int)param.raiser.staticData.RoleType;


                info.iDefencerID = param.listTarget[i].InstanceID;
                info.iDefencerTeamID = param.listTarget[i].TeamID;
                info.eDefencerType = (int)param.listTarget[i].staticData.RoleType;

                info.eSourceType = EDamageSourceType.EDST_SKILL;
                info.iSourceSkillID = param.SkillSourceType;
                info.iSourceID = data.ID;
                info.iDamage = 0;
                // Process sets this again for AD and AP damage types.
                info.eSourceIDType = EDamageType.AP_DAMAGE;
                TSingleton<CombatStrategy>.GetInstance().RequestDamage(info);
            }


            return base._CmplEffect(data, param);
        }
    }
}
