using selneRo.GameLogic;
#if TOOL_BUILD
namespace selneRo.GameLogic.GameHallLogic.SelectHero
{
    //服务器定义：1选人禁用状态, 2选人倒计时状态,3选人结束状态,4pvp重连回来的状态
    public enum BanGlobalState
    {
        None = 0,
        Ban = 1,
        SelectHero = 2,
        Finish = 3,
        PvpReconnect = 4,
    }

    //选人操作状态 1:禁用角色 2:选择角色 3:选择皮肤
    public enum BanSelfState
    {
        None = 0,
        BanHero = 1,
        SelHero = 2,
        SelSkin = 3,
    }

    //判断队伍是我的队伍，还是其他队伍 0我的队伍 1敌人队伍
    public enum TeamType
    {
        FriendTeam = 0,  //我的队伍
        EnemyTeam = 1,  //对手队伍
        /// <summary>
        /// The spellings the hero selection uses.
        /// </summary>
        Friend = FriendTeam,
        Lan = FriendTeam,
        Enermy = EnemyTeam,
    }

    //时间状态，0：停止选择 1：8s倒计时点选 2.19S倒计时结算
    public enum TimeState
    {
        Stop = 0,
        FirstCountDown = 1,
        SecondCountDown = 2,
    }
}
#endif
