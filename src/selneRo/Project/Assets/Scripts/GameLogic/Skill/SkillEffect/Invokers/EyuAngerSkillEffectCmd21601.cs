/*
 * Grants the casting character a fixed XP amount, chosen by comparing its HP-to-MaxHP ratio with a
 * threshold parameter, then defers to the base effect handling.
 */
namespace selneRo.Project.Assets.Scripts.GameLogic.Skill.SkillEffect.Invokers
{
    using System;
    using xGameData.SkillEffect;
    using selneRo;
    using selneRo.Project.Assets.Scripts.DataManager;
    using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
    using selneRo.Project.Assets.Scripts.GameLogic.GameStrategy.Combat;
    using xGameUtility;

    internal class EyuAngerSkillEffectCmd21601 : AutoSkillEffectInvokerCmd<EyuAngerSkillEffectCmd21601>
    {
        /// <summary>
        /// This command never filters out an invocation.
        /// </summary>
        protected override bool _ShouldInvoker(SkillEffectData data, SkillParam param)
        {
            return true;
        }

        protected override bool _CmplEffect(SkillEffectData data, SkillParam param)
        {
            if (param.raiser == null)
            {
                throw new ArgumentNullException("Need raise DynamicActor got null");
            }
            int currentHp = 0;
            // A missing HP or MaxHP value ends the effect with false and grants nothing.
            if (!param.raiser.DynamicData.GetValue((int) ePropID.HP, out currentHp))
            {
                return false;
            }
            int maxHp = 0;
            if (!param.raiser.DynamicData.GetValue((int) ePropID.MaxHP, out maxHp))
            {
                return false;
            }
            // Parameter 1 is the threshold. A ratio above it grants parameter 0, and anything else
            // grants parameter 2.
            if (((int) (((float) currentHp) / ((float) maxHp))) > data.GetParam(1))
            {
                this.RequestAddXp(param.raiser, data.GetParam(0), data.ID);
            }
            else
            {
                this.RequestAddXp(param.raiser, data.GetParam(2), data.ID);
            }
            return base._CmplEffect(data, param);
        }

        /// <summary>
        /// Sends an XP heal from the character to itself. The cap equals the value, so the fixed
        /// amount is both the grant and its maximum, and healcourceid is passed on as the skill
        /// effect id.
        /// </summary>
        protected void RequestAddXp(DynamicCharactor sender, int value, int healcourceid)
        {
            HealParam param = new HealParam();
            param.healType = HealParam.HealType.XP;
            param.healMethod = HealParam.HealMethod.FIX_VALUE;
            param.raiser = sender;
            param.healTarget = sender;
            param.skillEffectId = healcourceid;
            param.healValue = value;
            param.healMaxValue = param.healValue;
            TSingleton<CombatStrategy>.GetInstance().RequestHeal(param);
        }
    }
}
