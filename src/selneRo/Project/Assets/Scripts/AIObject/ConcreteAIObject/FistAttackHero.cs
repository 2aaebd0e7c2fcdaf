namespace selneRo.Project.Assets.Scripts.AIObject.ConcreteAIObject
{
    /// <summary>
    /// How a damage transmit treats its first hop: the caster is never chosen, or a hero is
    /// chosen first.
    /// </summary>
    public static class FistAttackHero
    {
        public const int NoSelfByFrist = 1;
        public const int HeroByFirst = 2;
    }
}
