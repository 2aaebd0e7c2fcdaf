namespace selneRo.Project.Assets.Scripts.GameLogic.Helper
{
    /// <summary>
    /// The type a hero change casts its state masks to.
    /// </summary>
    public enum ACTORSTATETYPE
    {
    }
}
