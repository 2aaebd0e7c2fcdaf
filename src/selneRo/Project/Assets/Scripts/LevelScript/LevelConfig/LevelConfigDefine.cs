/*
 * Enums for replay playback state, hero swap messages and video recording state.
 */
#region


#endregion

namespace selneRo.Project.Assets.Scripts.LevelScript.LevelConfig
{
    public enum OBGameState
    {
        QuitOB = 0,
        PauseOB = 1,
        PlayOB = 2,
        Successful = 3,     // 回放解锁
        TimeGO = 4,         // 回放时间
    }

    //交换英雄通信类型
    public enum SwapHeroType
    {
        SwapApplyType = 0,
        SwapCancelType,
        SwapAgreeType,
        SwapRefuseType
    }

    public enum VideoRecordState
    {
        /// <summary>
        /// None is 0 and comes before PrepareState, so a default value is not a recording stage.
        /// </summary>
        None = 0,
        PrepareState,    // 未开始录制
        StopState,       // 已闭
        RecordState,     // 已开启
    }
}
