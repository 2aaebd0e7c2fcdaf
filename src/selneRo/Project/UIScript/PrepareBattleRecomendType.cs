namespace selneRo.Project.UIScript
{
    /// <summary>
    /// 
    /// 推荐类型：ObserverManager.enumPe
    /// </summary>
    public enum PrepareBattleRecomendType
    {
        /// <summary>
        /// 
        /// 无匹配中的UI
        /// </summary>
        none = 0,
        /// <summary>
        /// 
        /// 3v3匹配UI
        /// </summary>
        match3v3 = 1,
        /// <summary>
        /// 
        /// 3v3能力提升匹配UI
        /// </summary>
        match3v3Pro = 6,
        /// <summary>
        /// 
        /// 5v5匹配UI
        /// </summary>
        match5v5 = 7,
        /// <summary>
        /// 
        /// 5v5能力提升匹配UI
        /// </summary>
        match5v5Pro = 8,
        /// <summary>
        /// 
        /// 试练
        /// </summary>
        est = 10,
    }
}
