/*
 * Adds the effect's buff with the raiser as both its source and its receiver, then completes
 * through the base invoker.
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
    internal class BuffEffectCmd21603 : AutoSkillEffectInvokerCmd<BuffEffectCmd21603>
    {
        protected override bool _CmplEffect(SkillEffectData data, SkillParam param)
        {
            if (null == param.raiser)
            {
                throw new ArgumentNullException("Need raise DynamicActor got null");
            }
            // The target list is never read, so the buff lands on the raiser even when the list is
            // empty. Only a null raiser stops it, by throwing.
            BaseBuffParam buffParam = new BaseBuffParam(data, param.EffectIntanceID, param.raiser.InstanceID, param.raiser.InstanceID, param.SkillSourceType, param.SkillIntanceID);
            CharactorBuffActionMgr.GetInstance().AddBuff(data.ID, param.raiser.staticData.RoleType, param.raiser.TeamID, buffParam);

            return base._CmplEffect(data, param);
        }
    }

}
