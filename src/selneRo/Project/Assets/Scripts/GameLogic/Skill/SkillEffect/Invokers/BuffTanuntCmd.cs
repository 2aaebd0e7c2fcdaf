/*
 * Buffs the living targets in list order, skipping dead ones, until MaxCounter buffs have been
 * added or the list ends.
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
    /// 添加迷惑buff
    /// </summary>
    class BuffTanuntCmd : AutoSkillEffectInvokerCmd<BuffTanuntCmd>
    {
        public BuffTanuntCmd()
		{
		}

        protected override bool _CmplEffect(xGameData.SkillEffect.SkillEffectData data, selneRo.Project.Assets.Scripts.DataManager.SkillParam param)
        {
            if (param.raiser == null)
            {
                throw new System.ArgumentNullException("Need raise DynamicActor got null");
            }

            // An empty list returns false. A list of only dead targets adds nothing but still
            // reaches the base call.
            if (param.listTarget.Count <= 0)
            {
                return false;
            }

            int targetAddBuffNum = 0;

            for (int i = 0; i < param.listTarget.Count; ++i)
            {
                // Dead targets don't use up the limit: for [dead, alive, alive] and a MaxCounter
                // of 1, only the second target is buffed.
                if (!param.listTarget[i].Alive.Value)
                {
                    continue;
                }

                // The counter is bumped before the buff is added and checked after, so with a
                // MaxCounter of zero or less the first living target still gets a buff before the
                // break.
                ++targetAddBuffNum;
                BaseBuffParam buffParam = new BaseBuffParam(data, param.EffectIntanceID, param.raiser.InstanceID, param.listTarget[i].InstanceID, param.SkillSourceType, param.SkillIntanceID);
                CharactorBuffActionMgr.GetInstance().AddBuff(data.ID, param.raiser.staticData.RoleType, param.raiser.TeamID, buffParam);

                if (targetAddBuffNum >= data.MaxCounter)
                {
                    break;
                }
            }

            return base._CmplEffect(data, param);
        }
    }
}
