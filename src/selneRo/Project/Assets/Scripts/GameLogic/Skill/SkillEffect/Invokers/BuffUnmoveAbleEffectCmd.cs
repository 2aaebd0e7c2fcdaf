/*
 * Adds buff data.ID to each living target, up to MaxCounter of them, through
 * CharactorBuffActionMgr. _CmplEffect throws without a raiser, returns false for an empty list and
 * otherwise returns the base result.
 */
using System;

using xGameData.SkillEffect;
using selneRo.Generic.Assets.Scripts.GameLogic.Buff.Action;
using selneRo.Project.Assets.Scripts.DataManager;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
using selneRo.Project.Assets.Scripts.DataManager.SkillEffect;
using xGameUtility;

using UnityEngine;

namespace selneRo.Project.Assets.Scripts.GameLogic.Skill.SkillEffect.Invokers
{
    internal class BuffUnmoveAbleEffectCmd : AutoSkillEffectInvokerCmd<BuffUnmoveAbleEffectCmd>
    {
        public BuffUnmoveAbleEffectCmd() { }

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

            // Only living targets are buffed and counted. Because the limit is checked after
            // counting, at least one living target is buffed even when MaxCounter is 0 or less.
            // For example, MaxCounter 1 with targets dead, alive, alive buffs only the second.
            int targetcount = 0;
            for (int i = 0; i < param.listTarget.Count; i++)
            {
                // 判断目标是否已被杀死
                if (!param.listTarget[i].Alive.Value)
                {
                    continue;
                }
                // The buff parameters name the effect instance, the raiser, this target and the
                // source skill.
                BaseBuffParam kCreateParam = new BaseBuffParam(data, param.EffectIntanceID, param.raiser.InstanceID, param.listTarget[i].InstanceID, param.SkillSourceType, param.SkillIntanceID);

                xGameUtility.TSingleton<CharactorBuffActionMgr>.GetInstance().AddBuff(data.ID, param.raiser.staticData.RoleType, param.raiser.TeamID, kCreateParam);

                targetcount++;

                if (targetcount >= data.MaxCounter)
                    break;
            }

            return base._CmplEffect(data, param);
        }
    }
}
