/// <summary>
/// Where a row of the rank list stands relative to the player; each picks the degrees passed to
/// PlayerRankPanel.GetHonorLevel.
/// </summary>
public enum PlayerRankPositionDefine
{
    Success = 0,
    First,
    Second,
    Third,
    Forth,
}
