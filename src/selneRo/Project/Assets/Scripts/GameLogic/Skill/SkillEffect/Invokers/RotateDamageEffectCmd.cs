/*
 * Applies a rotate-push abnormal action to skill targets and computes the damage such a hit deals.
 * _CmplEffect requests an ABL_ROTATE abnormal on up to MaxCounter targets, using speed, distance
 * and duration from the effect parameters and putting the effect ID in Value1. Process works on a
 * DamageInfo whose iSourceID names the skill effect. It checks the attacker and defender and
 * builds a base damage from fixed damage plus a scaled attribute. That base goes through the AD or
 * AP processor or is kept as real damage, then a crit is rolled and everything is fed to the total
 * processor. Process writes iDamage, eSourceIDType and bCritical on the info it is given.
 */
using System;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
using selneRo.Project.Assets.Scripts.GameLogic.Skill.SkillEffect;
using xGameData.SkillEffect;
using selneRo.Project.Assets.Scripts.DataManager;
using selneRo.Project.Assets.Scripts.DataManager.SkillEffect;
using xGameData.Charactor;
using UnityEngine;
using selneRo.Project.Assets.Scripts.LevelScript.LevelUtility;
using UnityEngine.Events;
using selneRo.Project.Assets.Scripts.GameLogic.GameStrategy.Combat;
using xGameData.Skill;
using selneRo.Project.Assets.Scripts.LevelScript.Actor;
using xGameUtility;
using xGameUtility.Helper;
using System.Linq;
using selneRo.Project.Assets.Scripts.Utility;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteController.FSMController;
using selneRo.Project.Assets.Scripts.LevelScript;
using selneRo.Project.Assets.Scripts.GameLogic.Helper;
using selneRo.Project.Assets.Scripts.DataManager.AbnormalAction;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteController.FSMController.AbnormalAction;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteController;

namespace selneRo.Project.Assets.Scripts.GameLogic.Skill.SkillEffect.Invokers
{
    /// <summary>
    /// 相关参数定义如下
    /// Paramemter0: 位移速度
    /// Paramemter1: 位移距离
    /// Paramemter2: 最大持续时间
    /// Paramemter3: 固定伤害
    /// Paramemter4: 计算增伤属性（1 =AD, 2 = AP）
    /// Paramemter5: 属性加成系数（整数，比值为：[0,100]）
    /// Paramemter6: 计算伤害类型（1 = AD, 2 = AP, 3 = REAL）
    /// </summary>
    class RotateDamageEffectCmd : AutoSkillEffectInvokerCmd<RotateDamageEffectCmd>
    {
        public RotateDamageEffectCmd()
        {
        }
       

        /// <summary>
        /// Returns true unconditionally, so every check lives in _CmplEffect and Process.
        /// </summary>
        protected override bool _ShouldInvoker(SkillEffectData data, SkillParam param)
        {
            return true;
        }

        /// <summary>
        /// Damage for a rotate hit: fixed damage plus a parameter-5 percentage of the AD or AP
        /// attribute (parameter 4), mitigated by the processor that parameter 6 picks, then passed
        /// through the total processor for crits. The call fails if the chosen attribute is 0 or
        /// below.
        /// </summary>
        public static bool Process(DamageInfo info)
        {
            SkillEffectData skillEffectData;
            // These early checks fail without logging: missing effect data, a missing actor, the
            // same team, or a defender that cannot be attacked. The later property lookups log
            // their failures.
            if (!TSingleton<SkillEffectDataManager>.GetInstance().GetData(info.iSourceID, out skillEffectData))
            {
                return false;
            }

            DynamicCharactor attacker = DynamicCharactorMgr.GetInstance().FindCharactor(info.iAttackID);
            if (null == attacker)
            {
                return false;
            }

            DynamicCharactor defencer = DynamicCharactorMgr.GetInstance().FindCharactor(info.iDefencerID);
            if (null == defencer)
            {
                return false;
            }

            if (attacker.TeamID == defencer.TeamID)
            {
                return false;
            }
            if (!CharactorHelper.ActorCanBeAttack(defencer, true, info.iSourceID))
            {
                return false;
            }
            // attribute receives the attacker's AD or AP bonus. Parameter 4 equal to 1 selects AD,
            // and any other value selects AP.
            int attribute =0;
            int attributeAdd =0;
            if(skillEffectData.GetParam(4) ==1 )
            {
                // A failed read and a value of 0 or below both abort, so an attacker with no bonus
                // in the chosen attribute deals no rotate damage.
                if(!attacker.DynamicData.GetAddValue((int)CharactorDataDefine.EACTORDATA.EATTR_base_addamage, info.iappendattribute, info.iappendattributevalue, out attribute) || attribute <=0)
                {
                    return false;
                }
            }
            else
            {
                if(!attacker.DynamicData.GetAddValue((int)CharactorDataDefine.EACTORDATA.EATTR_base_addmagicdamage, info.iappendattribute, info.iappendattributevalue, out attribute) || attribute <=0)
                {
                    return false;
                }
            }

            // Integer math truncates. For example, fixed damage 50 plus 333 * 30 / 100 = 99 gives
            // 149.
            attributeAdd = skillEffectData.GetParam(3) + ((attribute * skillEffectData.GetParam(5)) / 100);
            #region 获取战斗因子
            // Each of these six lookups must succeed, or the call logs and fails. An attacker or
            // defender lacking any of these properties takes no part in this effect's damage.
            int defenceDAR=0;
            if(!defencer.DynamicData.GetAddValue((int)CharactorDataDefine.EACTORDATA.EATTR_defen_addmagic, info.iappendattribute, info.iappendattributevalue, out defenceDAR))
            {
                DevDebug.LogError("defencer can not find property ");
                return false;
            }
            int attackBattleID=0;
            if(!attacker.DynamicData.GetAddValue((int)CharactorDataDefine.EACTORDATA.EATTR_baseDamage, info.iappendattribute, info.iappendattributevalue, out attackBattleID))
            {
                DevDebug.LogError(string.Format("attacker {0} find property {1} failed", attacker.InstanceID, CharactorDataDefine.EACTORDATA.EATTR_baseDamage));
                return false;
            }
            int attackBattleLVID=0;
            if(!attacker.DynamicData.GetAddValue((int)CharactorDataDefine.EACTORDATA.EATTR_chageDamageEx, info.iappendattribute, info.iappendattributevalue, out attackBattleLVID))
            {
                DevDebug.LogError(string.Format("attacker {0} find property {1} failed", attacker.InstanceID, CharactorDataDefine.EACTORDATA.EATTR_chageDamageEx));
                return false;
            }
            int defenceDAD=0;
            if(!defencer.DynamicData.GetAddValue((int)CharactorDataDefine.EACTORDATA.EATTR_defen_addamage, info.iappendattribute, info.iappendattributevalue, out defenceDAD))
            {
                DevDebug.LogError("defencer can not find property ");
                return false;
            }
            int attackBattleIDForAD=0;
            if(!attacker.DynamicData.GetAddValue((int)CharactorDataDefine.EACTORDATA.EATTR_baseDamage_ad, info.iappendattribute, info.iappendattributevalue, out attackBattleIDForAD))
            {
                DevDebug.LogError(string.Format("attacker {0} find property {1} failed", attacker.InstanceID, CharactorDataDefine.EACTORDATA.EATTR_baseDamage));
                return false;
            }
            int attackBattleLVIDForAD=0;
            if(!attacker.DynamicData.GetAddValue((int)CharactorDataDefine.EACTORDATA.EATTR_chageDamageEx_ad, info.iappendattribute, info.iappendattributevalue, out attackBattleLVIDForAD))
            {
                DevDebug.LogError(string.Format("attacker {0} find property {1} failed", attacker.InstanceID, CharactorDataDefine.EACTORDATA.EATTR_chageDamageEx));
                return false;
            }
      #endregion

            #region 本次伤害
            // resultDAD and resultDAR stay 0 except in the matching branch. Both are later handed
            // to the total processor as its AD and AP inputs.
            int resultDAR=0;
            int resultDAD=0;
            // Parameter 6 picks the mitigation: 1 runs the AD processor, 2 runs the AP processor,
            // and 3 keeps attributeAdd as real damage. Any other value sets neither iDamage nor
            // the type here, so the total processor runs with AD and AP both 0 and its result
            // becomes iDamage.
            if(skillEffectData.GetParam(6)==1)//AD
            {
                CombatBaseProcesserParam paramTemp = CombatBaseProcesserParam.AutoCreate(attacker.InstanceID,defencer.InstanceID);
                paramTemp.SkillEffectID = skillEffectData.ID;
                paramTemp.DistanceWithDefencer = xGameObjectUtility.DistanceWithBound(attacker.transform.position,attacker.colliderRaidus,defencer.transform.position,defencer.colliderRaidus);
                paramTemp.SkillDamage = attributeAdd;
                paramTemp.addProperites = info.iappendattribute;
                paramTemp.addvalue = info.iappendattributevalue;
                if(!TSingleton<CombatStrategy>.GetInstance().ProcessCombat((int)attacker.staticData.RoleType,(int)defencer.staticData.RoleType,CombatProcesserType.CombatADProcesser,paramTemp,out resultDAD))
                {
                    return false;
                }
                
                // This value is provisional. For AD and AP it is replaced by the total processor's
                // result further down.
                info.iDamage = resultDAD;
                info.eSourceIDType = EDamageType.AD_DAMAGE;
            }
            else if(skillEffectData.GetParam(6)==2)
            {
                CombatBaseProcesserParam paramTemp = CombatBaseProcesserParam.AutoCreate(info.iAttackID,info.iDefencerID);
                paramTemp.SkillDamage = attributeAdd;
                paramTemp.SkillEffectID = skillEffectData.ID;
                paramTemp.DistanceWithDefencer = xGameObjectUtility.DistanceWithBound(attacker.transform.position,attacker.colliderRaidus,defencer.transform.position,defencer.colliderRaidus);
                paramTemp.addProperites = info.iappendattribute;
                paramTemp.addvalue = info.iappendattributevalue;
                if(!TSingleton<CombatStrategy>.GetInstance().ProcessCombat((int)attacker.staticData.RoleType,(int)defencer.staticData.RoleType,CombatProcesserType.CombatAPProcesser,paramTemp,out resultDAR))
                {
                    return false;
                }
               
                info.iDamage= resultDAR;
                info.eSourceIDType = EDamageType.AP_DAMAGE;
            }
            else if(skillEffectData.GetParam(6) == 3)
            {
                // Real damage skips mitigation. The total processor still runs later, but its
                // result is not written back for this type.
                info.iDamage = attributeAdd;
                info.eSourceIDType = EDamageType.REAL_DAMAGE;
            }
    #endregion
            int attackCriticalRate=0;
            if(!attacker.DynamicData.GetAddValue((int)CharactorDataDefine.EACTORDATA.EATTR_DOUBLE_RATE, info.iappendattribute, info.iappendattributevalue, out attackCriticalRate))
            {
                DevDebug.LogError(string.Format("attacker {0} find property {1} failed", attacker.InstanceID, CharactorDataDefine.EACTORDATA.EATTR_DOUBLE_RATE));
                return false;
            }
            
            bool bIsCritical = false;
            // Random.Range with int arguments excludes the upper bound, so the roll is 1 to 9999
            // and is compared to a crit rate on a scale of 10000.
            int iCriticalRate = UnityEngine.Random.Range(1, 10000);
            // A crit needs both the roll and the effect's IsCanCritical flag. A rate of 0 never
            // crits, and a rate of 9999 or more always does when the flag allows it.
            if (iCriticalRate <= attackCriticalRate && skillEffectData.IsCanCritical)
            {
                bIsCritical = true;
            }

            if(bIsCritical)
            {
                #region 暴击判断
                // Builders and lords never take critical hits.
                if(defencer.staticData.RoleType == CharactorDataDefine.EACTORROLETYPE.AI_BUILDER ||
                    defencer.staticData.RoleType == CharactorDataDefine.EACTORROLETYPE.LORD)
                {
                    bIsCritical=false;
                }
                #endregion
            }

            // attackDouble is passed to the total processor as CriticalTimes, while
            // SkillCriticalTimes stays 0.
            int attackDouble = 0;
            if (!attacker.DynamicData.GetAddValue((int)CharactorDataDefine.EACTORDATA.EATTR_DOUBLE, info.iappendattribute, info.iappendattributevalue, out attackDouble))
            {
                DevDebug.LogError(string.Format("attacker {0} find property {1} failed", attacker.InstanceID, CharactorDataDefine.EACTORDATA.EATTR_DOUBLE));
                return false;
            }
            
            int resultHit = 0;
            CombatTotalProcesserParam paramHit = new CombatTotalProcesserParam();
            paramHit.SkillEffectID = info.iSourceID;
            paramHit.DistanceWithDefencer = xGameObjectUtility.DistanceWithBound(attacker.transform.position,attacker.colliderRaidus,defencer.transform.position,defencer.colliderRaidus);
            paramHit.Critical =bIsCritical?1:0;
            paramHit.CriticalTimes = attackDouble;
            paramHit.SkillCriticalTimes =0;
            paramHit.AD = resultDAD;
            paramHit.AP=resultDAR;
            if (!TSingleton<CombatStrategy>.GetInstance().ProcessCombat((int)attacker.staticData.RoleType, (int)defencer.staticData.RoleType, CombatProcesserType.CombatTotalProcesser, paramHit, out resultHit))
            {
                DevDebug.LogError(string.Format("Calculate {0} failed", "total damage"));
                return false;
            }
           
            // For example, with parameter 6 set to 3 and attributeAdd 149, iDamage stays 149
            // whatever resultHit is, while bCritical still records the roll.
            if (skillEffectData.GetParam(6) != 3)
            {
                info.iDamage = resultHit;
            }
            info.bCritical = bIsCritical;
            return true;
        }
        protected override bool _CmplEffect(SkillEffectData data, SkillParam param)
        {
            // A missing raiser throws instead of returning false, so callers see it as an
            // exception rather than a failed effect.
            if (null == param.raiser)
            {
                throw new ArgumentNullException("Need raise DynamicActor got null");
            }

            // With no targets the effect fails and the base completion is not called.
            if (param.listTarget.Count <= 0)
            {
                return false;
            }
            // Targets are taken in list order with no team filter. For example, 5 targets with
            // MaxCounter 3 affect the first 3, and a MaxCounter of 0 or less affects none.
            int targetsCount = Math.Min(param.listTarget.Count, data.MaxCounter);
            for (int i = 0; i < targetsCount; i++)
            {
                // A fresh event is created per target, and each one carries the same SkillParam in
                // skillparam.
                AddAbnormalArgs abnormalEvt = TEventArgs<AddAbnormalArgs>.AutoCreate();
                abnormalEvt.instEffect = SkillEffectDataDefine.EInstEffectType.EIET_PHYSICS;
                abnormalEvt.Abnormal = AbnormalActionDefine.AbnormalType.ABL_ROTATE;
                abnormalEvt.MaxDistance =data.GetParam(1);
                abnormalEvt.Speed=data.GetParam(0);
                // The parameter is read as milliseconds and converted to fractional seconds,
                // e.g. 1500 gives 1.5.
                abnormalEvt.fMaxTime  =data.GetParam(2)/1000f;
                // Parameter 7 is passed on as Value2, although the class summary lists only
                // parameters 0 to 6.
                abnormalEvt.Value2 = data.GetParam(7);
                abnormalEvt.animName ="attack4";
                abnormalEvt.Value1 = data.ID;
                abnormalEvt.skillparam= param;
                // The abnormal-action target is one unit past each target along the raiser's
                // facing, which pushes targets in the direction the raiser faces.
                abnormalEvt.targetLoc = param.listTarget[i].transform.position + param.raiser.transform.forward;
                TSingleton<AbnormalManager>.GetInstance().RequestAddAbnormal(param.listTarget[i], abnormalEvt);

            }

            // The base completion runs only after every abnormal request has been sent.
            return base._CmplEffect(data, param);
        }
    }
}
