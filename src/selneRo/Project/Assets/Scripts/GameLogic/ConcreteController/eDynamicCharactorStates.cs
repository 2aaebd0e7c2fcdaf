namespace selneRo.Project.Assets.Scripts.GameLogic.ConcreteController
{
    /// <summary>
    /// State ids of a character's state flags, which run from 3001 to 3029 (3001 moving, 3002
    /// turning, 3003 attacking, 3008 using skills, 3009 dead, 3011 can be hit, 3019 hidden,
    /// 3024 switching target by itself, 3025 can be targeted, 3029 under control).
    /// DCS_STATUS_NO_WALK reads the moving flag (true when the character may walk). The other
    /// names have no such flag and get ids below that range, so reading them fails and setting
    /// them does nothing.
    /// </summary>
    public enum eDynamicCharactorStates
    {
        DCS_STATUS_NO_WALK = 3001,
        DCS_STATUS_MOVE_TO_CAMP = 1,
    }
}
