/*
 * Computes and applies instant AD skill damage, and the heal the attacker gets from that damage.
 * _CmplEffect turns each enemy in a skill's target list into a DamageInfo request sent to
 * CombatStrategy. Process looks up the effect's parameters by iSourceID and passes them to
 * ProcessAD. ProcessAD runs two combat stages, the AD processor and then the total processor, and
 * writes the damage, critical flag and damage type back into the same DamageInfo. NotifyProcess
 * turns the damage already stored in a DamageInfo into a fixed-value HP heal for the attacker,
 * through one static HealParam that all calls share.
 */
namespace selneRo.Project.Assets.Scripts.GameLogic.Skill.SkillEffect.Invokers
{
    #region Using

    using selneRo.Generic.Assets.Scripts.GameLogic.Buff.Action;
    using selneRo.Project.Assets.Scripts.DataManager.SkillEffect;
    using selneRo.Project.Assets.Scripts.LevelScript.LevelUtility;
    using UnityEngine;
    using selneRo.Project.Assets.Scripts.GameLogic.GameStrategy.Combat;
    using System.Collections.Generic;
    using xGameData.SkillEffect;
    using selneRo.Project.Assets.Scripts.DataManager;
    using selneRo.Project.Assets.Scripts.GameLogic.Helper;
    using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
    using xGameData.Charactor;
    using xGameUtility;
   using xGameUtility.Helper;

    using EACTORROLETYPE = xGameData.Charactor.CharactorDataDefine.EACTORROLETYPE;
    using EACTORDATA = xGameData.Charactor.CharactorDataDefine.EACTORDATA;
    #endregion

    class DirectADInstEffectCmd
        : AutoSkillEffectInvokerCmd<DirectADInstEffectCmd>
    {
        /// <summary>
        /// Sets the heal type and method on the shared static HealParam. Creating any instance
        /// therefore resets those two fields for all users, and NotifyProcess sets them again
        /// before each request anyway.
        /// </summary>
        public DirectADInstEffectCmd()
        {
            m_healParam.healType = HealParam.HealType.HP;
            m_healParam.healMethod = HealParam.HealMethod.FIX_VALUE;
        }

        /// <summary>
        /// Static, so every call to NotifyProcess overwrites and reuses the same object instead of
        /// allocating a new one per hit.
        /// </summary>
        private static HealParam m_healParam = new HealParam();

        /// <summary>
        /// Returns false without touching info if the effect data is missing. Effect parameters 0,
        /// 1 and 2 become the skill AD, penetration and penetration rate.
        /// </summary>
        public static bool Process(DamageInfo info)
        {
            SkillEffectData pSkillEffectData;
            if (!TSingleton<SkillEffectDataManager>.GetInstance().GetData(info.iSourceID, out pSkillEffectData))
            {
                DevDebug.LogError(string.Format("Process AD inst skill damage failed {0}, fail to find data", info.iSourceID));
                return false;
            }

            return ProcessAD(info, 0, pSkillEffectData.GetParam(0), pSkillEffectData.GetParam(1), pSkillEffectData.GetParam(2));
        }

        /// <summary>
        /// Heals the attacker by a percentage of info.iDamage, so it is only meaningful once the
        /// damage amount has been filled in.
        /// </summary>
        public static void NotifyProcess(DamageInfo info)
        {
            if (info == null)
            {
                return;
            }
            DynamicCharactor attacker = DynamicCharactorMgr.GetInstance().FindCharactor(info.iAttackID);
            if (attacker == null)
            {
                return;
            }
            // A dead attacker gets no heal, even though the damage already happened.
            if (!attacker.Alive.Value)
            {
                return;
            }
            DynamicCharactor defencer = DynamicCharactorMgr.GetInstance().FindCharactor(info.iDefencerID);

            if (defencer == null)
            {
                return;
            }
            // Hits on bases and bullets never heal the attacker.
            if (defencer.staticData.RoleType == EACTORROLETYPE.EACTORROLETYPE_BASE || defencer.staticData.RoleType == EACTORROLETYPE.EACTORROLETYPE_BULLET)
            {
                return;
            }

            // The default percentage is the attacker's normal vampire stat. It stays in force when
            // the effect data cannot be found, and for EEVT_STIFF or any type not tested below.
            int heal = 0;
            attacker.DynamicData.GetValue((int)EACTORDATA.EACTORDATA_PLAYERVAMPIREPERSENT, out heal);
            SkillEffectData data = null;

            if (TSingleton<SkillEffectDataManager>.GetInstance().GetData(info.iSourceID, out data))
            {
                if (data != null)
                {
                    // EEVT_NONE turns the heal off for this effect entirely.
                    if (data.VampireType == SkillEffectDataDefine.EEffectVampireType.EEVT_NONE)
                    {
                        return;
                    }
                    if (data.VampireType != SkillEffectDataDefine.EEffectVampireType.EEVT_STIFF)
                    {
                        // Only EEVT_SUCK_BLOOD_AP switches to the skill vampire stat;
                        // EEVT_SUCK_BLOOD_AD re-reads the same stat as the default.
                        if (data.VampireType == SkillEffectDataDefine.EEffectVampireType.EEVT_SUCK_BLOOD_AP)
                        {
                            attacker.DynamicData.GetValue((int)EACTORDATA.EACTORDATA_PLAYERSKILLVAMPIREPERSENT, out heal);
                        }
                        else if (data.VampireType == SkillEffectDataDefine.EEffectVampireType.EEVT_SUCK_BLOOD_AD)
                        {
                            attacker.DynamicData.GetValue((int)EACTORDATA.EACTORDATA_PLAYERVAMPIREPERSENT, out heal);
                        }
                    }
                }
            }


            // The stat is a whole-number percent. For example, heal 15 and iDamage 333 give 0.15 *
            // 333 = 49.95, which the int cast below truncates to 49.
            float floatingvalue = (float)heal / 100f * info.iDamage;

            m_healParam.healType = HealParam.HealType.HP;
            m_healParam.healMethod = HealParam.HealMethod.FIX_VALUE;
            m_healParam.healValue = (int)floatingvalue;
            // Max equals the value, so the heal is exactly the computed amount.
            m_healParam.healMaxValue = m_healParam.healValue;
            m_healParam.raiser = attacker;
            m_healParam.healTarget = attacker;
            m_healParam.skillEffectId = info.iSourceID;
            // Records what kind of target was hit, so the heal request carries the defender's role
            // type.
            m_healParam.sourcetype = defencer.staticData.RoleType;

            TSingleton<CombatStrategy>.GetInstance().RequestHeal(m_healParam);
        }
        /// <summary>
        /// Fails, with no changes to info, if either character is missing, both are on the same
        /// team, or the defender cannot be attacked. Any failed stage or missing stat also returns
        /// false before info is written.
        /// </summary>
        public static bool ProcessAD(DamageInfo info, int iCurAD, int iSkillAD, int iSkillArmorPentr, int iSkillArmorPentrRate)
        {
            DynamicCharactor pAttacker = DynamicCharactorMgr.GetInstance().FindCharactor(info.iAttackID);
            if (pAttacker == null)
            {
                return false;
            }
            DynamicCharactor pDefencer = DynamicCharactorMgr.GetInstance().FindCharactor(info.iDefencerID);
            if (pDefencer == null)
            {
                return false;
            }

            if (pAttacker.TeamID == pDefencer.TeamID)
            {
                return false;
            }
            if (!CharactorHelper.ActorCanBeAttack(pDefencer, true, (int)info.iSourceID))
            {
                return false;
            }

            int ADDamage = 0;

            // Stage one: the AD processor turns the skill AD and penetration values into a base AD
            // amount written to ADDamage.
            CombatBaseProcesserParam base_param = CombatBaseProcesserParam.AutoCreate(pAttacker.InstanceID, pDefencer.InstanceID);
            base_param.SkillEffectID = info.iSourceID;
            base_param.DistanceWithDefencer = xGameObjectUtility.DistanceWithBound(pAttacker.transform.position, pAttacker.colliderRaidus, pDefencer.transform.position, pDefencer.colliderRaidus);

            base_param.SkillDamage = iSkillAD;
            base_param.SkillEffectPentr = iSkillArmorPentr;
            base_param.SkillEffectPentrRate = iSkillArmorPentrRate;
            base_param.addProperites = info.iappendattribute;
            base_param.addvalue = info.iappendattributevalue;
            if (!TSingleton<CombatStrategy>.GetInstance().ProcessCombat((int)pAttacker.staticData.RoleType, (int)pDefencer.staticData.RoleType, CombatProcesserType.CombatADProcesser, base_param, out ADDamage))
            {
                return false;
            }

            int iCritical;
            // The physical crit stat is the chance out of 10000 used by the roll below.
            if (!pAttacker.DynamicData.GetValue((int)EACTORDATA.EACTORDATA_PHYSCRITPERSENT, out iCritical))
            {
                DevDebug.LogError(string.Format("attacker {0} find property {1} failed", pAttacker.InstanceID, EACTORDATA.EACTORDATA_PHYSCRITPERSENT));
                return false;
            }

            bool bCritical = false;

            // UnityEngine.Random.Range with ints excludes the upper bound, so rt is 1 to 9999. An
            // iCritical of 2500 makes rolls 1–2500 critical, about a 25% chance.
            var rt = Random.Range(1, 10000);
            if (rt <= iCritical)
            {
                SkillEffectData iEffectData = null;
                TSingleton<SkillEffectDataManager>.GetInstance().GetData(info.iSourceID, out iEffectData);
                // When the effect data cannot be found, the crit is allowed. Otherwise the
                // effect's IsCanCritical flag decides.
                if (iEffectData == null || iEffectData.IsCanCritical)
                {
                    bCritical = true;
                }
            }
            if(bCritical) {
                // Bullets and bases can never take a critical hit, whatever the roll.
                if (pDefencer.staticData.RoleType == EACTORROLETYPE.EACTORROLETYPE_BULLET || pDefencer.staticData.RoleType == EACTORROLETYPE.EACTORROLETYPE_BASE)
                {
                    bCritical = false;
                }
            }

          
                int addCriticalDamagePerc;
                // These crit stats are read even when the hit is not critical. A failed lookup of
                // any of them aborts the whole damage calculation.
                if (!pAttacker.DynamicData.GetAddValue((int)EACTORDATA.EACTORDATA_PLR_PHY_CRIT_EFF_PERC, info.iappendattribute, info.iappendattributevalue, out addCriticalDamagePerc))
                {
                    DevDebug.LogError(string.Format("attacker {0} find property {1} failed", pAttacker.InstanceID, EACTORDATA.EACTORDATA_PLR_PHY_CRIT_EFF_PERC));
                    return false;
                }
                int addCriticalAtkReducePerc;
                if (!pAttacker.DynamicData.GetAddValue((int)EACTORDATA.EACTORDATA_PHYS_CRIT_ATK_REDU_PERC, info.iappendattribute, info.iappendattributevalue, out addCriticalAtkReducePerc))
                {
                    DevDebug.LogError(string.Format("attacker {0} find property {1} failed", pAttacker.InstanceID, EACTORDATA.EACTORDATA_PHYS_CRIT_ATK_REDU_PERC));
                    return false;
                }
                int criticalTimes = 0;
                // Physical crit times goes to the total stage as CriticalTimes. The skill crit
                // times field stays 0 for AD damage.
                if (!pAttacker.DynamicData.GetAddValue((int)EACTORDATA.EACTORDATA_PHY_CRIT_TIMES, info.iappendattribute, info.iappendattributevalue, out criticalTimes))
                {
                    DevDebug.LogError(string.Format("attacker {0} find property {1} failed", pAttacker.InstanceID, EACTORDATA.EACTORDATA_PHY_CRIT_TIMES));
                    return false;
                }
         
                
            int iDamage = 0;
            // Stage two: the total processor combines the AD amount with the crit flag and crit
            // times into the final damage. AP is 0 because this path has no AP part.
            var total_param = new CombatTotalProcesserParam();
            total_param.SkillEffectID = info.iSourceID;
            total_param.DistanceWithDefencer = xGameObjectUtility.DistanceWithBound(pAttacker.transform.position, pAttacker.colliderRaidus, pDefencer.transform.position, pDefencer.colliderRaidus);

            total_param.Critical = (!bCritical) ? (int)(0) : (int)(1);
            total_param.CriticalTimes = criticalTimes;
            total_param.SkillCriticalTimes = 0;
            total_param.AD = ADDamage;
            total_param.AP = 0;
            if (!TSingleton<CombatStrategy>.GetInstance().ProcessCombat((int)pAttacker.staticData.RoleType, (int)pDefencer.staticData.RoleType, CombatProcesserType.CombatTotalProcesser, total_param, out iDamage))
            {
                DevDebug.LogError(string.Format("Calculate {0} failed", "total damage"));
                return false;
            }

            // The results are written back into the caller's DamageInfo, which is how they are
            // returned.
            info.iDamage = iDamage;
            info.bCritical = bCritical;
            info.eSourceIDType = EDamageType.AD_DAMAGE;

            return true;
        }

        /// <summary>
        /// Throws if there is no raiser. Returns false for an empty target list. Otherwise it
        /// queues one damage request per enemy target and then defers to the base implementation.
        /// </summary>
        protected override bool _CmplEffect(SkillEffectData data, SkillParam param)
        {
            if (param.raiser == null)
            {
                throw new System.ArgumentNullException("Need raise DynamicActor got null");
            }
            if (param.listTarget.Count <= 0)
            {
                return false;
            }

            // 添加伤害处理
            int iCounter = 0;
            for (int i = 0; i < param.listTarget.Count; ++i)
            {
                // Allies of the raiser are skipped and do not count toward MaxCounter.
                if (param.listTarget[i].TeamID == param.raiser.TeamID)
                {
                    continue;
                }

                // No damage amount is set here; iSourceID is the key Process uses to look up the
                // effect's parameters.
                DamageInfo info = TEventArgs<DamageInfo>.AutoCreate();
                info.iAttackID = param.raiser.InstanceID;
                int id;
                param.raiser.DynamicData.GetValue((int)EACTORDATA.EACTORDATA_ACTORTYPEID, out id);
                info.iAttackTeamID = param.raiser.TeamID;
                info.eAttackerType = (int)param.raiser.staticData.RoleType;
                info.iDefencerID = param.listTarget[i].InstanceID;
                param.listTarget[i].DynamicData.GetValue((int)EACTORDATA.EACTORDATA_ACTORTYPEID, out id);
                info.iDefencerTeamID = param.listTarget[i].TeamID;
                info.eDefencerType = (int)param.listTarget[i].staticData.RoleType;
                info.eSourceType = EDamageSourceType.EDST_SKILL;
                info.iSourceSkillID = param.SkillSourceType;
                info.iSourceID = data.ID;
                info.eSourceIDType = EDamageType.AD_DAMAGE;
              
                TSingleton<CombatStrategy>.GetInstance().RequestDamage((info));
                iCounter++;
                // Caps the number of enemies hit. With MaxCounter 2 and targets [ally, e1, e2,
                // e3], only e1 and e2 get requests. A MaxCounter of 0 or less still lets the first
                // enemy through, because the check runs after the increment.
                if (iCounter >= data.MaxCounter)
                {
                    break;
                }
            }

            return base._CmplEffect(data, param);
        }

        /// <summary>
        /// Delays a damage request by time seconds. With time at or below 0, the request is sent on
        /// the first step of the coroutine.
        /// </summary>
        protected System.Collections.IEnumerator DirectADInstEffectCmd_DamageCorourtine(float time, DamageInfo info)
        {
            if (time > 0.0f)
            {
                yield return new WaitForSeconds(time);
            }

            TSingleton<CombatStrategy>.GetInstance().RequestDamage(info);
        }
    }
}
