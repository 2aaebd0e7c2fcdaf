namespace selneRo.Project.Assets.Scripts.GameLogic.ConcreteController.StaticsController
{
    /// <summary>
    /// State ids of a character's state flags, which run from 3001 to 3029 (3001 moving, 3002
    /// turning, 3003 attacking, 3008 using skills, 3009 dead, 3011 can be hit, 3019 hidden,
    /// 3024 switching target by itself, 3025 can be targeted, 3029 under control).
    /// EASC_INVISIBLE is the hidden flag; hiding by fog is a bit of the visibility mask, not a
    /// flag, so its id is below that range and setting it does nothing.
    /// </summary>
    public static class EActorStateCategory
    {
        public const int EASC_INVISIBLE = 3019;
        public const int EASC_FOG_INVISIBLE = 1;
    }
}
