namespace selneRo.Project.Assets.Scripts.GameEngine.Generic.Skill.Node.Action
{
    /// <summary>
    /// Channel argument of a combat message sent for the main battle.
    /// </summary>
    public static class COMBAT_CHANNEL
    {
        public const int MAIN_CHALLENGE = 1;
    }
}
