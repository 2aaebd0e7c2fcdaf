namespace selneRo.AIObject.AICharactorController.ConcreteController.HaloController
{
    /// <summary>
    /// What an AI object does in a felted halo: stay, or yield.
    /// </summary>
    public enum EAIObjectDefine
    {
        STAY = 0,
        YIELD = 1,
    }
}
