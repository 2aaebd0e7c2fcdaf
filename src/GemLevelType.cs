/// <summary>
/// The gem level filter of the gem list. Its value is the index of the level popup entry, so
/// the popup entries give the levels in order.
/// </summary>
public enum GemLevelType
{
}
