namespace selneRo.Project.Assets.Scripts.Prop.GameProp
{
    /// <summary>
    /// Sub-type of an inscription prop; the value is the prop's Class.
    /// </summary>
    public enum PropSubClass_Inscription
    {
    }
}
