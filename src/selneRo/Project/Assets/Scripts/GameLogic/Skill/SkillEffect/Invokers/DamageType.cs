/*
 * Pools that damage can hit: HP 1, MP 2, XP 3; 0 matches none.
 */
#region

using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;

#endregion

namespace selneRo.Project.Assets.Scripts.GameLogic.Skill.SkillEffect.Invokers
{
    public enum DamageType
    {
        DT_HP = 1,
        DT_MP = 2,
        DT_XP = 3
    }
}
