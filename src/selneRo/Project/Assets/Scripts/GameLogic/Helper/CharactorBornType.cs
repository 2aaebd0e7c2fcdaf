namespace selneRo.Project.Assets.Scripts.GameLogic.Helper
{
    /// <summary>
    /// How a character came into the battle: by a server notice, or as a beast the server
    /// notices.
    /// </summary>
    public enum CharactorBornType
    {
        eServerNotify = 1,
        eServerNotifyBeast = 2,
    }
}
