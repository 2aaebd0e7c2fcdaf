/// <summary>
/// Tokens the message boxes replace with an icon.
/// </summary>
public static class SpecialCharDefine
{
    public const string LittleDiamondIcon = "[diamond]";
}
