namespace selneRo.Project.Assets.Scripts.GameLogic.ConcreteController.EffectController
{
    /// <summary>
    /// Kind of a heal; a general heal shows no floating number.
    /// </summary>
    public enum EHealType
    {
        EHT_GENERAL = 0,
    }
}
