/*
 * Registers the effect as a buff on up to MaxCounter targets and, through Process, caps a hit so
 * it cannot take the defender below 1 HP. Process resolves the effect data, attacker and defender,
 * reads the defender's current HP, clamps the damage and marks it as AD damage.
 */
using System;
using UnityEngine;
using selneRo.Project.Assets.Scripts.LevelScript.LevelUtility;
using selneRo.Project.Assets.Scripts.DataManager;
using selneRo.Project.Assets.Scripts.DataManager.SkillEffect;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;

using xGameData.Skill;
using xGameData.SkillEffect;
using xGameData.Charactor;
using selneRo.Generic.Assets.Scripts.GameLogic.Buff.Action;
using xGameUtility;

namespace selneRo.Project.Assets.Scripts.GameLogic.Skill.SkillEffect.Invokers
{

    class BuffShieldEffectCmd : AutoSkillEffectInvokerCmd< BuffShieldEffectCmd>
    {
        public BuffShieldEffectCmd()
        {
        }

        /// <summary>
        /// Any failed lookup returns false with info unchanged. The missing-data and
        /// missing-character cases also log an error; the HP read failure does not.
        /// </summary>
        public static bool Process(DamageInfo info)
        {
            SkillEffectData data = null;
            if (!TSingleton<SkillEffectDataManager>.GetInstance().GetData(info.iSourceID, out data))
            {
                DevDebug.LogError(string.Format("Process AD inst skill damage failed {0}, fail to find data", info.iSourceID));
                return false;
            }

            DynamicCharactor attackRole = DynamicCharactorMgr.GetInstance().FindCharactor(info.iAttackID);
            if (attackRole == null)
            {
                DevDebug.LogError("Fail to find attacker " + info.iAttackID);
                return false;
            }

            DynamicCharactor cureRole = DynamicCharactorMgr.GetInstance().FindCharactor(info.iDefencerID);
            if (cureRole == null)
            {
                DevDebug.LogError("Fail to find defencer " + info.iDefencerID);
                return false;
            }

            int cureHp = 0;
            if (!cureRole.DynamicData.GetValue((ushort)Server.SharedCode.EActorProperty.CurHP, out cureHp))
            {
                return false;
            }

            // Clamps the damage to current HP minus one. 500 damage on a 300 HP defender becomes
            // 299, leaving 1 HP, while 100 damage stays 100. A defender at 1 HP or less gets 0 or
            // negative damage.
            info.iDamage = Mathf.Min(info.iDamage, cureHp - 1);

            // The type is overwritten to AD regardless of what the hit carried.
            info.eSourceIDType = EDamageType.AD_DAMAGE;

            return true;
        }

        protected override bool _CmplEffect(xGameData.SkillEffect.SkillEffectData data, selneRo.Project.Assets.Scripts.DataManager.SkillParam param)
        {
            if (param.raiser == null)
            {
                throw new System.ArgumentNullException("Need raise DynamicActor got null");
            }

            if (param.listTarget.Count <= 0)
            {
                return false;
            }

            // The empty target list has returned false above; here the first min(count,
            // MaxCounter) targets get the buff.
            var maxTargetNum = Math.Min(param.listTarget.Count, data.MaxCounter);

            for (int i = 0; i < maxTargetNum; ++i)
            {
                BaseBuffParam buffParam = new BaseBuffParam(data, param.EffectIntanceID, param.raiser.InstanceID, param.listTarget[i].InstanceID, param.SkillSourceType, param.SkillIntanceID);
                CharactorBuffActionMgr.GetInstance().AddBuff(data.ID, param.raiser.staticData.RoleType, param.raiser.TeamID, buffParam);
            }

            return base._CmplEffect(data, param);
        }
    }
}
