/*
 * Numeric sub-codes for corps messages: creation, membership, applications and invitations, then
 * league and match flow. Values run from 1 to 45 with 24 unused, plus 99 for the common error
 * notice. 42 is declared before 41, which is harmless because every value is explicit.
 */
namespace selneRo.Project.Assets.Scripts.RemoteScript
{
    /**
     * 军团的子协议码
     */
	enum ECorpsSubProtocol
	{
        // 创建公会
        CorpsSubProtocol_CreateCorps = 1,
        // 获取公会基本信息
        CorpsSubProtocol_GetCorpsBaseInfo = 2,
        // 获取军团成员列表
        CorpsSubProtocol_GetCorpsMemberList = 3,
        // 获取军团列表
        CorpsSubProtocol_GetCorpsList = 4,
        // 加入军团
        CorpsSubProtocol_JoinCorps = 5,
        // 模糊搜索军团
        CorpsSubProtocol_SearchCorps = 6,
        //  上传军团图标
        CorpsSubProtocol_UploadIcon = 7,
        // 修改军团成员职分
        CorpsSubProtocol_ModifyMemberStatus = 8,
        // 修改公会信息
        CorpsSubProtocol_ModifyCorpsInfo = 9,
        // 踢出成员
        CorpsSubProtocol_KickMember = 10,
        // 离开公会
        CorpsSubProtocol_LeaveCorps = 11,
        // 公会信息更新
        CorpsSubProtocol_NotifyCorpsInfoUpdate = 12,
        // 公会新增成员
        CorpsSubProtocol_NotifyAddMemeber = 13,
        //   公会离开成员
        CorpsSubProtocol_NotifyRemoveMember = 14,
        //   会员信息更新
        CorpsSubProtocol_NotifyMemberInfoUpdate = 15,
        //   公会解散更新
        CorpsSubProtocol_NotifyDisbandCorps = 16,
        // 公会解散
        CorpsSubProtocol_DisbandCorps = 17,
        //   请求更新申请列表
        CorpsSubProtocol_ApplyJoinCorpsList = 18,
        //   通知有新的申请
        CorpsSubProtocol_NotifyJoinApply = 19,
        //   阅读消息
        CorpsSubProtocol_ReadApply = 20,
        //   处理申请消息
        CorpsSubProtocol_DealApply = 21,
        //   邀请加入公会
        CorpsSubProtocol_InviteJoinCorps = 22,
        //   收到邀请加入公会通知
        CorpsSubProtocol_NotifyInviteJoin = 23,
        //   处理邀请加入公会
        CorpsSubProtocol_DealInvite = 25,
        // 请求公会
        CorpsSubProtocol_CorpsRankList = 26,
        // 请求联赛活动
        CorpsSubProtocol_GetLeagueConfigInfo = 27,
        // 请求联赛信息
        CorpsSubProtocol_FindCorpsLeagueInfo = 28,
        // 查询自己是否在比赛中
        CorpsSubProtocol_CheckingLeague = 29,
        // 发起战队匹配阵型数据
        CorpsSubProtocol_SetMatchPlayer = 30,
        // 聊天室点击邀请按钮
        CorpsSubProtocol_InvitePlayerMatch = 31,
        // 处理匹配邀请
        CorpsSubProtocol_DealMatchInvite = 32,
        // 匹配流程上玩家状态信息
        CorpsSubProtocol_NotifyMatchPlayerState = 33,
        // 发送匹配请求给SERVER
        CorpsSubProtocol_RequestMatch = 34,
        // 配置战斗结果
        CorpsSubProtocol_MatchOverNotice = 35,
        //   查询匹配流程上玩家状态信息
        CorpsSubProtocol_SearchMatchPlayerState = 36,

        /// <summary>
        /// League rank query (37). The next member (38) is, going by its name, the same lookup
        /// keyed by corps id.
        /// </summary>
        CorpsSubProtocol_FindCorpsLeagueRank = 37,

        CorpsSubProtocol_FindCorpsIdToLeagueRank = 38,
        //自动匹配开始，征召玩家
        CorpsSubProtocol_NotifyLeagueMatching=39,

        /// <summary>
        /// Code 40 ends the contiguous run that starts at 25. The declarations after it go back and
        /// forth between 41 and 42.
        /// </summary>
        CorpsSubProtocol_RecommendCoprs = 40,

        // 通知公会队长请求参加常规联赛
        CorpsSubProtocol_NotifyCaptainSignUpMatch = 42,

        /// <summary>
        /// Declared after 42 yet valued 41. Only the explicit number matters, so this order has no
        /// effect on the code.
        /// </summary>
        CorpsSubProtocol_SearchBJLeagueCorps=41,

        CorpsSubProtocol_LeagueLogo = 43,

        /// <summary>
        /// PublishLeagueCorps (44) and PublishedLeagueCorpsList (45) have similar names but are
        /// separate codes.
        /// </summary>
        CorpsSubProtocol_PublishLeagueCorps=44,

        CorpsSubProtocol_PublishedLeagueCorpsList=45,

        //通用错误提示
        CorpsSubProtocol_CommonErrorNotice = 99
	}
}
