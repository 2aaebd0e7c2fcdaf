namespace selneRo.Project.Assets.Scripts.GameLogic.ConcreteController.MoveController
{
    /// <summary>
    /// Result of a move update that did nothing.
    /// </summary>
    public enum EUpdateResult
    {
        UR_None = 0,
    }
}
