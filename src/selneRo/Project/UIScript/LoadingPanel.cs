namespace selneRo.Project.UIScript
{
    /// <summary>
    /// Waiting indicator shown over the screen while a request or load is under way; the screens
    /// show and hide it through UIManager.
    /// </summary>
    public class LoadingPanel : NGUIBasePanel
    {
    }
}
