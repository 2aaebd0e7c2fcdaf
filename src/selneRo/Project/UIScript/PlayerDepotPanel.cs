namespace selneRo.Project.UIScript
{
    /// <summary>
    /// Depot screen: the player's stored items.
    /// </summary>
    public class PlayerDepotPanel : NGUIBasePanel
    {
    }
}
