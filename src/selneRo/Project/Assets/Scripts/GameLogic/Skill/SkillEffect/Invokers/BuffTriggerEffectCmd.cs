/*
 * Adds buff data.ID to the first min(target count, MaxCounter) targets through
 * CharactorBuffActionMgr and returns the base result. It throws when there is no raiser and
 * returns false when the list is empty.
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
    internal class BuffTriggerEffectCmd : AutoSkillEffectInvokerCmd<BuffTriggerEffectCmd>
    {
        public BuffTriggerEffectCmd() { }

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

            // The cap is fixed before the loop and dead targets are not skipped. For example, 3
            // targets with MaxCounter 5 buff all 3, while MaxCounter 0 buffs none.
            int targetcount = Math.Min(param.listTarget.Count, data.MaxCounter);

            for (int i = 0; i < targetcount; i++)
            {
                BaseBuffParam kCreateParam = new BaseBuffParam(data, param.EffectIntanceID, param.raiser.InstanceID, param.listTarget[i].InstanceID, param.SkillSourceType, param.SkillIntanceID);

                xGameUtility.TSingleton<CharactorBuffActionMgr>.GetInstance().AddBuff(data.ID, param.raiser.staticData.RoleType, param.raiser.TeamID, kCreateParam);
            }

            return base._CmplEffect(data, param);
        }
    }
}
