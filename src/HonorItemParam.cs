using selneRo.GameLogic.Others.HonorSystem;

/// <summary>
/// What an honor list row shows: the player's honor info and which ranking it belongs to.
/// </summary>
public class HonorItemParam
{
    public PlayerHonorInfo data;
    public PlayerRankTypeDefine type;
}
