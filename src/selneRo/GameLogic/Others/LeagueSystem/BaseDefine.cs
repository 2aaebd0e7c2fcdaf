namespace selneRo.GameLogic.Others.LeagueSystem
{
    /// <summary>
    /// 匹配状态类型
    /// </summary>
    public enum MatchProcessType
    {
        /// <summary>
        /// Both enums use 1 for Fighting, but they are separate types and need a cast.
        /// </summary>
        Matching = 0,       //匹配中 
        Fighting = 1,       //比赛中
    }

    /// <summary>
    /// 相约厮杀开启状态
    /// </summary>
    public enum MatchState
    {
        Free = 0,           //未开启
        Fighting = 1,       //比赛中 
    }

    /// <summary>
    /// 相约厮杀邀请参数
    /// </summary>
   public struct MatchInviteParam
    {
        public int matchID;
        public bool isAgreeOrRefuse;
    }
}
