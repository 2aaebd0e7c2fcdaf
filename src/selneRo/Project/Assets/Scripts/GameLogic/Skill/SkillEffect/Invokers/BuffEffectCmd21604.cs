/*
 * Gives the effect's buff, raised by the caster, to the first MaxCounter targets, then completes
 * through the base invoker. A null raiser throws. An empty list returns false without the base
 * call.
 */
using System;

namespace selneRo.Project.Assets.Scripts.GameLogic.Skill.SkillEffect.Invokers
{
    using selneRo.Project.Assets.Scripts.DataManager;
    using xGameData.Charactor;
    using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
    using selneRo.Project.Assets.Scripts.GameLogic.Skill;
    using xGameUtility;
    using xGameUtility.Helper;
    using xGameData.SkillEffect;
    using selneRo.Generic.Assets.Scripts.GameLogic.Buff.Action;

    //回血
    internal class BuffEffectCmd21604 : AutoSkillEffectInvokerCmd<BuffEffectCmd21604>
    {
        public BuffEffectCmd21604()
        {
        }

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
            // The smaller of the list size and MaxCounter bounds the loop, so 3 targets with
            // MaxCounter 5 buffs all three.
            int length = Math.Min(param.listTarget.Count, data.MaxCounter);
            for (int kCounter = 0
                ; kCounter < length
                ; ++kCounter)
            {
                BaseBuffParam buffParam = new BaseBuffParam(data, 
					param.EffectIntanceID, 
					param.raiser.InstanceID, 
					param.listTarget[kCounter].InstanceID,
					param.SkillSourceType, 
					param.SkillIntanceID);
                // The role type and team passed here are the raiser's, not the target's, so they
                // describe who cast the buff.
                CharactorBuffActionMgr.GetInstance().AddBuff(data.ID, 
					param.raiser.staticData.RoleType, 
					param.raiser.TeamID, 
					buffParam);
            }

            return base._CmplEffect(data, param);
        }
    }
}
