/*
 * Gives each corps sub-protocol value a short name as a short constant, so callers pass these
 * names instead of the longer ECorpsSubProtocol members. Each value is the enum member converted
 * to short, so the numbers follow ECorpsSubProtocol. Being const, the values are copied into
 * calling code when it is compiled, so callers in other assemblies keep the old numbers until they
 * are rebuilt.
 */
namespace selneRo.GameLogic.Others.CorpsSystem
{
    using selneRo.Project.Assets.Scripts.RemoteScript;

    public partial class CorpsDefine
    {
        /// <summary>
        /// Corps (35) sub-commands sent by CorpsSystem.
        /// </summary>
        public static class CorpsOpCode
        {
            /// <summary>
            /// A constant cast is checked when compiled, so a protocol value outside the short
            /// range stops the build.
            /// </summary>
            public const short Create = (short)ECorpsSubProtocol.CorpsSubProtocol_CreateCorps;
            public const short GetBaseInfo = (short)ECorpsSubProtocol.CorpsSubProtocol_GetCorpsBaseInfo;
            public const short GetMemberList = (short)ECorpsSubProtocol.CorpsSubProtocol_GetCorpsMemberList;
            public const short GetCorpsList = (short)ECorpsSubProtocol.CorpsSubProtocol_GetCorpsList;
            public const short Join = (short)ECorpsSubProtocol.CorpsSubProtocol_JoinCorps;
            public const short Search = (short)ECorpsSubProtocol.CorpsSubProtocol_SearchCorps;
            public const short UploadIcon = (short)ECorpsSubProtocol.CorpsSubProtocol_UploadIcon;
            public const short ModifyMemberStatus = (short)ECorpsSubProtocol.CorpsSubProtocol_ModifyMemberStatus;
            public const short ModifyCorpsInfo = (short)ECorpsSubProtocol.CorpsSubProtocol_ModifyCorpsInfo;
            public const short Kick = (short)ECorpsSubProtocol.CorpsSubProtocol_KickMember;
            public const short Leave = (short)ECorpsSubProtocol.CorpsSubProtocol_LeaveCorps;
            public const short Disband = (short)ECorpsSubProtocol.CorpsSubProtocol_DisbandCorps;
            /// <summary>
            /// Several names here differ from their protocol members: JoinApplyList is
            /// ApplyJoinCorpsList, and the three lookups at the end map to CorpsRankList,
            /// RecommendCoprs and SearchBJLeagueCorps.
            /// </summary>
            public const short JoinApplyList = (short)ECorpsSubProtocol.CorpsSubProtocol_ApplyJoinCorpsList;
            public const short ReadApply = (short)ECorpsSubProtocol.CorpsSubProtocol_ReadApply;
            public const short DealApply = (short)ECorpsSubProtocol.CorpsSubProtocol_DealApply;
            public const short GetCorpsRankList = (short)ECorpsSubProtocol.CorpsSubProtocol_CorpsRankList;
            public const short GetRecommendCorps = (short)ECorpsSubProtocol.CorpsSubProtocol_RecommendCoprs;
            public const short GetCorpsListByBJID = (short)ECorpsSubProtocol.CorpsSubProtocol_SearchBJLeagueCorps;
        }
    }
}
