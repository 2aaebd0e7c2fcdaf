namespace selneRo.Project.Assets.Scripts.GameLogic.ConcreteController.TargetController
{
    /// <summary>
    /// Team id of neutral monsters, beside the two sides 1 and 2.
    /// </summary>
    public enum TeamID
    {
        NEUTRAL_FALG = 3,
    }
}
