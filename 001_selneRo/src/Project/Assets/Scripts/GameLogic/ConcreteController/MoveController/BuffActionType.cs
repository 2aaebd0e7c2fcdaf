namespace selneRo.Project.Assets.Scripts.GameLogic.ConcreteController.MoveController
{
    /// <summary>
    /// Ids an auto attack reads: the state flag id that allows attacking (3003), and the first
    /// of three actor data ids of the extra reach of skills 1 to 3; the actor carries no such
    /// data, so those reads fail and the skill's own reach is used.
    /// </summary>
    public enum BuffActionType
    {
        ATTACK_ENABLE = 3003,
        SKILL_1_1_MAX_DIS = 1,
    }
}
