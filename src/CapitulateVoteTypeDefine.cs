/// <summary>
/// The kind of surrender vote a vote view shows; its value is set on the view.
/// </summary>
public enum CapitulateVoteTypeDefine
{
}
