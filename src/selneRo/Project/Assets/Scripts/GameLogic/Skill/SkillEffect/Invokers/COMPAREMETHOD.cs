/*
 * Comparisons numbered from 1: values 1 to 3 compare raw amounts, and 4 to 6 compare percentages.
 */
#region

using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;

#endregion

namespace selneRo.Project.Assets.Scripts.GameLogic.Skill.SkillEffect.Invokers
{
    public enum COMPAREMETHOD
    {
        Value_Greater = 1,
        Value_Less,
        Value_Equal,
        Percent_Greater,
        Percent_Less,
        Percent_Equal,
    }
}
