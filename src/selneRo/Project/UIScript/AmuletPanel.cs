namespace selneRo.Project.UIScript
{
    /// <summary>
    /// Amulet screen.
    /// </summary>
    public class AmuletPanel : NGUIBasePanel
    {
    }
}
