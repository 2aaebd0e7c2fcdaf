/*
 * Turns a skill effect into buffs on its targets. The raiser must be present and there must be at
 * least one target. Each target, up to the effect's counter limit, then gets its own buff
 * parameter set, which is registered with the shared buff manager before the base implementation
 * supplies the result.
 */
using System;
using selneRo.Project.Assets.Scripts.LevelScript.LevelUtility;
using selneRo.Project.Assets.Scripts.DataManager;
using selneRo.Project.Assets.Scripts.DataManager.SkillEffect;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;

using xGameData.Skill;
using xGameData.SkillEffect;
using xGameData.Charactor;
using selneRo.Generic.Assets.Scripts.GameLogic.Buff.Action;


namespace selneRo.Project.Assets.Scripts.GameLogic.Skill.SkillEffect.Invokers
{
    class BuffGodDeathEffectCmd : AutoSkillEffectInvokerCmd<BuffGodDeathEffectCmd>
    {
        public BuffGodDeathEffectCmd()
        {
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


            // This caps the loop. With 5 targets and a MaxCounter of 3, only the first 3 targets
            // in list order get the buff. A MaxCounter of zero or less adds no buffs.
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
