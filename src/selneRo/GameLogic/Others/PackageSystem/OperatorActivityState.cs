namespace selneRo.GameLogic.Others.PackageSystem
{
    /// <summary>
    /// 运营活动状态
    /// </summary>
    public enum OperatorActivityState
    {
        /// <summary>
        /// 已领取
        /// </summary>
        Got = 1,
    }
}
