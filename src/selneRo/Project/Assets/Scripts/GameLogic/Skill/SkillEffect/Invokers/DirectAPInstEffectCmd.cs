/*
 * Computes and applies instant AP skill damage, and the heal the attacker gets from that damage,
 * in the same shape as the AD command. _CmplEffect queues one DamageInfo per enemy. Process reads
 * the effect's parameters and calls ProcessAP, which runs the AP processor and then the total
 * processor and writes the results back into the DamageInfo. Unlike the AD path, the critical
 * decision is not rolled here but taken from info.IsSkillCri, and most failures are logged.
 * NotifyProcess converts the stored damage into an HP heal for the attacker, through a static
 * HealParam that all calls share.
 */
namespace selneRo.Project.Assets.Scripts.GameLogic.Skill.SkillEffect.Invokers
{
    #region Using

    using selneRo.Generic.Assets.Scripts.GameLogic.Buff.Action;
    using selneRo.Project.Assets.Scripts.DataManager.SkillEffect;
    using selneRo.Project.Assets.Scripts.LevelScript.LevelUtility;
    using UnityEngine;
    using selneRo.Project.Assets.Scripts.GameLogic.GameStrategy.Combat;
    using selneRo.Project.Assets.Scripts.DataManager;
    using selneRo.Project.Assets.Scripts.GameLogic.Helper;
    using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
    using System.Collections.Generic;

    using xGameData.SkillEffect;
    using xGameData.Charactor;
    using xGameUtility;
   using xGameUtility.Helper;
    using EACTORROLETYPE = xGameData.Charactor.CharactorDataDefine.EACTORROLETYPE;
    using EACTORDATA = xGameData.Charactor.CharactorDataDefine.EACTORDATA;

    #endregion

    class DirectAPInstEffectCmd
        : AutoSkillEffectInvokerCmd<DirectAPInstEffectCmd>
    {
        /// <summary>
        /// Writing to the static HealParam means each new instance resets its type and method for
        /// all callers.
        /// </summary>
        public DirectAPInstEffectCmd()
        {
            m_healParam.healType = HealParam.HealType.HP;
            m_healParam.healMethod = HealParam.HealMethod.FIX_VALUE;
        }

        private static HealParam m_healParam = new HealParam();

        /// <summary>
        /// Effect parameters 0, 1 and 2 become the skill AP, magic penetration and penetration
        /// rate. Missing data logs an error and returns false.
        /// </summary>
        public static bool Process(DamageInfo info)
        {
            SkillEffectData pSkillEffectData;
            if (!TSingleton<SkillEffectDataManager>.GetInstance().GetData(info.iSourceID, out pSkillEffectData))
            {
                DevDebug.LogError(string.Format("Process AP inst skill damage failed {0}, fail to find data", info.iSourceID));
                return false;
            }

            return ProcessAP(info, 0, pSkillEffectData.GetParam(0), pSkillEffectData.GetParam(1), pSkillEffectData.GetParam(2));
        }

        /// <summary>
        /// Same flow as the AD heal. The default percentage here is the skill vampire stat, so
        /// EEVT_STIFF, an unlisted type or missing effect data all heal by the skill vampire
        /// percent.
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
            if (!attacker.Alive.Value)
            {
                return;
            }
            DynamicCharactor defencer = DynamicCharactorMgr.GetInstance().FindCharactor(info.iDefencerID);

            if (defencer == null)
            {
                return;
            }
            // No heal for hits on bases or bullets.
            if (defencer.staticData.RoleType == EACTORROLETYPE.EACTORROLETYPE_BASE || defencer.staticData.RoleType == EACTORROLETYPE.EACTORROLETYPE_BULLET)
            {
                return;
            }

            int heal = 0;
            attacker.DynamicData.GetValue((int)EACTORDATA.EACTORDATA_PLAYERSKILLVAMPIREPERSENT, out heal);
            SkillEffectData data = null;

            if (TSingleton<SkillEffectDataManager>.GetInstance().GetData(info.iSourceID, out data))
            {
                if (data != null)
                {
                    // EEVT_NONE cancels the heal for this effect.
                    if (data.VampireType == SkillEffectDataDefine.EEffectVampireType.EEVT_NONE)
                    {
                        return;
                    }
                    if (data.VampireType != SkillEffectDataDefine.EEffectVampireType.EEVT_STIFF)
                    {
                        if (data.VampireType == SkillEffectDataDefine.EEffectVampireType.EEVT_SUCK_BLOOD_AP)
                        {
                            attacker.DynamicData.GetValue((int)EACTORDATA.EACTORDATA_PLAYERSKILLVAMPIREPERSENT, out heal);
                        }
                        else if (data.VampireType == SkillEffectDataDefine.EEffectVampireType.EEVT_SUCK_BLOOD_AD)
                        {
                            // EEVT_SUCK_BLOOD_AD makes an AP hit heal by the normal vampire stat
                            // instead.
                            attacker.DynamicData.GetValue((int)EACTORDATA.EACTORDATA_PLAYERVAMPIREPERSENT, out heal);
                        }
                    }
                }
            }


            // For example, heal 20 and iDamage 150 give 0.2 * 150 = 30 HP. The int cast truncates
            // any fraction.
            float floatingvalue = (float)heal / 100f * info.iDamage;

            m_healParam.healType = HealParam.HealType.HP;
            m_healParam.healMethod = HealParam.HealMethod.FIX_VALUE;
            m_healParam.healValue = (int)floatingvalue;
            m_healParam.healMaxValue = m_healParam.healValue;
            m_healParam.raiser = attacker;
            m_healParam.healTarget = attacker;
            m_healParam.skillEffectId = info.iSourceID;
            m_healParam.sourcetype = defencer.staticData.RoleType;

            TSingleton<CombatStrategy>.GetInstance().RequestHeal(m_healParam);



        }
        /// <summary>
        /// Each early return logs why it failed and leaves info unchanged. Attacker and defender
        /// must exist, be on different teams, and the defender must be attackable.
        /// </summary>
        public static bool ProcessAP(DamageInfo info, int iCurAP, int iSkillAP, int iSkillMagicPentr, int iSkillPentrRate)
        {

            DynamicCharactor pAttacker = DynamicCharactorMgr.GetInstance().FindCharactor(info.iAttackID);
            if (pAttacker == null)
            {
                DevDebug.LogError("Fail to find attacker " + info.iAttackID);
                return false;
            }
            DynamicCharactor pDefencer = DynamicCharactorMgr.GetInstance().FindCharactor(info.iDefencerID);
            if (pDefencer == null)
            {
                DevDebug.LogError("Fail to find defencer " + info.iDefencerID);
                return false;
            }

            if (pAttacker.TeamID == pDefencer.TeamID)
            {
                DevDebug.LogError(string.Format("Invalid team attack {0} vs {1}", info.iAttackID, info.iDefencerID));
                return false;
            }
            if (!CharactorHelper.ActorCanBeAttack(pDefencer, true, (int)info.iSourceID))
            {
                DevDebug.LogWarning("attacker can not be attack " + info.iDefencerID);
                return false;
            }

            int iCombatValue = 0;
            // Stage one: the AP processor turns the skill AP and penetration values into
            // iCombatValue.
            CombatBaseProcesserParam base_param = CombatBaseProcesserParam.AutoCreate(info.iAttackID, info.iDefencerID);
            base_param.SkillDamage = iSkillAP;
            base_param.SkillEffectPentr = iSkillMagicPentr;
            base_param.SkillEffectPentrRate = iSkillPentrRate;
            base_param.SkillEffectID = info.iSourceID;
            base_param.DistanceWithDefencer = xGameObjectUtility.DistanceWithBound(pAttacker.transform.position, pAttacker.colliderRaidus, pDefencer.transform.position, pDefencer.colliderRaidus);
            base_param.addProperites = info.iappendattribute;
            base_param.addvalue = info.iappendattributevalue;
            if (!TSingleton<CombatStrategy>.GetInstance().ProcessCombat((int)pAttacker.staticData.RoleType, (int)pDefencer.staticData.RoleType, CombatProcesserType.CombatAPProcesser, base_param, out iCombatValue))
            {
                return false;
            }

            int iCritical;
            // The skill crit stat must be readable or the calculation aborts. The critical
            // decision itself comes from info.IsSkillCri.
            if (!pAttacker.DynamicData.GetAddValue((int)EACTORDATA.EACTORDATA_SKILLCRITPERCENT, info.iappendattribute, info.iappendattributevalue, out iCritical))
            {
                DevDebug.LogError(string.Format("attacker {0} find property {1} failed", pAttacker.InstanceID, EACTORDATA.EACTORDATA_SKILLCRITPERCENT));
                return false;
            }

            // The crit flag arrives already decided in info. It is only narrowed here:
            // IsCanCritical can cancel it when the effect data exists, and missing data leaves it
            // as is.
            bool bCritical = info.IsSkillCri;
            if (bCritical)
            {
                SkillEffectData iEffectData = null;
                TSingleton<SkillEffectDataManager>.GetInstance().GetData(info.iSourceID, out iEffectData);
                if (iEffectData != null)
                {
                    bCritical &= iEffectData.IsCanCritical;
                }
            }
            if (bCritical)
            {
                // Bullets and bases never take critical AP hits.
                if (pDefencer.staticData.RoleType == EACTORROLETYPE.EACTORROLETYPE_BULLET || pDefencer.staticData.RoleType == EACTORROLETYPE.EACTORROLETYPE_BASE)
                {
                    bCritical = false;
                }
            }
           
                int criticalTimes = 0;
                // Skill crit times goes to the total stage as SkillCriticalTimes. CriticalTimes
                // stays 0 for AP damage.
                if (!pAttacker.DynamicData.GetAddValue((int)EACTORDATA.EACTORDATA_SKILL_CRIT_TIMES, info.iappendattribute, info.iappendattributevalue, out criticalTimes))
                {
                    DevDebug.LogError(string.Format("attacker {0} find property {1} failed", pAttacker.InstanceID, EACTORDATA.EACTORDATA_SKILL_CRIT_TIMES));
                    return false; 
                }

               

          
            
            int iDamage = 0;
            var total_param = new CombatTotalProcesserParam();
          // SkillEffectID is passed to the total stage only when iSourceSkillID is nonzero.
          // Otherwise the field keeps whatever a new CombatTotalProcesserParam starts with.
          if(info.iSourceSkillID!=0)
            { total_param.SkillEffectID = info.iSourceID; }
            total_param.DistanceWithDefencer = xGameObjectUtility.DistanceWithBound(pAttacker.transform.position, pAttacker.colliderRaidus, pDefencer.transform.position, pDefencer.colliderRaidus);

            total_param.Critical = bCritical == false ? (int)(0) : (int)(1);
            total_param.CriticalTimes = 0;
            total_param.SkillCriticalTimes = criticalTimes;
            total_param.AD = 0;
            // The AP amount is the only damage part; AD is 0.
            total_param.AP = iCombatValue;
            if (!TSingleton<CombatStrategy>.GetInstance().ProcessCombat((int)pAttacker.staticData.RoleType, (int)pDefencer.staticData.RoleType, CombatProcesserType.CombatTotalProcesser, total_param, out iDamage))
            {
                DevDebug.LogError(string.Format("Calculate {0} failed", "total damage"));
                return false;
            }

            // Results are returned by writing into the caller's DamageInfo.
            info.iDamage = iDamage;
            info.bCritical = bCritical;
            info.eSourceIDType = EDamageType.AP_DAMAGE;
            return true;
        }

        /// <summary>
        /// Throws without a raiser, returns false with no targets, and otherwise sends one AP
        /// damage request per enemy up to MaxCounter. Allies are skipped without counting.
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
                if (param.listTarget[i].TeamID == param.raiser.TeamID)
                {
                    continue;
                }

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
                info.eSourceIDType = EDamageType.AP_DAMAGE;
               
                TSingleton<CombatStrategy>.GetInstance().RequestDamage((info));
                iCounter++;
                // The check follows the increment, so at least one enemy is hit even when
                // MaxCounter is 0 or less.
                if (iCounter >= data.MaxCounter)
                {
                    break;
                }
            }

            return base._CmplEffect(data, param);
        }

        /// <summary>
        /// Sends the damage request after time seconds, or on the coroutine's first step when time
        /// is not positive.
        /// </summary>
        protected System.Collections.IEnumerator ApEffectCoroutine(float time, DamageInfo info)
        {
            if (time > 0.0f)
            {
                yield return new WaitForSeconds(time);
            }

            TSingleton<CombatStrategy>.GetInstance().RequestDamage(info);
        }
    }
}
