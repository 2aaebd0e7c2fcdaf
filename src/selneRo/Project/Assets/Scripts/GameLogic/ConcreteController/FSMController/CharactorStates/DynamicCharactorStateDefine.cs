namespace selneRo.Project.Assets.Scripts.GameLogic.ConcreteController.FSMController.CharactorStates
{
    /// <summary>
    /// State ids of a character's state flags, which run from 3001 to 3029 (3001 moving, 3002
    /// turning, 3003 attacking, 3008 using skills, 3009 dead, 3011 can be hit, 3019 hidden,
    /// 3024 switching target by itself, 3025 can be targeted, 3029 under control).  The other
    /// names have no such flag and get ids below that range, so reading them fails and setting
    /// them does nothing.
    /// </summary>
    public static class DynamicCharactorStateDefine
    {
        public const int ECS_DEAD = 3009;
        public const int ECS_OPENUP = 1;
        public const int ECS_LSOIL = 2;
        public const int ECS_STONE = 3;
        public const int ECS_FATIGUE = 4;
        public const int ECS_LEECH = 5;
    }
}
