namespace selneRo.Project.Assets.Scripts.DataManager.Friend
{
    /// <summary>
    /// Spare is 0, so a default status reads as online and idle.
    /// </summary>
    public enum FriendStatus
    {
        /// <summary>
        /// 在线空闲
        /// </summary>
        Spare = 0,

        /// <summary>
        /// 游戏中
        /// </summary>
        InGame = 1,

        /// <summary>
        /// 离开
        /// </summary>
        Leave = 2,

        /// <summary>
        /// 不在线
        /// </summary>
        Offline = 3,
        /// <summary>
        /// The spellings the friend screens use: online and idle is Spare, in combat is InGame.
        /// </summary>
        E_Online = Spare,
        Online = Spare,
        StatusOnLine = Spare,
        Idle = Spare,
        StatusInCombat = InGame,
    }
}
