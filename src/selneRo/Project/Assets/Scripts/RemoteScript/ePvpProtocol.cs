/*
 * Each member takes its number from an EPvpSubProtcol constant, so a change to that numbering
 * changes these values with no edit here. The enum has no access modifier, so it is internal to
 * its assembly.
 */
namespace selneRo.Project.Assets.Scripts.RemoteScript
{
    /// <summary>
    /// Combat (50) sub-commands of the skill requests (UseHeroSkillHelper).
    /// </summary>
    enum ePvpProtocol
    {
        SynPos = (int)EPvpSubProtcol.PVP_SUB_PVPHEROPOSTION,
        PvpUpdateSkillLevelRequset = (int)EPvpSubProtcol.PVP_SUB_PVP_UPGRADE_SKILL,
        PvpSkillAttackRequest = (int)EPvpSubProtcol.PVP_SUB_PVPUSESKILL_UPDATE,
        PvpSkillOperation = (int)EPvpSubProtcol.PVP_SUB_SKILLKEY_START,
    }
}
