namespace selneRo.Project.Assets.Scripts.GameLogic.ConcreteController.TargetController
{
    /// <summary>
    /// First parameter of an effect that swaps places.
    /// </summary>
    public static class CharactorTriggerDefine
    {
        public const int CHANGE_SPACE = 1;
    }
}
