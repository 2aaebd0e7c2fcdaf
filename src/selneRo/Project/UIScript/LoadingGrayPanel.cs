namespace selneRo.Project.UIScript
{
    /// <summary>
    /// Waiting indicator over a gray mask, used while the battle loads or reconnects.
    /// </summary>
    public class LoadingGrayPanel : NGUIBasePanel
    {
    }
}
