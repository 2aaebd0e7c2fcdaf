/*
 * Marks the raiser's normal attack as on cooldown by setting its NormalAttackCD flag, and throws
 * if there is no raiser.
 */
using System;
using xGameData.SkillEffect;
using xGameData.Skill;
using xGameData.Charactor.ConcreteCharactor.AICharactor;
using xGameUtility;

using selneRo.Project.Assets.Scripts.DataManager;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteController.FSMController.AbnormalAction;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
using selneRo.Project.Assets.Scripts.AIObject;
using selneRo.Project.Assets.Scripts.DataManager.CharactorData;

namespace selneRo.Project.Assets.Scripts.GameLogic.Skill.SkillEffect.Invokers
{
    class NormalAttackCDInstEffectCmd : AutoSkillEffectInvokerCmd<NormalAttackCDInstEffectCmd>
    {
        public NormalAttackCDInstEffectCmd()
        {
        }
        protected override bool _CmplEffect(SkillEffectData data, SkillParam param)
        {
            if (null == param.raiser) { throw new System.ArgumentNullException(string.Format("Need raise DynamicActor got null")); }
            param.raiser.NormalAttackCD.Value = true;
            // False is returned after the flag is already set, and the base class completion step
            // is not run.
            return false;
        }
    }

}
