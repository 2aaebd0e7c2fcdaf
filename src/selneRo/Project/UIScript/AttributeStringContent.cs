namespace selneRo.Project.UIScript
{
    /// <summary>
    /// One attribute line of a gem page total: its name and its formatted value.
    /// </summary>
    public class AttributeStringContent
    {
        public string Name;
        public string Value;
    }
}
