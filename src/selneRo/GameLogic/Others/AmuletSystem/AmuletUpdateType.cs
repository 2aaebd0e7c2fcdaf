/*
 * Kinds of amulet change, visible only inside this assembly; None is zero and so the default.
 */
namespace selneRo.GameLogic.Others.AmuletSystem
{
    /// <summary>
    /// 护符更新类型
    /// </summary>
    internal enum AmuletUpdateType
    {
        AmuletUpdateType_None   = 0,
        AmuletUpdateType_Add    = 1,
        AmuletUpdateType_Update = 2,
        AmuletUpdateType_Delete = 3,
    }
}
