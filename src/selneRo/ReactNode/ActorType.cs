namespace selneRo.ReactNode
{
    /// <summary>
    /// 参与者类型
    /// </summary>
    public enum ActorType
    {
        /// <summary>
        /// 英雄
        /// </summary>
        Hero,
        /// <summary>
        /// 小兵
        /// </summary>
        Soldier
    }
}
