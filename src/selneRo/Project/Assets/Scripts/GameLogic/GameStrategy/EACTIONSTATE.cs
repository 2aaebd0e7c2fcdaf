namespace selneRo.Project.Assets.Scripts.GameLogic.GameStrategy
{
    /// <summary>
    /// State ids of a character's state flags, which run from 3001 to 3029 (3001 moving, 3002
    /// turning, 3003 attacking, 3008 using skills, 3009 dead, 3011 can be hit, 3019 hidden,
    /// 3024 switching target by itself, 3025 can be targeted, 3029 under control). A normal attack
    /// needs the attacking flag. A forced critical has no such flag, so its id is below that range:
    /// reading it fails.
    /// </summary>
    public static class EACTIONSTATE
    {
        public const int AS_NORMALATTACK = 3003;
        public const int AS_STRENGTHEN_CRITICAL = 2;
    }
}
