/*
 * Collects request sub-commands as short constants, each cast from a member of its channel's
 * sub-protocol enum. Short is the type BaseCons takes for a sub-command.
 */
namespace selneRo.Project.Assets.Scripts.RemoteScript
{
    /// <summary>
    /// Sub-commands of the talent, tag, suggestion (main 1), question (chat 28) and treasure (activity
    /// 18) requests.
    /// </summary>
    static class ClientProtocol
    {
        // main channel
        public const short PlayerTalentInfoRequest = (short)EPlayerSubProtcol.TALENT_GET_STONE;
        public const short CharActiveTalentRequest = (short)EPlayerSubProtcol.TALENT_ACTIVE;
        public const short CharResetTalentRequest = (short)EPlayerSubProtcol.TALENT_RESET;
        public const short SuggestionConfigRequest = (short)EPlayerSubProtcol.USER_SUGGEST_CONFIG;
        public const short CommitSuggestion = (short)EPlayerSubProtcol.USER_COMMIT_SUGGEST;
        public const short UserTagList = (short)EPlayerSubProtcol.USER_TAGS_INFO;
        // chat channel
        public const short ReqQuestionHistory = (short)EChatSubProtcol.QA_RequestQuestionRecord;
        // activity channel
        public const short RequestTreasurteFreeTime = (short)EActivitySubProtcal.ACTIVITY_SUB_TREASURE_FREE_TIME;
        /// <summary>
        /// Each cast is a constant expression, which C# checks for overflow by default. An enum
        /// value outside the short range therefore fails to compile rather than silently wrapping.
        /// </summary>
        public const short RequestTreasureRaffle = (short)EActivitySubProtcal.ACTIVITY_SUB_TREASUR_RAFFLE;
    }
}
