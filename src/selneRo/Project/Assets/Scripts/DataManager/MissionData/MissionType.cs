namespace selneRo.Project.Assets.Scripts.DataManager.MissionData
{
    /// <summary>
    /// 人物任务类型
    /// </summary>
    public enum MissionType
    {
        /// <summary>
        /// 每日任务
        /// </summary>
        Daily = 1,

        /// <summary>
        /// 成就任务
        /// </summary>
        Achievement = 2,

        /// <summary>
        /// 新手引导任务
        /// </summary>
        Guide = 3,

        /// <summary>
        /// 活动任务
        /// </summary>
        Activity = 4,
    }
}
