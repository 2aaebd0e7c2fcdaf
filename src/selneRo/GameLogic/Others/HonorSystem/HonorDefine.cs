namespace selneRo.GameLogic.Others.HonorSystem
{
    /// <summary>
    /// 荣誉类型
    /// </summary>
    public enum HonorTypeDefine
    {
        /// <summary>
        /// Honor is 0, the default of an unset type.
        /// </summary>
        Honor       = 0,
        Ladder      = 1,
        Ladder_5v5  = 2,
        God         = 3,
        /// <summary>
        /// The spelling the honor info uses for the honor ranking.
        /// </summary>
        LOL = Honor,
    }

    /// <summary>
    /// 玩家荣誉信息变更类型
    /// </summary>
    public enum PlayerHonorInfoChangeType
    {
        PHonorInfoChanged_None              = 0,
        PHonorInfoChanged_Honor             = 1,
        PHonorInfoChanged_Level             = 2,
        PHonorInfoChanged_WinTimes          = 3,
        PHonorInfoChanged_LoseTimes         = 4,
        PHonorInfoChanged_Rank              = 5,
        PHonorInfoChanged_RankChangeValue   = 6,
        PHonorInfoChanged_Statics           = 7,
        PHonorInfoChanged_HeroStatics       = 8,
        /// <summary>
        /// Max is one past the last change type; keep it last when adding members.
        /// </summary>
        PHonorInfoChanged_Max               = 9,
    }
}
