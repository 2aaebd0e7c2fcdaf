#if TOOL_BUILD
namespace selneRo.Generic.Assets.Scripts.RemoteScript.Struct.RankRev
{
    /// <summary>
    /// 描述：排名查看奖励类型
    /// </summary>
    public enum RankRewardType
    {
        REWARD_GOLD = 1,
        REWARD_EXP,
        REWARD_TICKET,
        REWARD_ITEM,           
    };
}
#endif
