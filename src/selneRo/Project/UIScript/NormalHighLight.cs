namespace selneRo.Project.UIScript
{
    /// <summary>
    /// Highlight of a skin tile in the hero select carousel.
    /// </summary>
    public class NormalHighLight : UIItemHighLight
    {
    }
}
