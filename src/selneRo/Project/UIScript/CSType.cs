namespace selneRo.Project.UIScript
{
    /// <summary>
    /// State ids of a character's state flags, which run from 3001 to 3029 (3001 moving, 3002
    /// turning, 3003 attacking, 3008 using skills, 3009 dead, 3011 can be hit, 3019 hidden,
    /// 3024 switching target by itself, 3025 can be targeted, 3029 under control). The other
    /// names have no such flag and get ids below that range, so reading them fails and setting
    /// them does nothing.
    /// </summary>
    public static class CSType
    {
        public const int CS_InvisibleState = 3019;
    }
}
