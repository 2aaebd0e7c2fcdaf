namespace selneRo.Project.Assets.Scripts.GameLogic.ConcreteController.InputController
{
    /// <summary>
    /// Index a summoner skill effect is requested under.
    /// </summary>
    public static class SkillOrg
    {
        public const int SKILL_ORG_SUMMONER = 0;
    }
}
