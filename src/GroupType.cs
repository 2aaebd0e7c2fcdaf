/// <summary>
/// The kind of group an invite view shows; its value is set on the view.
/// </summary>
public enum GroupType
{
}
