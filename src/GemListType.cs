/// <summary>
/// What a picked gem in the gem list is for: equipping it on an inscription page, fusing it or
/// polishing it.
/// </summary>
public enum GemListType
{
    Inscription = 0,
    Fusion,
    Polish,
}
