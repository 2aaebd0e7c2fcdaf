/*
 * Handles fixed real damage. _CmplEffect sends one REAL_DAMAGE request to each target on another
 * team, up to MaxCounter, and leaves the amount unset. The static Process looks up the effect data
 * by iSourceID and passes parameter 0 to ProcessRealDamage. ProcessRealDamage checks both
 * characters, their teams and whether the defender can be attacked, then writes the amount and
 * type into the DamageInfo.
 */
using System;
using System.Collections;
using System.Collections.Generic;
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
using System.Linq;
using selneRo.Project.Assets.Scripts.Utility;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteController.FSMController;
using selneRo.Project.Assets.Scripts.LevelScript;
using selneRo.Project.Assets.Scripts.GameLogic.Helper;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteController;

namespace selneRo.Project.Assets.Scripts.GameLogic.Skill.SkillEffect.Invokers
{
    /// <summary>
    /// 真实伤害
    /// paramemter = 固定伤害数值
    /// </summary>
    class RealDamageInstEffectCmd : AutoSkillEffectInvokerCmd<RealDamageInstEffectCmd>
    {
       
        public RealDamageInstEffectCmd()
        {
        }
    
        /// <summary>
        /// Parameter 0 of the effect data is the flat damage amount. An unknown effect id logs an
        /// error and returns false.
        /// </summary>
        public static bool Process(DamageInfo info)
        {
            SkillEffectData data;
            if (!TSingleton<SkillEffectDataManager>.GetInstance().GetData(info.iSourceID, out data))
            {
                DevDebug.LogError(string.Format("Inst skill damage failed {0}, fail to find data", info.iSourceID));
                return false;
            }
            return ProcessRealDamage(info, data.GetParam(0));
        }

        /// <summary>
        /// The checks run in order: attacker exists, defender exists, they are on different teams,
        /// and the defender can be attacked. The first failure returns false and leaves info
        /// unchanged. On success iDamage is overwritten with the given amount, and no other
        /// reduction is applied in this method.
        /// </summary>
        public static bool ProcessRealDamage(DamageInfo info, int iRealDamage)
        {
            DynamicCharactor attacker = DynamicCharactorMgr.GetInstance().FindCharactor(info.iAttackID);
            if (null == attacker)
            {
                DevDebug.LogError("Fail to find attacker " + info.iAttackID);
                return false;
            }

            DynamicCharactor defender = DynamicCharactorMgr.GetInstance().FindCharactor(info.iDefencerID);
            if (null == defender)
            {
                DevDebug.LogError("Fail to find defencer " + info.iDefencerID);
                return false;
            }

            // Damage between members of the same team is rejected and logged as an error.
            if (attacker.TeamID == defender.TeamID)
            {
                DevDebug.LogError(string.Format("Invalid team attack {0} vs {1}", info.iAttackID, info.iDefencerID));
                return false;
            }

            if (!CharactorHelper.ActorCanBeAttack(defender, true, info.iSourceID))
            {
                DevDebug.LogWarning("attacker can not be attack " + info.iDefencerID);
                return false;
            }
            //真实伤害，就不要计算伤害了。直接检测伤害
            info.iDamage = iRealDamage;

            info.eSourceIDType = EDamageType.REAL_DAMAGE;
            return true;
        }

        /// <summary>
        /// Throws when there is no raiser and returns false on an empty target list. Otherwise it
        /// calls the base implementation after sending the requests.
        /// </summary>
        protected override bool _CmplEffect( SkillEffectData data, SkillParam param)
        {
            if(null == param.raiser)
            {
                throw new ArgumentNullException("Need raise DynamicActor got null");
            }

            if (param.listTarget.Count <= 0)
            {
                return false;
            }
            int effectedNum = 0;
            // Same-team targets are skipped and do not count toward MaxCounter. Because the count
            // is checked after each request, at least one enemy is hit even when MaxCounter is 0
            // or less.
            for (int i = 0; i < param.listTarget.Count; i++)
            {
                if(param.listTarget[i].TeamID ==param.raiser.TeamID)
                {
                    continue;
                }
                // No iDamage is set here; only the type is set, as REAL_DAMAGE.
                DamageInfo info =  TEventArgs<DamageInfo>.AutoCreate();
                info.iAttackID = param.raiser.InstanceID;
                int eAttackDefined = 1;
                param.raiser.DynamicData.GetValue((int)CharactorDataDefine.EACTORDATA.EATTR_eTeamID, out eAttackDefined);
                info.iAttackTeamID = param.raiser.TeamID;
                info.eAttackerType = (int)param.raiser.staticData.RoleType;
                info.iDefencerID = param.listTarget[i].InstanceID;
                eAttackDefined = 1;
                param.listTarget[i].DynamicData.GetValue((int)CharactorDataDefine.EACTORDATA.EATTR_eTeamID, out eAttackDefined);
                info.iDefencerTeamID = param.listTarget[i].TeamID;
                info.eDefencerType = (int)param.listTarget[i].staticData.RoleType;
                info.eSourceType = EDamageSourceType.EDST_SKILL;
                info.iSourceSkillID = param.SkillSourceType;
                info.iSourceID = data.ID;
                info.eSourceIDType = EDamageType.REAL_DAMAGE;
                TSingleton<CombatStrategy>.GetInstance().RequestDamage(info);

                effectedNum++;
                if(effectedNum >= data.MaxCounter )
                {
                    break;
                }
            }

            return base._CmplEffect(data, param);
        }

        /// <summary>
        /// Waits the given seconds only when time is positive, then sends the same damage request;
        /// a time of 0 or less sends it at once.
        /// </summary>
        protected IEnumerator RealDamageCoroutine(float time, DamageInfo info)
        {
            if(time > 0)
            {
                yield return new WaitForSeconds(time);
            }
            TSingleton<CombatStrategy>.GetInstance().RequestDamage(info);
        }
    }
}
