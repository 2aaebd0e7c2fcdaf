/*
 * Holds the rank sub-command IDs. Each member takes its value from an ERankSubProtcol member, so
 * the numbers always follow that enum.
 */
namespace selneRo.Project.Assets.Scripts.RemoteScript
{
    /// <summary>
    /// Rank (24) sub-commands (RankDataManager).
    /// </summary>
    enum ClientProtocal
    {
        CPtRankGetNext = (int)ERankSubProtcol.RANK_SUB_GETRANKLIST,
        CPtRankRecord = (int)ERankSubProtcol.RANK_SUB_GETMYRANK,
        CPtRankGetMyXDL = (int)ERankSubProtcol.RANK_SUB_GETMYXDL,
        CPtRankGetLog = (int)ERankSubProtcol.RANK_SUB_CANCHALENGELOG,
    }
}
