/*
 * The same three pools as DamageType, but ordered XP 1, HP 2, MP 3.
 */
#region

using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;

#endregion

namespace selneRo.Project.Assets.Scripts.GameLogic.Skill.SkillEffect.Invokers
{
    public enum METHOD
    {
        XP = 1,
        HP,
        MP
    }
}
