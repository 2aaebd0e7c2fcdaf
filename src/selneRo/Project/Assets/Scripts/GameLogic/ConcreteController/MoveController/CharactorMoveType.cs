namespace selneRo.Project.Assets.Scripts.GameLogic.ConcreteController.MoveController
{
    /// <summary>
    /// Indexes of a mover's move clip names; CMT_Max is their count.
    /// </summary>
    public enum CharactorMoveType
    {
        CMT_Run = 0,
        CMT_RunInBattle,
        CMT_Max,
    }
}
