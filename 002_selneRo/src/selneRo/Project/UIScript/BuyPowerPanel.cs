namespace selneRo.Project.UIScript
{
    /// <summary>
    /// Stamina purchase screen, opened when a battle reward needs more stamina.
    /// </summary>
    public class BuyPowerPanel : NGUIBasePanel
    {
    }
}
