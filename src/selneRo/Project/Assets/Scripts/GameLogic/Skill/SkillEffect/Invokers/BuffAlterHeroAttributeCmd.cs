/*
 * Applies the effect's buff from the raiser to the first MaxCounter targets in the list, then runs
 * the base invoker's completion. A null raiser throws. An empty list returns false without
 * reaching the base.
 */
using System;

namespace selneRo.Project.Assets.Scripts.GameLogic.Skill.SkillEffect.Invokers
{ 
    using selneRo.Project.Assets.Scripts.DataManager;
    using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
    using selneRo.Project.Assets.Scripts.GameLogic.Skill;
    using xGameUtility;
    using xGameData.SkillEffect;
    using selneRo.Project.Assets.Scripts.DataManager.SkillEffect;
    using xGameUtility.Helper;
    using xGameData.Charactor;
    using selneRo.Generic.Assets.Scripts.GameLogic.Buff.Action;

    internal class BuffAlterHeroAttributeCmd : AutoSkillEffectInvokerCmd<BuffAlterHeroAttributeCmd>
    {
        #region Constructor
        public BuffAlterHeroAttributeCmd()
        {
        }
        #endregion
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
            // If MaxCounter exceeds the list, every target gets a buff; with 2 targets and
            // MaxCounter 4 the loop runs twice. If MaxCounter is 0 or less, none do.
            int length = Math.Min(param.listTarget.Count, data.MaxCounter);
            for (int kCounter = 0
                ; kCounter < length
                ; ++kCounter)
            {
                // Each buff records the effect instance and skill instance ids and the source kind
                // from the param, so the buff can be traced to the cast that made it.
                BaseBuffParam buffParam = new BaseBuffParam(data, param.EffectIntanceID, param.raiser.InstanceID, param.listTarget[kCounter].InstanceID, param.SkillSourceType, param.SkillIntanceID);
                CharactorBuffActionMgr.GetInstance().AddBuff(data.ID, param.raiser.staticData.RoleType, param.raiser.TeamID, buffParam);
            }

            return base._CmplEffect(data, param);
        }

    }

}
