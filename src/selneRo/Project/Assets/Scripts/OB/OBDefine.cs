namespace selneRo.Project.Assets.Scripts.OB
{
    /// 购买观战码的返回
    public enum eRecordBuyRes
    {
        /// <summary>
        /// Success is 0; the failure codes follow as 1 to 3, and eRecordBuyRes_None is 10.
        /// </summary>
        eRecordBuyRes_SUCC = 0,     ///< 购买成功
        eRecordBuyRes_ERROR_MONEY,  ///< 余额不足
        eRecordBuyRes_FAIL,         ///< 通用的购买失败
        eRecordBuyRes_BEFORE,       ///< 已经有了
        eRecordBuyRes_None  = 10,   ///< 未知
        /// <summary>
        /// The spellings the record system and its reply use.
        /// </summary>
        eRecordBuyRes_OK = eRecordBuyRes_SUCC,
        Count = eRecordBuyRes_None,
    }

    /// 出错的类型.
    public enum eRecordError
    {
        /// <summary>
        /// NoError is 0, so a default value means no error.
        /// </summary>
        eRecordError_NoError = 0,   ///< 没错
        eRecordError_Unknown,       ///< 出错了，未知
        eRecordError_LoadFile,      ///< 加载回放文件出错
        eRecordError_GetLocalFile,  ///< 加载指定id的回放文件出错
        eRecordError_GetRemoteFile, ///< 加载远程回放文件出错
        eRecordError_LoadSnap,      ///< 截屏失败了
    }

    /// 回放事件
    public enum eRecordEvent
    {
        /// <summary>
        /// ErrorFile is 0, so a default event value reads as an error.
        /// </summary>
        eRecordEvent_ErrorFile = 0,   ///< 出错
        eRecordEvent_PlayStart,       ///< 开始播放
        eRecordEvent_Reset,           ///< 重置
        eRecordEvent_NewLocalFile,    ///< 加载了一个指定ID的本地文件
        eRecordEvent_LoadOver,        ///< 加载回放结束
        eRecordEvent_PlayPropChanged, ///< 播放属性改变
        /// <summary>
        /// A record's info changed.
        /// </summary>
        eRecordEvent_RecordInfoChanged,
    }
}
