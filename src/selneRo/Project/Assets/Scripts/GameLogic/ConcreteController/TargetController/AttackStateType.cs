namespace selneRo.Project.Assets.Scripts.GameLogic.ConcreteController.TargetController
{
    /// <summary>
    /// Value of the attack setting in which heroes move while they attack.
    /// </summary>
    public static class AttackStateType
    {
        public const int HEROMOBILE = 1;
    }
}
