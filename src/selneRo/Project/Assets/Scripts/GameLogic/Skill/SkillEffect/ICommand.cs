namespace selneRo.Project.Assets.Scripts.GameLogic.Skill.SkillEffect
{
    /// <summary>
    /// A command the skill effect invoker runs with the effect data and the skill parameters;
    /// the result tells whether it took effect.
    /// </summary>
    public interface ICommand
    {
        bool Do(object param1, object param2);
    }
}
