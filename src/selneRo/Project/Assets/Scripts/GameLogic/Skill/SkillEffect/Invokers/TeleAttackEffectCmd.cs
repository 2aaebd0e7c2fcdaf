/*
 * Computes the damage of one tele-attack hit and queues the tele-damage abnormal state on the
 * raiser. _CmplEffect asks AbnormalManager to add an ABL_TELEDANAGE abnormal on the raiser,
 * carrying speed, maximum distance, a fixed value and the effect data ID. The static Process fills
 * a DamageInfo in several steps: it resolves the effect data, attacker and defender from the ids
 * in the info, derives skill damage from an attacker attack stat, and runs that through a
 * CombatStrategy processor chosen by the effect's base type. It then rolls a critical and applies
 * the total processor. Process returns false at the first missing piece of data, and by then it
 * may have written part of the info.
 */
using System;
using xGameData.SkillEffect;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
using selneRo.Project.Assets.Scripts.LevelScript.LevelUtility;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteController.FSMController.AbnormalAction;
using selneRo.Project.Assets.Scripts.GameLogic.Helper;
using xGameUtility;
using xGameUtility.Helper;
using selneRo.Project.Assets.Scripts.GameLogic.GameStrategy.Combat;
using selneRo.Project.Assets.Scripts.DataManager.AbnormalAction;
using selneRo.Project.Assets.Scripts.DataManager.SkillEffect;
using selneRo.Project.Assets.Scripts.DataManager;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteController;
using xGameData.Charactor;
using EACTORDATA = xGameData.Charactor.CharactorDataDefine.EACTORDATA;
using EACTORROLETYPE = xGameData.Charactor.CharactorDataDefine.EACTORROLETYPE;


namespace selneRo.Project.Assets.Scripts.GameLogic.Skill.SkillEffect.Invokers
{
    class TeleAttackEffectCmd :  AutoSkillEffectInvokerCmd<TeleAttackEffectCmd>
    {
        /// <summary>
        /// Accepts every data and parameter pair; the real checks live in _CmplEffect.
        /// </summary>
        protected override bool _ShouldInvoker(xGameData.SkillEffect.SkillEffectData data, Project.Assets.Scripts.DataManager.SkillParam param)
        {
            return true;
        }

        /// <summary>
        /// Returns true only when every lookup and every combat processor call succeeded. On true,
        /// info.iDamage and info.bCritical are set, and info.eSourceIDType is set only for base
        /// types 1 to 3.
        /// </summary>
        public static bool Process(DamageInfo info)
        {
            SkillEffectData skilleffectdata;
            DynamicCharactor attacker, target;

            // info.iSourceID is the skill effect data ID, and the same ID is later passed to the
            // visibility check and to the total processor.
            if (!TSingleton<SkillEffectDataManager>.GetInstance().GetData(info.iSourceID, out skilleffectdata))
            {
                return false;
            }

            //仅仅用来发动技能的英雄
            attacker = DynamicCharactorMgr.GetInstance().FindCharactor(info.iAttackID);
            if (attacker == null)
            {
                return false;
            }

            //用来功击的目标
            target = DynamicCharactorMgr.GetInstance().FindCharactor(info.iDefencerID);
            if (target == null)
            {
                return false;
            }
            // A hit on a character of the same team is refused before any stat is read.
            if (attacker.TeamID == target.TeamID)
            {
                return false;
            }

            //目标是否可直接攻击(如隐身了之类的)
            if (!CharactorHelper.ActorCanBeAttack(target, true, info.iSourceID))
            {
                return false;
            }

            // Skill damage is FixValue + add * ExtraPencent / 100 in integer math, with the
            // multiplication done first. A fixed value of 50, an attack of 200 and 150 percent
            // give 50 + 30000 / 100 = 350. An attack of 201 at 33 percent adds 6633 / 100 = 66.
            int iSkillAddValue = 0;
            int iSkillDamage = 0;
            int AD = 0;

            //技能加成
            if (skilleffectdata.GetParam((int)SkillEffectParm.TeleAttack_DamageType) == 1)
            {
                // DamageType 1 scales from the attacker's common attack and any other value from
                // special attack. Each read is given the appended attribute and value from the
                // info, and a stat of zero or less aborts the hit.
                if (!attacker.DynamicData.GetAddValue((int)EACTORDATA.EDT_CommonAttack, info.iappendattribute, info.iappendattributevalue, out iSkillAddValue))
                {
                    return false;
                }
                if (iSkillAddValue <= 0)
                {
                    return false;
                }
            }
            else
            {
                if (!attacker.DynamicData.GetAddValue((int)EACTORDATA.EDT_SpAttack, info.iappendattribute, info.iappendattributevalue, out iSkillAddValue))
                {
                    return false;
                }
                if (iSkillAddValue <= 0)
                {
                    return false;
                }
            }


            //技能本身伤害计算
            iSkillDamage = skilleffectdata.GetParam((int)SkillEffectParm.TeleAttack_FixValue) + iSkillAddValue * skilleffectdata.GetParam((int)SkillEffectParm.TeleAttack_ExtraPencent) / 100;

            int iDefCommendValue = 0;
            // Each of the stat reads from here on is a precondition: a failed read logs an error
            // and ends Process with false.
            if (!target.DynamicData.GetAddValue((int)EACTORDATA.EDT_CommonDefence, info.iappendattribute, info.iappendattributevalue, out iDefCommendValue))
            {
                DevDebug.LogError("defencer can not find property ");
                return false;
            }

           //暴击基础率
            int iCriticalRate = 0;
            if (!attacker.DynamicData.GetAddValue((int)EACTORDATA.EDT_CriticalRate, info.iappendattribute, info.iappendattributevalue, out iCriticalRate))
            {
                DevDebug.LogError(string.Format("attacker {0} find property {1} failed",
                    attacker.InstanceID, EACTORDATA.EDT_CriticalRate));
                return false;
            }

            //暴击伤害系数
            int iCriticalTimes = 0;
            if (!attacker.DynamicData.GetAddValue((int)EACTORDATA.EDT_CriticalTimes, info.iappendattribute, info.iappendattributevalue, out iCriticalTimes))
            {
                DevDebug.LogError(string.Format("attacker {0} find property {1} failed",
                    attacker.InstanceID, EACTORDATA.EDT_CriticalTimes));
                return false;
            }

            int iSpDefCommendValue = 0;
            if (!target.DynamicData.GetAddValue((int)EACTORDATA.EDT_SpDefence, info.iappendattribute, info.iappendattributevalue, out iSpDefCommendValue))
            {
                DevDebug.LogError("defencer can not find property ");
                return false;
            }

            //暴击基础率
            int iSkillCriticalRate = 0;
            if (!attacker.DynamicData.GetAddValue((int)EACTORDATA.EDT_SkillCriticalRate, info.iappendattribute, info.iappendattributevalue, out iSkillCriticalRate))
            {
                DevDebug.LogError(string.Format("attacker {0} find property {1} failed",
                    attacker.InstanceID, EACTORDATA.EDT_CriticalRate));
                return false;
            }

            //暴击伤害系数
            int iSkillCriticalTimes = 0;
            if (!attacker.DynamicData.GetAddValue((int)EACTORDATA.EDT_SkillCriticalTimes, info.iappendattribute, info.iappendattributevalue, out iSkillCriticalTimes))
            {
                DevDebug.LogError(string.Format("attacker {0} find property {1} failed",
                    attacker.InstanceID, EACTORDATA.EDT_CriticalTimes));
                return false;
            }

            int AP = 0;
            // TeleAttack_BaseType picks the damage path. 1 runs the AD processor, 2 the AP
            // processor, and 3 keeps the skill damage as real damage. Any other value sets no
            // damage here and leaves the damage type as it came in.
            if (skilleffectdata.GetParam((int)SkillEffectParm.TeleAttack_BaseType) == 1)
            {
                info.eSourceIDType = EDamageType.AD_DAMAGE;
                CombatBaseProcesserParam AP_Param1 = CombatBaseProcesserParam.AutoCreate(attacker.InstanceID, target.InstanceID);
                AP_Param1.SkillEffectID = skilleffectdata.ID;
                // Distance is measured between collider bounds, using each side's collider radius,
                // in the same way as in the total step below.
                AP_Param1.DistanceWithDefencer = xGameObjectUtility.DistanceWithBound(attacker.transform.position, attacker.colliderRaidus, target.transform.position, target.colliderRaidus);
                AP_Param1.SkillDamage = iSkillDamage;
                AP_Param1.addProperites = info.iappendattribute;
                AP_Param1.addvalue = info.iappendattributevalue;
                // The processor receives both role types and writes its result into AD, which is
                // also handed to the total processor; AP stays 0 on this path.
                if (!TSingleton<CombatStrategy>.GetInstance().ProcessCombat((int)attacker.staticData.RoleType, (int)target.staticData.RoleType,
                    CombatProcesserType.CombatADProcesser,
                    AP_Param1,
                    out AD))
                {
                    return false;
                }
                info.iDamage = AD;
                info.eSourceIDType = EDamageType.AD_DAMAGE;
            }
            else if (skilleffectdata.GetParam((int)SkillEffectParm.TeleAttack_BaseType) == 2)
            {
                info.eSourceIDType = EDamageType.AP_DAMAGE;
                // This branch builds its parameter from the ids in info rather than the looked-up
                // instances.
                CombatBaseProcesserParam AP_Param = CombatBaseProcesserParam.AutoCreate(info.iAttackID, info.iDefencerID);
                AP_Param.SkillEffectID = skilleffectdata.ID;
                AP_Param.DistanceWithDefencer = xGameObjectUtility.DistanceWithBound(attacker.transform.position, attacker.colliderRaidus, target.transform.position, target.colliderRaidus);
                AP_Param.SkillDamage = iSkillDamage;
                AP_Param.addProperites = info.iappendattribute;
                AP_Param.addvalue = info.iappendattributevalue;
                // Same shape as the AD path but with the AP processor; its result goes to AP while
                // AD stays 0.
                if (!TSingleton<CombatStrategy>.GetInstance().ProcessCombat((int)attacker.staticData.RoleType, (int)target.staticData.RoleType,
                    CombatProcesserType.CombatAPProcesser,
                    AP_Param,
                    out AP))
                {
                    return false;
                }
                info.iDamage = AP;
                info.eSourceIDType = EDamageType.AP_DAMAGE;
            }
            else if (skilleffectdata.GetParam((int)SkillEffectParm.TeleAttack_BaseType) == 3)
            {
                // Real damage bypasses both processors, so AD and AP both reach the total step as
                // 0.
                info.iDamage = iSkillDamage;
                info.eSourceIDType = EDamageType.REAL_DAMAGE;
            }

            int iAvoidCriticalRate = 0;
            // The critical roll below is compared against the attacker's EDT_CarbuncleRate value,
            // held in iAvoidCriticalRate.
            if (!attacker.DynamicData.GetAddValue((int)EACTORDATA.EDT_CarbuncleRate, info.iappendattribute, info.iappendattributevalue, out iAvoidCriticalRate))
            {
                DevDebug.LogError(string.Format("attacker {0} find property {1} failed",
                    attacker.InstanceID, EACTORDATA.EDT_CarbuncleRate));
                return false;
            }
            bool bCritical = false;



            // Unity's integer Random.Range excludes the upper bound, so the roll runs from
            // CC_MIN_RAND up to one below CC_MAX_RAND. A roll at or below the rate is a critical,
            // but only when the effect data allows critical hits.
            int iRandomToCritical = UnityEngine.Random.Range(
                (int)CombatConstDefine.CC_MIN_RAND,
                (int)CombatConstDefine.CC_MAX_RAND);
            if (iRandomToCritical <= iAvoidCriticalRate && skilleffectdata.IsCanCritical)
            {
                bCritical = true;
            }
            if (bCritical)
            {
                // Normal monsters and bosses never take a critical from this effect, whatever the
                // roll.
                if (target.staticData.RoleType == EACTORROLETYPE.EACTOR_ROLE_NORMAL_MONSTER
                    || target.staticData.RoleType == EACTORROLETYPE.EACTOR_ROLE_BOSS)
                {
                    bCritical = false;
                }
            }

            // The attacker's EDT_PierceValue is read here and passed as CriticalTimes of the total
            // parameter, while SkillCriticalTimes is fixed at 0.
            int iCriticalDefDec = 0;
            if (!attacker.DynamicData.GetAddValue((int)EACTORDATA.EDT_PierceValue, info.iappendattribute, info.iappendattributevalue, out iCriticalDefDec))
            {
                DevDebug.LogError(string.Format("attacker {0} find property {1} failed",
                    attacker.InstanceID, EACTORDATA.EDT_PierceValue));
                return false;
            }

            int iCriticalRusult = 0;
            // The total processor gets the critical flag as 1 or 0 together with the AD and AP
            // results. Its output becomes the final damage for every base type except 3.
            CombatTotalProcesserParam totalParam = new CombatTotalProcesserParam();
            totalParam.SkillEffectID = info.iSourceID;
            totalParam.DistanceWithDefencer = xGameObjectUtility.DistanceWithBound(attacker.transform.position, attacker.colliderRaidus, target.transform.position, target.colliderRaidus);
            totalParam.Critical = bCritical ? 1 : 0;
            totalParam.CriticalTimes = iCriticalDefDec;
            totalParam.SkillCriticalTimes = 0;
            totalParam.AD = AD;
            totalParam.AP = AP;
            if (!TSingleton<CombatStrategy>.GetInstance().ProcessCombat((int)attacker.staticData.RoleType, (int)target.staticData.RoleType,
                CombatProcesserType.CombatTotalProcesser,
                totalParam,
                out iCriticalRusult))
            {
                DevDebug.LogError(string.Format("Calculate {0} failed",
                    "total damage"));
                return false;
            }
            // The total result replaces the AD or AP damage; real damage (type 3) is kept.
            if (skilleffectdata.GetParam((int)SkillEffectParm.TeleAttack_BaseType) != 3)
            {
                info.iDamage = iCriticalRusult;
            }

    
            // bCritical is stored even for real damage, where the total result was not used.
            info.bCritical = bCritical;
            return true;
        }

        /// <summary>
        /// Throws when the raiser is null and returns false on an empty target list. Otherwise the
        /// targets are not read here, since the abnormal is requested on the raiser.
        /// </summary>
        protected override bool _CmplEffect(xGameData.SkillEffect.SkillEffectData data, Project.Assets.Scripts.DataManager.SkillParam param)
        {
            if (null == param.raiser)
            {
                throw new ArgumentNullException("Need raise DynamicActor got null");
            }

            if (param.listTarget.Count <= 0)
            {
                return false;
            }
            AddAbnormalArgs args = TEventArgs<AddAbnormalArgs>.AutoCreate();
            args.instEffect = SkillEffectDataDefine.EInstEffectType.SE_TELE_DAMAGE;
            args.Abnormal = AbnormalActionDefine.AbnormalType.ABL_TELEDANAGE;
            // Value1 carries Tele_FixValue, Value2 the effect data ID, and the whole SkillParam
            // rides along in skillparam.
            args.Value1 =  data.GetParam((int)SkillEffectParm.Tele_FixValue);
            args.MaxDistance = data.GetParam((int)SkillEffectParm.Tele_MaxDistance);
            args.Speed = data.GetParam((int)SkillEffectParm.Tele_Speed);
            args.Value2 = data.ID;
            args.skillparam = param;
            // The abnormal is requested before the base completion runs, and the method returns
            // the base class's result.
            TSingleton<AbnormalManager>.GetInstance().RequestAddAbnormal(param.raiser, args);

          
            return base._CmplEffect(data, param);
        }
    }
}
