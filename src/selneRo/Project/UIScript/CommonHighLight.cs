namespace selneRo.Project.UIScript
{
    /// <summary>
    /// Highlight of a menu button (hall menu, profile, honor, gem and hero manage menus).
    /// </summary>
    public class CommonHighLight : UIItemHighLight
    {
    }
}
