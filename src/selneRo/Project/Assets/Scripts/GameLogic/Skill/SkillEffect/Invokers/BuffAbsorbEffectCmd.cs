/*
 * Adds the effect's buff to enemies of the raiser only. Teammates in the target list are skipped.
 * Adding stops once MaxCounter non-teammates have the buff, and the base invoker then completes
 * the effect.
 */
using System;

namespace selneRo.Project.Assets.Scripts.GameLogic.Skill.SkillEffect.Invokers
{
    using selneRo.Project.Assets.Scripts.DataManager.SkillEffect;
    using selneRo.Generic.Assets.Scripts.GameLogic.Buff.Action;
    using selneRo.Project.Assets.Scripts.GameLogic.Skill;
    using selneRo.Project.Assets.Scripts.DataManager;
    using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
    using xGameUtility;
    using xGameData.SkillEffect;

    internal class BuffAbsorbEffectCmd : AutoSkillEffectInvokerCmd<BuffAbsorbEffectCmd>
    {
        protected override bool _CmplEffect(SkillEffectData data, SkillParam param)
        {
            if (null == param.raiser)
            {
                throw new ArgumentNullException("Need raise DynamicActor got null");
            }

            if (param.listTarget.Count <= 0)
            {
                return false;
            }

            int counter = 0;
            foreach (var item in param.listTarget)
            {
                // Teammates do not use up the count. With targets [ally, enemy, enemy] and
                // MaxCounter 1, only the first enemy gets the buff.
                if (item.TeamID == param.raiser.TeamID)
                {
                    continue;
                }
                BaseBuffParam buffParam = new BaseBuffParam(data, param.EffectIntanceID, param.raiser.InstanceID, item.InstanceID, param.SkillSourceType, param.SkillIntanceID);
                CharactorBuffActionMgr.GetInstance().AddBuff(data.ID, param.raiser.staticData.RoleType, param.raiser.TeamID, buffParam);
                counter++;
                // The limit check comes after the add, so one enemy is still buffed when
                // MaxCounter is 0 or less. A list of only teammates buffs none yet still reaches
                // the base call.
                if (counter >= data.MaxCounter)
                {
                    break;
                }
            }

            return base._CmplEffect(data, param);
        }
    }
}
