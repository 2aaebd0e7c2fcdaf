/*
 * Adds the effect as a buff on each target up to the counter limit. There is no empty-target check
 * here. With no targets, maxTargetNum is 0, the loop does nothing, and the base implementation
 * still decides the result.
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
    /// <summary>
    /// buff kill blood
    /// </summary>
    class BuffKillBloodEffectCmd : AutoSkillEffectInvokerCmd<BuffKillBloodEffectCmd>
    {
        public BuffKillBloodEffectCmd()
		{
		}

        protected override bool _CmplEffect(xGameData.SkillEffect.SkillEffectData data, selneRo.Project.Assets.Scripts.DataManager.SkillParam param)
        {
            if (param.raiser == null)
            {
                throw new System.ArgumentNullException("Need raise DynamicActor got null");
            }

            // Math.Min bounds the index by the list size, so a MaxCounter larger than the target
            // count never reads past the list. For example, 2 targets with a MaxCounter of 5 buffs
            // both.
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
