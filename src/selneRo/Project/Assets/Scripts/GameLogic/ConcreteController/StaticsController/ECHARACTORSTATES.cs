namespace selneRo.Project.Assets.Scripts.GameLogic.ConcreteController.StaticsController
{
    /// <summary>
    /// State ids of a character's state flags, which run from 3001 to 3029 (3001 moving, 3002
    /// turning, 3003 attacking, 3008 using skills, 3009 dead, 3011 can be hit, 3019 hidden,
    /// 3024 switching target by itself, 3025 can be targeted, 3029 under control).
    /// CharactorState_EnableSelected is the can-be-targeted flag. The other names have no such
    /// flag and get ids below that range, so reading them fails and setting them does nothing.
    /// </summary>
    public static class ECHARACTORSTATES
    {
        public const int CharactorState_EnableSelected = 3025;
        public const int CharactorState_Invinciable = 1;
        public const int CharactorState_UnMoveable = 2;
        public const int CharactorState_ForbidSkill = 3;
        public const int CharactorState_CanHitBack = 4;
        public const int CharactorState_UnSelectable = 5;
    }
}
