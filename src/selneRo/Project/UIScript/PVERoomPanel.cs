namespace selneRo.Project.UIScript
{
    /// <summary>
    /// Room screen of a battle against the computer.
    /// </summary>
    public class PVERoomPanel : NGUIBasePanel
    {
    }
}
