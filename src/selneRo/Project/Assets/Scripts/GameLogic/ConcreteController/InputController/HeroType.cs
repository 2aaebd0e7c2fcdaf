namespace selneRo.Project.Assets.Scripts.GameLogic.ConcreteController.InputController
{
    /// <summary>
    /// Role ids of the heroes that may turn while they attack.
    /// </summary>
    public enum HeroType
    {
        HeroId_206 = 206,
        HeroId_211 = 211,
        HeroId_427 = 427,
        HeroId_430 = 430,
    }
}
