/*
 * Applies a buff raised by the caster to the first MaxCounter targets and then hands completion to
 * the base invoker. A null raiser throws. An empty target list returns false and skips the base.
 */
using System;

namespace selneRo.Project.Assets.Scripts.GameLogic.Skill.SkillEffect.Invokers
{
    using selneRo.Project.Assets.Scripts.DataManager;
    using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
    using selneRo.Project.Assets.Scripts.GameLogic.Skill;
    using xGameData.Charactor;
    using xGameUtility;
    using xGameUtility.Helper;
    using xGameData.SkillEffect;
    using selneRo.Generic.Assets.Scripts.GameLogic.Buff.Action;

    //引导buff
    internal class BuffEffectCmd21801 : AutoSkillEffectInvokerCmd<BuffEffectCmd21801>
    {
        #region Constructor
        public BuffEffectCmd21801()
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
            // For example, with 5 targets and MaxCounter 1, only the first target is buffed. A
            // MaxCounter of 0 or less buffs none but still reaches the base call.
            int length = Math.Min(param.listTarget.Count, data.MaxCounter);
            for (int kCounter = 0
                ; kCounter < length
                ; ++kCounter)
            {
                // The source is the raiser's instance id and the receiver is the current target's,
                // along with the effect and skill instance ids from the param.
                BaseBuffParam buffParam = new BaseBuffParam(data, param.EffectIntanceID, param.raiser.InstanceID, param.listTarget[kCounter].InstanceID, param.SkillSourceType, param.SkillIntanceID);
                CharactorBuffActionMgr.GetInstance().AddBuff(data.ID, param.raiser.staticData.RoleType, param.raiser.TeamID, buffParam);

            }

            return base._CmplEffect(data, param);
        }

    }

}
