namespace selneRo.Project.Assets.Scripts.GameLogic.ConcreteController.MoveController
{
    /// <summary>
    /// What a stake sync asks the server to check: the move speed.
    /// </summary>
    public enum CHECK_STYLE
    {
        ON_SPEED = 1,
    }
}
