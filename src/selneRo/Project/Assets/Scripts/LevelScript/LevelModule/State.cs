namespace selneRo.Project.Assets.Scripts.LevelScript.LevelModule
{
    /// <summary>
    /// State ids of a character's state flags, which run from 3001 to 3029 (3001 moving, 3002
    /// turning, 3003 attacking, 3008 using skills, 3009 dead, 3011 can be hit, 3019 hidden,
    /// 3024 switching target by itself, 3025 can be targeted, 3029 under control). Supply
    /// protection has no such flag, so its id is below that range and reading it gives false.
    /// </summary>
    public static class State
    {
        public const int SUPPLY_PROTECTED = 1;
    }
}
