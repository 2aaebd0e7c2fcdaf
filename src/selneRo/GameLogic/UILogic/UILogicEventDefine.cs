/*
 * Defines the event ids that code passes to UILogicManager when adding listeners and raising
 * events; HttpTextureManager, for one, listens on the download-result entry. The first block lists
 * each distinct event, and each entry there without an initializer takes the value one above the
 * entry before it. The second block gives alias names, each set equal to an entry in the first
 * block by name. An alias is the same constant as its target, so listening or raising under either
 * name uses one id. The enum holds no state and no methods; it only fixes which name maps to which
 * number.
 */
using xGameUtility;
using UnityEngine;

namespace selneRo.GameLogic.UILogic
{
    /// <summary>
    /// Event ids used with UILogicManager. Values come from position in the list, so add new
    /// entries at the end to keep existing numbers.
    /// </summary>
    public class UILogicEventDefine
    {
        /// <summary>
        /// The underlying type is int, since none is given. Many values here carry more than one
        /// name, and Enum.ToString or Enum.GetName on such a value returns one of those names
        /// without saying which, so a log line or string key built from an id may show an alias
        /// instead of the plain entry.
        /// </summary>
        public enum EUILogicEvent
        {
            /// <summary>
            /// Numbers start at 0 and go up by 1 for each entry below.
            /// </summary>
            GameState_ChangeState,// 改变游戏状态(InputInfo: GameState枚举类型值  OutputInfo 无)
            /// <summary>
            /// Value 1. GAME_STATE_START_CHANGE and UI_Event_Game_State_Changed are both set to
            /// this entry, so code written against either alias uses this same id.
            /// </summary>
            OnGameStateChanged,//游戏状态改变成功
            /// <summary>
            /// Value 2, also reached through the alias GAME_STATE_ENETER.
            /// </summary>
            GameStateChangeEnd,//游戏状态变换渐变结束
            /// <summary>
            /// Value 3, shared by the aliases EVENT_RECONNECT_SUCCESS, Net_ReconnectGameSuccess and
            /// UI_Event_Login_Success. It is a different id from UILogicEvent_ReConnectGameServer
            /// further down, which has its own number and no alias.
            /// </summary>
            UILogicEvent_ReconnectGameSrvSuccess,// 重连游戏服务器成功(InputInfo: 无  OutputInfo 无)
            UILogicEvent_CharInfoStateEnter,//进入角色信息状态
            UILogicEvent_CharInfoStateExit,//退出角色信息状态
            /// <summary>
            /// Value 6. The alias EVENT_STATE_ENTERED points here, not at
            /// UILogicEvent_CharInfoStateEnter (value 4), so a listener under that alias reacts
            /// only to the social state.
            /// </summary>
            UILogicEvent_SocialStateEnter,//进入社交信息状态
            /// <summary>
            /// Value 7, paired with the alias EVENT_STATE_EXITE in the same way the entry above
            /// pairs with EVENT_STATE_ENTERED.
            /// </summary>
            UILogicEvent_SocialStateExit,//退出社交信息状态
            /// <summary>
            /// Value 8 and no alias. EventConnectToServer, despite its name, is set to
            /// UILogicEvent_ConnectPublicServer, a separate entry lower in the list.
            /// </summary>
            UILogicEvent_ConnectToServer,//连接服务器成功
            /// <summary>
            /// Value 9, also named EventSocketConnectSuccess. Counting from GameState_ChangeState
            /// at 0, this is the tenth plain entry.
            /// </summary>
            UILogicEvent_ConnectSuccess,// 公共网关服务器连接成功(InputInfo:操作的时间类型 true表示 连接成功 false表示连接失败  OutputInfo 无)
            UILogicEvent_ConnectGameSuccess,// 选区服务器连接成功(InputInfo:操作的时间类型 true表示 连接成功 false表示连接失败  OutputInfo 无)
            /// <summary>
            /// Value 11, with four aliases, among them Net_ReconnectionSuccess. Because they are
            /// one constant, a listener added under any of the four is keyed the same as one added
            /// under this name.
            /// </summary>
            UILogicEvent_ConnectCombatSuccess,// 选区战斗服务器连接成功(InputInfo:操作的时间类型 true表示 连接成功 false表示连接失败  OutputInfo 无)
            UILogicEvent_ServerNotifyResult,// 服务器操作返回(InputInfo:服务器操作的类型 服务器操作的时间类型 true表示操作成功 false表示操作失败 OutputInfo 无)
            /// <summary>
            /// Only EventNotifyMessage is set to this entry. The message-box style aliases
            /// (MessageBox, EVENT_show_messagebox and the rest) are set to
            /// UILogicEvent_NotifyMessageCallBack instead, so the two groups never share an id.
            /// </summary>
            UILogicEvent_NotifyMessage,//通知界面提示文字内容
            UILogicEvent_NotifyRegSuccess,// 注册账号返回(InputInfo: 无  OutputInfo 无)
            UILogicEvent_NotifyPublicLoginSuccess,//通知界面登录信息
            /// <summary>
            /// The largest alias group points here: EUILogic_ErrorReport, EVENT_show_messagebox,
            /// EventNotifyMessageCallBack, ILogicEvent_ShowMessagePanel, MessageBox,
            /// ShowMessageColor and UI_Event_Message. Listeners added under any of them are on one
            /// id and receive the same payload object, so each handler has to cope with whatever
            /// shape any of those raisers passes.
            /// </summary>
            UILogicEvent_NotifyMessageCallBack,//消息通知回调 当玩家主动进入界面时,可能会导致有滞后的玩家信息一直没收到. 所以界面打开时需要再主动查询下.
            UILogicEvent_NotifyMessageCheckCallBack,
            UILogicEvent_NotifyMessageOBCallBack,
            /// <summary>
            /// Distinct from UILogicEvent_NotifyServerInfoMsg a few entries down.
            /// EventNotifyServerMessage maps here and EventNofityServerInfoMsg maps there.
            /// </summary>
            UILogicEvent_NotifyServerMessage,//消息通知回调 当玩家主动进入界面时,可能会导致有滞后的玩家信息一直没收到. 所以界面打开时需要再主动查询下.
            UILogicEvent_SelectHeroSuccess,// 开始选择英雄(InputInfo: 无  OutputInfo 无)        
            UILogicEvent_NotifyChallengeList,// 战役战斗排位列表返回(InputInfo: 无  OutputInfo 无)        
            /// <summary>
            /// Four aliases share this id, including EUILogicEvent_Msg_PLAYER_STATUS and
            /// NotifyPlayerStatus.
            /// </summary>
            UILogicEvent_NotifyPlayerState,// 玩家状态返回(InputInfo: 无  OutputInfo 无)
            UILogicEvent_NotifyCreatePlayerResult,// 创建角色(InputInfo: 无  OutputInfo 无)
            UILogicEvent_NotifyGetRandAccount,// 获取随机账号成功(InputInfo: 获得账号名字符串  OutputInfo 无)
            UILogicEvent_NotifyServerInfoMsg,// 得到服务器消息(InputInfo: 无  OutputInfo 无)
            UILogicEvent_NotifyOffLinePveInfoReportSuc,// 得到离线挂机战斗消息(InputInfo: 无  OutputInfo 无)
            UILogicEvent_GetRankRewardAck,// 获取限时排名奖励结果(InputInfo: 无  OutputInfo 无)
            UILogicEvent_RankRewardRemainTimeNotify,// 得到领取排名奖励剩余时间(InputInfo: 无  OutputInfo 无)
            UILogicEvent_NotifyStrengthenResult,// 强化装备返回(InputInfo: 无  OutputInfo 无)
            UILogicEvent_NotifyWashResult,// 洗练返回(InputInfo: 无  OutputInfo 无)
            UILogicEvent_NotifyWashExchangeResult,// 洗练交换装备返回(InputInfo: 无  OutputInfo 无)
            UILogicEvent_NotifyMissionsUpdated,// 任务刷新返回(InputInfo: 无  OutputInfo 无)
            UILogicEvent_NotifyGetMissionRewardResult,// 领取任务奖励返回(InputInfo: 无  OutputInfo 无)
            /// <summary>
            /// Has no alias and no entry-specific comment; it is numbered like every other plain
            /// entry by its position.
            /// </summary>
            UILogicEvent_NotifyGetMail,
            UILogicEvent_NotifySearchListUpdated,// 查找玩家返回(InputInfo: 无  OutputInfo 无)
            UILogicEvent_NotifyAddFriendResult,// 添加好友返回(InputInfo: 无  OutputInfo 无)
            UILogicEvent_NotifyDeleteFriendResult,// 删除好友返回(InputInfo: 无  OutputInfo 无)
            UILogicEvent_NotifyDeleteFriend, ///对方删除自己
            UILogicEvent_NotifyFriendStatusUpdated,/// 通知好友状态变化
            /// <summary>
            /// No alias points at this entry. EUILE_GetFriendList and OnGetFriendList are set to
            /// UILogicEvent_NotifyFriendListUpdated on the next line, so code using those names
            /// does not share this id.
            /// </summary>
            UILogicEvent_NotifyGetFriendList,// 获得好友列表返回(InputInfo: 无  OutputInfo 无)
            UILogicEvent_NotifyFriendListUpdated,// 好友状态更新返回(InputInfo: 无  OutputInfo 无)
            UILogicEvent_NotifyApplyListUpdated,// 好友申请列表刷新(InputInfo: 无  OutputInfo 无)
            UILogicEvent_NotifyAgreeApplyResult,// 好友申请列表刷新(InputInfo: 无  OutputInfo 无)
            UILogicEvent_NotifyRefuseApplyResult,// 好友申请列表刷新(InputInfo: 无  OutputInfo 无)
            /// <summary>
            /// Reached through the alias EUILogic_SC_RemoveFriendSuccess.
            /// </summary>
            UILogicEvent_NotifyRemoveApply,// 好友列表刷新(InputInfo: 无  OutputInfo 无)
            UILogicEvent_NotifyBagPage,// 背包列表刷新(InputInfo: 无  OutputInfo 无)
            UILogicEvent_NotifyOpenBoxContents,// 开创中宝箱奖励返回(InputInfo: 无  OutputInfo 无)
            UILogicEvent_NotifySellDepotItemResult,// 出售道具返回(InputInfo: 无  OutputInfo 无)
            UILogicEvent_NotifyRequestCombatResult,// 请求战斗返回(InputInfo: 无  OutputInfo 无)
            UILogicEvent_NotifyCancelCombatMacth,// 取消匹配(InputInfo: 无  OutputInfo 无)
            UILogicEvent_NotifyCombatMacthSuccess,// 匹配成功(InputInfo: 无  OutputInfo 无)
            UILogicEvent_NotifyRoomEvent,// 对手加入/离开房间事件(InputInfo: 无  OutputInfo 无)
            UILogicEvent_NotifyFriendChatMessage,// 当前角色收到对方留言
            UILogicEvent_NotifyChallengeSearchResult,
            UILogicEvent_NotifyRecommendEquipment,// 得到推荐装备的消息通知
            UILogicEvent_NotifyRcmdDiamondEquipment,// 得到推荐进阶/钻石装备的消息通知
            UILogicEvent_NotifyJoinToGprsResult,
            UILogicEvent_NotifyResearch,
            /// <summary>
            /// Four result aliases point here, among them UpdateSummonerIconResult. The shorter
            /// alias UpdateSummonerIcon is set to UILogicEvent_RequestUpdateSummonerIcon instead,
            /// so the two similar names are two different ids.
            /// </summary>
            UILogicEvent_NotifyUpdateSummonerIcon,// 更新召唤师的头像
            UILogicEvent_NotifyPartnerSelectHero,// 好友选择了英雄之后，通知去房间界面，显示好友正在进入的头像
            UILogicEvent_NotifyPVPSelectHeroResult,// 选择英雄的消息-包含个人请求，好友请求
            UILogicEvent_NotifyServerCloseInfo,// 停服消息-5min
            UILogicEvent_NotifyPVPPartnerInfo,// PVP好友的消息
            UILogicEvent_NotifyPVPSelectHeroConfirmResult,// 个人选择英雄确定按钮点击的消息
            UILogicEvent_NotifyDailyRewardGotResult,// 个人领取每日奖励的消息
            UILogicEvent_NotifyChangeNameResult,// 修改名字的结果
            UILogicEvent_NotifyChangeCountryIDResult,// 修改国家图标结果
            UILogicEvent_NotifyChangeLanguageTypeResult,// 修改语言类型结果
            UILogicEvent_NotifyBuyPowerResult,// 购买体力结果
            UILogicEvent_NotifyGetBattleAwardResult,// 只为挑战结果
            UILogicEvent_NotifyTeachLoadGetUserInfo,// 新手引导读取个人信息
            UILogicEvent_NotifySelfSelectBanHero,// 自己需要选择BAN 通知UI显示面板 //有自己BAN的英雄选择 隐藏自己面板 显示可以ban
            UILogicEvent_NotifyBannedHero,// 禁用英雄选择完毕
            UILogicEvent_NotifyOthersSelectHero,// 其它玩家选择
            UILogicEvent_NotifyApplySwapHeroResult,// 申请交换英雄结果
            UILogicEvent_NotifyDealSwapHeroResult,// 处理交换英雄结果
            UILogicEvent_NotifySwapHeroResult,// 交换英雄结果
            UILogicEvent_NotifyUserBattleInfo,// 显示玩家信息 
            UILogicEvent_NotifyUserNewBattleInfo,// 显示玩家新的信息
            UILogicEvent_NotifyUserNewBattleData,// 更新玩家的数据
            /// <summary>
            /// Both GroupIsInvited and RESPONSE_FRIEND are set to this entry, while
            /// RESPONSE_FRIEND_INVITE is set to the next one,
            /// UILogicEvent_NotifyDelInviteGroupInfo.
            /// </summary>
            UILogicEvent_NotifyInviteGroupInfo,// 添加邀请队伍
            UILogicEvent_NotifyDelInviteGroupInfo,// 删除邀请队伍
            UILogicEvent_NotifyInviteGroupResult,// 发起组队邀请返回
            /// <summary>
            /// Three aliases share this id: EVENT_group_invite_result, EventResponseInviteRes and
            /// RESPONSE_PK.
            /// </summary>
            UILogicEvent_NotifyResponseInviteResult,// 发起玩家响应邀请信息返回
            UILogicEvent_NotifyInTeamPlayerInfo,// 通知组队玩家信息
            UILogicEvent_NotifyResponseInviteError,
            UILogicEvent_NotifyExitGroupResult,// 退出组队返回
            UILogicEvent_NotifyGroupReadyResult,// 组队准备返回
            UILogicEvent_NotifyGroupStartResult,// 组队开始返回
            UILogicEvent_NotifyGroupKickResult,// 组队踢人返回
            UILogicEvent_NotifyGroupExitMatch,// 通知退出队伍
            UILogicEvent_NotifyConfirmSelHeroAllResult,// 确定选择英雄返回
            /// <summary>
            /// Its alias is EVENT_SWEEP_ADDFRIEND_RESULT; the similar EVENT_SWEEP_ADDFRIEND is set
            /// to the request entry UILogicEvent_RequestSweepAddFriend.
            /// </summary>
            UILogicEvent_NotifySweepAddFriendResult,// 添加好友结果
            /// <summary>
            /// Raised with the HttpManager as its payload. HttpTextureManager listens to this one.
            /// </summary>
            UILogicEvent_NotifyHttpDownloadResult,// http资源下载返回
            UILogicEvent_NotifyPVPRelogin,// 进pvp的组队界面
            /// <summary>
            /// One of three separate logout-related ids, with UILogicEvent_NotifyLoginOut and
            /// UILogicEvent_RequestLogout. EventNotifyUserLogout maps here, EventNotifyLoginOut
            /// maps to the second, and the request has no alias.
            /// </summary>
            UILogicEvent_NotifyUserLogout,// 异地登录-通知退出
            UILogicEvent_NotifySuggestDataUpdated,///使用建议数据更新了
            UILogicEvent_NotifyLoginFinished,///登录验证完成
            UILogicEvent_NotifySuggestCommitSuccess,///使用建议提交完成
            UILogicEvent_NotifyActiveResult,//激活码领取返回
            /// <summary>
            /// EVENT_RRESH_ENMY_NUMBER and EVNET_SHOW_ALARM_JOY_STICK both map here. The other
            /// alarm names, BattleUI_AlarmPosition and RequestUseAlarm, map to
            /// UILogicEvent_UpdateBattleMapAlarmJoyStick, which is a different id.
            /// </summary>
            UILogicEvent_NotifyActiveBattleMap,//开启地图警示标记（界面）
            UILogicEvent_NotifyMiniMapWarn,//改变地图警示点(界面)
            /// <summary>
            /// Shared by EVENT_JOYSTICK_MOVING and On_SkillMove.
            /// </summary>
            UILogicEvent_NotifyJoyStickMove,//通知移动摇杆消息处理
            UILogicEvent_NotifyEquipInscriptionSuccess,//通知铭文镶嵌UI界面
            UILogicEvent_NotifyFusionInscriptionSuccess,//通知铭文融合UI界面
            UILogicEvent_NotifyPolishInscriptionSuccess,//通知铭文打磨UI界面
            UILogicEvent_NotifyGotActivationGift,//领取激活礼包的通知
            UILogicEvent_NotifyTreasureFreeTime,/// 即时通知有宝箱能免费开启
            UILogicEvent_NotifyTreasureRaffleResult,/// 开宝箱返回
            UILogicEvent_NotifyChargeAwardResult,// 领取首充礼包返回
            UILogicEvent_NotifyChargeAwardState,// 刷新领取首充礼包的状态
            /// <summary>
            /// Five aliases share this id, including CLIENT_STATE_MESSAGE and
            /// ShowMessageBox_ForChargeError, so a listener added under any of them is keyed the
            /// same as one added for the charge jump.
            /// </summary>
            UILogicEvent_NotifyQuickJumpCharge,// 快速跳转到充值界面
            UILogicEvent_NotifyLoginOut,// 退出登录返回
            UILogicEvent_NotifyActiveCapitulate,//投降发起的通知
            UILogicEvent_NotifyCapitulateVote,//投降投票的通知
            UILogicEvent_NotifyUserRankType,// 排位期间，玩家的信息
            UILogicEvent_NotifyActiveFreeEquip,// 激活免费装备返回
            UILogicEvent_NotifyChangeFreeEquip, ////! 改变了免费装备，传奇装备通知
            UILogicEvent_NotifyGetFreeEquip,

            /// <summary>
            /// Its alias is EVENT_BATTLE_REPORT_TIPS. UILogicEvent_NotifyCommonBattleTips below is
            /// a separate id with no alias.
            /// </summary>
            UILogicEvent_NotifyBattleTips,////界面浮动消息通知

            UILogicEvent_NotifyBattleNotice, ///战场及时提示

            UILogicEvent_NotifyGodDragonBirth, ///五级神龙
            UILogicEvent_NotifyGodDragonDamage, ///神龙伤害

            UILogicEvent_NotifyCommonBattleTips,

            UILogicEvent_NotifyBossBornTime,

            UILogicEvent_NotifyYYBPrePurchaseProductSuc,///应用宝预购成功获得订单信息
            UILogicEvent_NotifyCreateCorpsResult,//创建军团返回
            UILogicEvent_NotifyJoinCorpsResult,//加入军团返回
            UILogicEvent_NotifySearchCorpsResult,//获得军团列表返回
            UILogicEvent_NotifyModifyCorpsInfoResult,//修改军团信息返回
            UILogicEvent_NotifyModifyMemberStatusResult,///修改军团成员状态返回
            UILogicEvent_NotifyKickMemberResult,///踢出军团成员返回
            UILogicEvent_NotifyRemoveMember,///从军团删除了一个成员的通知信息
            UILogicEvent_NotifyDisbandCorps,
            UILogicEvent_NotifyDealCorpsApplyResult,
            UILogicEvent_NotifyBuyTianTiTicketResult,
            /// <summary>
            /// A different id from UILogicEvent_Notify_CorpsLeagueCheckResult right after it; the
            /// two names differ in more than the underscore.
            /// </summary>
            UILogicEvent_NotifyLeagueCheckResult,
            /// <summary>
            /// The only entry with an extra underscore after Notify. Callers use this exact name.
            /// </summary>
            UILogicEvent_Notify_CorpsLeagueCheckResult,
            UILogicEvent_NotifyDealInviteLeagueMatchResult,
            UILogicEvent_NotifyDownloadNewSplash,//下载闪屏更新
            UILogicEvent_NotifyOffsetTimeZoneChanged,///服务器时区更新了——即合服时异地
            UILogicEvent_NotifyBPChatMessageResult,
            UILogicEvent_NotifyGainLuckyPackage,///领取幸运礼包的返回结果
            UILogicEvent_NotifyOBGameState,

            UILogicEvent_NotifyDayFresh,

            /// <summary>
            /// Separate from UILogicEvent_TeachStep further down; the two share no alias.
            /// </summary>
            UILogicEvent_NotifyTeachStep,///通知新手引导执行指定步骤
            UILogicEvent_NotifyOverlapPropExchange, ///叠加道具兑换
            UILogicEvent_NotifyAcquireProp,//获得道具
            /// <summary>
            /// The request for a random account. The reply is the separate id
            /// UILogicEvent_NotifyGetRandAccount, reached through EventNofityGetRandAccount.
            /// </summary>
            UILogicEvent_RequestRandAccount,// 请求获得随机账号的操作(InputInfo: 无  OutputInfo:获得的 随机账号)
            /// <summary>
            /// Shared by EUILogicEvent_GameStartLoadMode and ModeMatch.
            /// </summary>
            UILogicEvent_RequestJoinCombat,
            UILogicEvent_RequestCancelCombatMatch,
            UILogicEvent_RequestCheckConnect,// 检测是否成功连接上公共网关服务器(InputInfo: 无  OutputInfo : 返回true 表示是成功连接   false表示失败)
            /// <summary>
            /// Shared by AccountLogin, EventLoginGSReConnect and UILogicEvt_ReqLogin. The alias
            /// EventLogin is set to UILogicEvent_RequestLoginChannel on the next line, not here.
            /// </summary>
            UILogicEvent_RequestLogin,// 请求登录(InputInfo: 无  OutputInfo 无)
            UILogicEvent_RequestLoginChannel,

            UILogicEvent_RequestYYBLoginUserInfo,
            UILogicEvent_RequestYYBPrePurchaseProduct,////请求预购应用宝钻石商品
            UILogicEvent_RequestYYBPaySuc,

            UILogicEvent_RequestSelectServer,// 请求选择游戏服务器(InputInfo: 无  OutputInfo 无)
            UILogicEvent_RequestRegister,// 请求注册账号(InputInfo:注册账号类型,注册账号名,注册密码  OutputInfo 无)
            UILogicEvent_RequestLogout,
            UILogicEvent_RequestRankBattle,// 请求参加(InputInfo: 无  OutputInfo 无)
            UILogicEvent_RequestCreatePlayer,// 请求创建角色(InputInfo: 无  OutputInfo 无)
            UILogicEvent_RequestConfirmSelectHero,// 请求确认选择英雄(InputInfo: 无  OutputInfo 无)
            UILogicEvent_RequestHeroEquipProp,// 请求英雄装备道具(InputInfo: 无  OutputInfo 无)
            UILogicEvent_RequestPVEBattleEnd,// 请求离线挂机战斗报告(InputInfo: 无  OutputInfo 无)
            UILogicEvent_RequestSellItemInDepot,// 请求出售装备(InputInfo: 无  OutputInfo 无)
            UILogicEvent_RequestUpdateRankRewardTime,// 请求更新得到排名奖励剩余时间(InputInfo: 无  OutputInfo 无)
            UILogicEvent_RequestGetRankReward,
            UILogicEvent_AddUILog,
            UILogicEvent_RequestStrengthenProp,// 强化装备(InputInfo: 无  OutputInfo 无)
            UILogicEvent_Wash_RequestNormalWash,// 普通洗练(InputInfo: 无  OutputInfo 无)
            UILogicEvent_Wash_RequestSeniorWash,// 高级洗练(InputInfo: 无  OutputInfo 无)
            UILogicEvent_Wash_RequestExchange,// 请求进行洗练交换(InputInfo: 无  OutputInfo 无)
            UILogicEvent_Wash_RequestCancelExchange,
            UILogicEvent_RequestUpdateMasterMissions,//请求刷新主线任务（玩家点刷新按钮时发送）
            UILogicEvent_RequestGetMissionReward,// 请求领取任务奖励(InputInfo: 无  OutputInfo 无)
            UILogicEvent_RequestSearchPlayer,// 请求搜寻玩家(InputInfo: 无  OutputInfo 无)
            UILogicEvent_RequestAddFriend,// 请求添加好友(InputInfo: 无  OutputInfo 无)
            UILogicEvent_RequestDeleteFriend,// 请求删除好友(InputInfo: 无  OutputInfo 无)
            UILogicEvent_RequestFriendList,// 请求好友列表(InputInfo: 无  OutputInfo 无)
            UILogicEvent_RequestApplyList,// 请求好友申请列表(InputInfo: 无  OutputInfo 无)
            UILogicEvent_RequestAgreeApply,// 请求同意好友申请(InputInfo: 无  OutputInfo 无)
            UILogicEvent_RequestRefuseApply,// 请求拒绝好友申请(InputInfo: 无  OutputInfo 无)
            UILogicEvent_RequestJoinToGprs,//加入房间
            UILogicEvent_RequestQuitGprs,
            UILogicEvent_RequestReSearch,
            UILogicEvent_RequestUpdateSummonerIcon,//请求更新头像
            UILogicEvent_RequestChangeName, ///修改名字
            UILogicEvent_RequestContryFlag, ///修改  国家是否隐藏
            UILogicEvent_RequestLanguageType,//切换语言
            UILogicEvent_RequestInviteGroup,// 邀请其他玩家组队(InputInfo: 无  OutputInfo 无)
            UILogicEvent_RequestResponseInvite,// 响应邀请(InputInfo: 无  OutputInfo 无)
            UILogicEvent_RequestExitGroup,// 小队退出(InputInfo: 无  OutputInfo 无)
            /// <summary>
            /// Its alias is EVENT_request_group_ready. EVENT_start_group_ready is set to the
            /// group-start entry that follows, not to this one.
            /// </summary>
            UILogicEvent_RequestGroupReady,// 队员准备(队长/非队长都可发起)(InputInfo: 无  OutputInfo 无)
            /// <summary>
            /// Spelled "Evnet". Callers use this exact name.
            /// </summary>
            UILogicEvnet_RequestGroupStart,// 小队开始战斗(队长才可以发起)(InputInfo: 无  OutputInfo 无)
            UILogicEvent_RequestGroupKick,// 队长踢队员操作(InputInfo: 无  OutputInfo 无)
            UILogicEvent_RequestGroupExitMatch,// 请求组队中退出队伍
            UILogicEvent_RequestSetCurSkin,
            UILogicEvent_RequestSweepAddFriend, /// 申请添加对手为好友
            UILogicEvent_RequestGameActive, /// 激活码领取
            UILogicEvent_RequestGameServerLogin, /// 通知游戏服务器登录
            UILogicEvent_RequestCombatServerLogin, ///战斗服务器登录
            UILogicEvent_RequestPublicGate, ///请求得到公共网关信息
            /// <summary>
            /// EventConnectToServer maps here. UILogicEvent_ConnectGameServer, the next entry, has
            /// no alias, and is a different id from UILogicEvent_ConnectGameSuccess near the top.
            /// </summary>
            UILogicEvent_ConnectPublicServer, ////连接公共服务器
            UILogicEvent_ConnectGameServer, /// 连接游戏服务器
            UILogicEvent_ConnectCombatServer, ///连接战斗服务器
            UILogicEvent_UIRequest,/// UI请求功能执行       
            UILogicEvent_GMRequest,/// GM执行
            UILogicEvent_STATRequest,///统计测试
            /// <summary>
            /// One of three timeout ids, with UILogicEvent_CombatTimeOut and
            /// UILogicEvent_GameTimeOut. NetWorkConnectCheckTimeOut maps here,
            /// NetWorkCombatConnectTimeOut to the combat one and NetWorkConnectTimeOut to the game
            /// one.
            /// </summary>
            LogicEvent_TimeOut,/// 连接超时
            /// <summary>
            /// Seven aliases share this id, covering both the combat socket and the game socket, so
            /// the id alone does not tell a handler which connection dropped; only the payload can.
            /// </summary>
            LogicEvent_Disconnect,/// 断开连接
            UILogicEvent_TeachStep,///通知进入新手教学步骤
            /// <summary>
            /// Spelled "Frist". Callers use this exact name.
            /// </summary>
            LoginFrist_SendServer,///请求第一次登陆平台数据转发到GS
            UILogicEvent_TeachReward,

            UILogicEvent_RequestMiniMapWarn,/// 向地图发送警示点
            /// <summary>
            /// Reached through BattleUI_AlarmPosition and RequestUseAlarm.
            /// </summary>
            UILogicEvent_UpdateBattleMapAlarmJoyStick,
            UILogicEvent_ConfirmMiniMapWarnPosition,

            UILogicEvent_SendCombatHeart,///战斗服务器心跳发送
            UILogicEvent_RevCombatHeart,///战斗服务器心跳接收

            UILogicEvent_CombatTimeOut,///战斗服务器超时
            /// <summary>
            /// Also reached through UI_Event_CharReconnect as well as NetWorkConnectTimeOut.
            /// </summary>
            UILogicEvent_GameTimeOut,///普通服务器超时

            UILogicEvent_TeachLevelEnd,///通知关闭新手教学副本

            UILogicEvent_BattleReport,///战报生成

            /// <summary>
            /// Separate from UILogicEvent_SendAppStar a few entries down. The alias
            /// EventNotifyGotoAppStar maps here only.
            /// </summary>
            UILogicEvent_AppStar,
            UILogicEvent_BuyTianTiTicket,
            UILogicEvent_RequestStore,
            UILogicEvent_NotifyUserData,///得到游戏服务器的消息，得到user的cache信息
            UILogicEvent_NotifyGetHisCorpsMsgSuc,///得到军团历史记录的结果
            UILogicEvent_ReqShareSuccess,///通知服务器进行分享的结果
            UILogicEvent_WeChatShareResult,///微信分享的返回
            UILogicEvent_SendAppStar,///编辑评级或反馈
            /// <summary>
            /// Separate from UILogicEvent_ReconnectGameSrvSuccess (value 3); none of the reconnect
            /// aliases point at this entry.
            /// </summary>
            UILogicEvent_ReConnectGameServer, // 重连游戏服务器成功(InputInfo: 无  OutputInfo 无)
            UILogicEvent_RequestApplySwapHero, // 申请交换英雄(InputInfo: 无  OutputInfo 无)
            UILogicEvent_RequestDealSwapHero, // 处理交换英雄(InputInfo: 无  OutputInfo 无)
            UILogicEvent_RequestTeamHeroList, // 交换英雄列表(InputInfo: 无  OutputInfo 无)
            UILogicEvent_RequestChatMessage,// 预设消息快捷发送
            UILogicEvent_RequestCheckCombatStart,
            UILogicEvent_RequestGainLuckyPackage,///通知服务器领取幸运礼包
            UILogicEvent_TickOffByServer,//收到账号被踢下线的通知
            UILogicEvent_RequestOBGameState,
            UILogicEvent_InitPrepareBattleDataFinsh,
            UILogicEvent_InitPrepareBattleRankDataFinsh,
            UILogicEvent_UpdatePrepareBattleDataFinsh,
            UILogicEvent_SwitchPrepareShopType,
            UILogicEvent_NotifyCloudStoreInfo,
            UILogicEvent_NotifyCloudStoreBuy,
            UILogicEvent_NotifyCloudDetailInfo,
            UILogicEvent_NotifyCloudBuyList,
            UILogicEvent_NotifyCloudAwardList,
            UILogicEvent_NotifyUpdateWeaponAttribute,
            UILogicEvent_NotifyCurrentLookGameCount,
            UILogicEvent_NotifyShowPreBattle,
            UILogicEvent_NotifyRefreshPreBattle,
            UILogicEvent_RequestPreBattlePrepare,
            UILogicEvent_NotifyPreBattlePrepare,
            UILogicEvent_NotifyHidePreBattle,
            /// <summary>
            /// Newest entry. New events go after it.
            /// </summary>
            UILogicEvent_RequestCancelGoOnMacth,
            CombatReEnter,
            EVENT_CHANGE_COMMON_PROPERTY,
            /// <summary>
            /// The last plain entry. A new plain entry belongs after this line and before the alias
            /// block, so it takes the next number and no alias shifts. Inserting one earlier
            /// renumbers every plain entry after it, though aliases still follow their targets
            /// because they are set by name.
            /// </summary>
            EVENT_RESET_GAME,

            // The screens name the events above in other spellings; each is the same event.
            EventChagneState = GameState_ChangeState,
            GAME_STATE_START_CHANGE = OnGameStateChanged,
            UI_Event_Game_State_Changed = OnGameStateChanged,
            GAME_STATE_ENETER = GameStateChangeEnd,
            EVENT_RECONNECT_SUCCESS = UILogicEvent_ReconnectGameSrvSuccess,
            Net_ReconnectGameSuccess = UILogicEvent_ReconnectGameSrvSuccess,
            UI_Event_Login_Success = UILogicEvent_ReconnectGameSrvSuccess,
            EVENT_STATE_ENTERED = UILogicEvent_SocialStateEnter,
            EVENT_STATE_EXITE = UILogicEvent_SocialStateExit,
            EventSocketConnectSuccess = UILogicEvent_ConnectSuccess,
            ConnectGameSuccess = UILogicEvent_ConnectGameSuccess,
            EventSocketConnectGSSuccess = UILogicEvent_ConnectGameSuccess,
            EUILogicEvent_Notify_CombatSocketConnectSuccess = UILogicEvent_ConnectCombatSuccess,
            E_CONNECT_COMBATSERVER_SUCCESS = UILogicEvent_ConnectCombatSuccess,
            EventCombatSocketConnectSuccess = UILogicEvent_ConnectCombatSuccess,
            Net_ReconnectionSuccess = UILogicEvent_ConnectCombatSuccess,
            EventNotifyMessage = UILogicEvent_NotifyMessage,
            EVENT_login_result = UILogicEvent_NotifyPublicLoginSuccess,
            PublicLoginSuc = UILogicEvent_NotifyPublicLoginSuccess,
            UILogicEvt_PublicSucceedUserLogovSuccess = UILogicEvent_NotifyPublicLoginSuccess,
            EUILogic_ErrorReport = UILogicEvent_NotifyMessageCallBack,
            EVENT_show_messagebox = UILogicEvent_NotifyMessageCallBack,
            EventNotifyMessageCallBack = UILogicEvent_NotifyMessageCallBack,
            ILogicEvent_ShowMessagePanel = UILogicEvent_NotifyMessageCallBack,
            MessageBox = UILogicEvent_NotifyMessageCallBack,
            ShowMessageColor = UILogicEvent_NotifyMessageCallBack,
            UI_Event_Message = UILogicEvent_NotifyMessageCallBack,
            EventNotifyServerMessage = UILogicEvent_NotifyServerMessage,
            EUILogicEvent__SelectedHeroSuccess = UILogicEvent_SelectHeroSuccess,
            EUILogic_OnSelectedHeroSuccess = UILogicEvent_SelectHeroSuccess,
            EventNotifySelectHeroSuccess = UILogicEvent_SelectHeroSuccess,
            ILogicEvent_PveSELECT_HERO_CONFIRM_RESULT = UILogicEvent_SelectHeroSuccess,
            EUILogicEvent_Msg_PLAYER_STATUS = UILogicEvent_NotifyPlayerState,
            EUILogic_NotifyPlayerStatus = UILogicEvent_NotifyPlayerState,
            EventNotifyPlayerStatus = UILogicEvent_NotifyPlayerState,
            NotifyPlayerStatus = UILogicEvent_NotifyPlayerState,
            /// <summary>
            /// CreatPlayerResult and EventNotifyCreatPlayerResult map to the result entry, while
            /// CreatPlayer further down maps to the request UILogicEvent_RequestCreatePlayer.
            /// </summary>
            CreatPlayerResult = UILogicEvent_NotifyCreatePlayerResult,
            EventNotifyCreatPlayerResult = UILogicEvent_NotifyCreatePlayerResult,
            EventNofityGetRandAccount = UILogicEvent_NotifyGetRandAccount,
            EventNofityServerInfoMsg = UILogicEvent_NotifyServerInfoMsg,
            EventGetRankRewardAck = UILogicEvent_GetRankRewardAck,
            EVENT_SEARCHLISTUPDATE = UILogicEvent_NotifySearchListUpdated,
            EVENT_SEARCHLIST_UPDATED = UILogicEvent_NotifySearchListUpdated,
            EVENT_ADDFRIEND_RESULT = UILogicEvent_NotifyAddFriendResult,
            EVENT_SEARCH_ADDFRIENDRESULT = UILogicEvent_NotifyAddFriendResult,
            NotifyAddFriendResult = UILogicEvent_NotifyAddFriendResult,
            AckDeleteFriendResult = UILogicEvent_NotifyDeleteFriendResult,
            EVENT_DELETE_FRIEND_RESULT = UILogicEvent_NotifyDeleteFriendResult,
            OnDeleteFriend = UILogicEvent_NotifyDeleteFriend,
            /// <summary>
            /// EUILE_GetFriendList and OnGetFriendList join EVENT_FRIENDLIST_UPDATED on the
            /// updated-list id, not on UILogicEvent_NotifyGetFriendList.
            /// </summary>
            EUILE_GetFriendList = UILogicEvent_NotifyFriendListUpdated,
            EVENT_FRIENDLIST_UPDATED = UILogicEvent_NotifyFriendListUpdated,
            OnGetFriendList = UILogicEvent_NotifyFriendListUpdated,
            EUILogic_SC_GetApplyFriend = UILogicEvent_NotifyApplyListUpdated,
            EVENT_APPLYLIST_UPDATED = UILogicEvent_NotifyApplyListUpdated,
            EUILogic_SC_ConfirmFriend = UILogicEvent_NotifyAgreeApplyResult,
            EVENT_AGREE_APPLY_RESULT = UILogicEvent_NotifyAgreeApplyResult,
            EUILogic_SC_DenyFriend = UILogicEvent_NotifyRefuseApplyResult,
            EVENT_REFUSE_APPLY_RESULT = UILogicEvent_NotifyRefuseApplyResult,
            EUILogic_SC_RemoveFriendSuccess = UILogicEvent_NotifyRemoveApply,
            EventRequestCombatRes = UILogicEvent_NotifyRequestCombatResult,
            ILogicEvent_RequestCombatResult = UILogicEvent_NotifyRequestCombatResult,
            RequestCombatResult = UILogicEvent_NotifyRequestCombatResult,
            UI_Event_Notify_Match_Result = UILogicEvent_NotifyRequestCombatResult,
            EUILogicEvent_CancelCombatMatch = UILogicEvent_NotifyCancelCombatMacth,
            UpdateRecommendEquipment = UILogicEvent_NotifyRecommendEquipment,
            UpdateRecommendDiamondEquipment = UILogicEvent_NotifyRcmdDiamondEquipment,
            NotifyJoinToGprs = UILogicEvent_NotifyJoinToGprsResult,
            NotifyResearch = UILogicEvent_NotifyResearch,
            EventNofityUpdateSummonerIconResult = UILogicEvent_NotifyUpdateSummonerIcon,
            SendUpdateSummonerIconResult = UILogicEvent_NotifyUpdateSummonerIcon,
            UI_Event_Update_SummonerIcon_Result = UILogicEvent_NotifyUpdateSummonerIcon,
            UpdateSummonerIconResult = UILogicEvent_NotifyUpdateSummonerIcon,
            EUILogic_NotifyPartnerSelectHero = UILogicEvent_NotifyPartnerSelectHero,
            ILogicEvent_REQUEST_SELECT_HERO_RESULT = UILogicEvent_NotifyPVPSelectHeroResult,
            EventNotifyServerCloseInfo = UILogicEvent_NotifyServerCloseInfo,
            ILogicEvent_SELECT_HERO_CONFIRM_RESULT = UILogicEvent_NotifyPVPSelectHeroConfirmResult,
            Event_Notify_ChangeName_Result = UILogicEvent_NotifyChangeNameResult,
            NotifyChangeNameResult = UILogicEvent_NotifyChangeNameResult,
            LOGIC_EVENT_BATTLE_GETAWARD = UILogicEvent_NotifyGetBattleAwardResult,
            UILogicEvent_WealthSystem_GetAward_Battle = UILogicEvent_NotifyGetBattleAwardResult,
            EUILE_CharBattleInfo = UILogicEvent_NotifyUserBattleInfo,
            GroupIsInvited = UILogicEvent_NotifyInviteGroupInfo,
            RESPONSE_FRIEND = UILogicEvent_NotifyInviteGroupInfo,
            RESPONSE_FRIEND_INVITE = UILogicEvent_NotifyDelInviteGroupInfo,
            EVENT_group_invite_result = UILogicEvent_NotifyResponseInviteResult,
            EventResponseInviteRes = UILogicEvent_NotifyResponseInviteResult,
            RESPONSE_PK = UILogicEvent_NotifyResponseInviteResult,
            EVENT_notify_team_member = UILogicEvent_NotifyInTeamPlayerInfo,
            RESPONSE_INVITE_ERROR = UILogicEvent_NotifyResponseInviteError,
            EVENT_groupexit_result = UILogicEvent_NotifyExitGroupResult,
            EVENT_notify_ready_result = UILogicEvent_NotifyGroupReadyResult,
            EVENT_group_start_result = UILogicEvent_NotifyGroupStartResult,
            EVENT_notify_group_kick = UILogicEvent_NotifyGroupKickResult,
            EUILogicEvent_Notify_Group_Exit_Match = UILogicEvent_NotifyGroupExitMatch,
            EUILogic_NotifyGroupExitMatch = UILogicEvent_NotifyGroupExitMatch,
            EUILogicEvent_ConfirmSelectHeroResult = UILogicEvent_NotifyConfirmSelHeroAllResult,
            EUILogic_NotifyConfirmSelectHeroResult = UILogicEvent_NotifyConfirmSelHeroAllResult,
            ILogicEvent_PvpSelectAllResult = UILogicEvent_NotifyConfirmSelHeroAllResult,
            EVENT_SWEEP_ADDFRIEND_RESULT = UILogicEvent_NotifySweepAddFriendResult,
            EventNotifyUserLogout = UILogicEvent_NotifyUserLogout,
            NotifyAboutSuggestionData = UILogicEvent_NotifySuggestDataUpdated,
            NotifyAboutSuggestionCommited = UILogicEvent_NotifySuggestCommitSuccess,
            eUILEvent_NotifyActiveResult = UILogicEvent_NotifyActiveResult,
            EVENT_RRESH_ENMY_NUMBER = UILogicEvent_NotifyActiveBattleMap,
            EVNET_SHOW_ALARM_JOY_STICK = UILogicEvent_NotifyActiveBattleMap,
            NOTIFY_ALLY_WARN_POS = UILogicEvent_NotifyMiniMapWarn,
            EVENT_JOYSTICK_MOVING = UILogicEvent_NotifyJoyStickMove,
            On_SkillMove = UILogicEvent_NotifyJoyStickMove,
            GemPage_UpdateEquipInfo = UILogicEvent_NotifyEquipInscriptionSuccess,
            NotifyEquipInscriptionResp = UILogicEvent_NotifyEquipInscriptionSuccess,
            UILogicEvent_NotifyFusionSuccess = UILogicEvent_NotifyFusionInscriptionSuccess,
            EUEID_CONSUME_GEM_POLISH = UILogicEvent_NotifyPolishInscriptionSuccess,
            NotifyActivationGiftResult = UILogicEvent_NotifyGotActivationGift,
            NotifyChargeAwardResult = UILogicEvent_NotifyChargeAwardResult,
            EUILogicEvent_EventChargeRewardStateChanged = UILogicEvent_NotifyChargeAwardState,
            CLIENT_STATE_MESSAGE = UILogicEvent_NotifyQuickJumpCharge,
            EUILogicEvent_LogicShowChargeUI = UILogicEvent_NotifyQuickJumpCharge,
            EventNotifyQuickJumpCharge = UILogicEvent_NotifyQuickJumpCharge,
            ShowMessageBox_ForChargeError = UILogicEvent_NotifyQuickJumpCharge,
            UI_LOGIC_EVENT_CHARGE_JUMP = UILogicEvent_NotifyQuickJumpCharge,
            EventNotifyLoginOut = UILogicEvent_NotifyLoginOut,
            PROPOSE_CAPITULATE_PANEL = UILogicEvent_NotifyActiveCapitulate,
            EVENT_CAPITULATE_VOTE = UILogicEvent_NotifyCapitulateVote,
            EVENT_GameSceneHonorRank_TypeChanged = UILogicEvent_NotifyUserRankType,
            UI_Event_User_Rank_Type = UILogicEvent_NotifyUserRankType,
            FreeEquipReceiveNotice = UILogicEvent_NotifyActiveFreeEquip,
            FreeEquipChangeNotice = UILogicEvent_NotifyChangeFreeEquip,
            FreeEquipGetNotice = UILogicEvent_NotifyGetFreeEquip,
            EVENT_BATTLE_REPORT_TIPS = UILogicEvent_NotifyBattleTips,
            BattleNotice = UILogicEvent_NotifyBattleNotice,
            BattleMap_GodDragonBirth = UILogicEvent_NotifyGodDragonBirth,
            BattleMap_GodDragonDamage = UILogicEvent_NotifyGodDragonDamage,
            /// <summary>
            /// Both aliases of the join-combat request; the cancel request has its own alias
            /// EUILogicEvent_SendCancelMatch.
            /// </summary>
            EUILogicEvent_GameStartLoadMode = UILogicEvent_RequestJoinCombat,
            ModeMatch = UILogicEvent_RequestJoinCombat,
            EUILogicEvent_SendCancelMatch = UILogicEvent_RequestCancelCombatMatch,
            AccountLogin = UILogicEvent_RequestLogin,
            EventLoginGSReConnect = UILogicEvent_RequestLogin,
            UILogicEvt_ReqLogin = UILogicEvent_RequestLogin,
            /// <summary>
            /// EventLogin is the only alias of the channel login request, unlike the three aliases
            /// of UILogicEvent_RequestLogin.
            /// </summary>
            EventLogin = UILogicEvent_RequestLoginChannel,
            EVENT_UI_USER_SELECT_SERVER = UILogicEvent_RequestSelectServer,
            CreatPlayer = UILogicEvent_RequestCreatePlayer,
            ILogicEvent_SELECT_HERO_CONFIRM = UILogicEvent_RequestConfirmSelectHero,
            EventAddLog = UILogicEvent_AddUILog,
            EVENT_BEGINSEARCHACCOUNT = UILogicEvent_RequestSearchPlayer,
            EVENT_SEARCH_PLAYER = UILogicEvent_RequestSearchPlayer,
            ADD_FRIEND_MEMORY = UILogicEvent_RequestAddFriend,
            EVENT_BEGINADDFRIEND = UILogicEvent_RequestAddFriend,
            ReqRequestAddFriend = UILogicEvent_RequestAddFriend,
            RequestAddFriend = UILogicEvent_RequestAddFriend,
            OpenDelFriendDlg = UILogicEvent_RequestDeleteFriend,
            EVENT_ACCEPTADDFRIENDAPPLY = UILogicEvent_RequestAgreeApply,
            EVENT_REFUSEADDFRIENDAPPLY = UILogicEvent_RequestRefuseApply,
            RequestJoinToGprs = UILogicEvent_RequestJoinToGprs,
            RequestQuitGprs = UILogicEvent_RequestQuitGprs,
            RequestResearch = UILogicEvent_RequestReSearch,
            UpdateSummonerIcon = UILogicEvent_RequestUpdateSummonerIcon,
            Event_Request_ChangeName = UILogicEvent_RequestChangeName,
            SendChangeNameRequest = UILogicEvent_RequestChangeName,
            EVENT_request_invite = UILogicEvent_RequestInviteGroup,
            OpenGroupInvite = UILogicEvent_RequestInviteGroup,
            REQUEST_RESPONSE_INVITE = UILogicEvent_RequestResponseInvite,
            /// <summary>
            /// This alias is set to the exit-group request, so using it raises or listens for
            /// exiting a group.
            /// </summary>
            EVENT_LOAD_REAL_GROUP_INVITE_HALL_PANEL = UILogicEvent_RequestExitGroup,
            EVENT_request_group_ready = UILogicEvent_RequestGroupReady,
            /// <summary>
            /// Set to UILogicEvnet_RequestGroupStart, the group start request, not to
            /// UILogicEvent_RequestGroupReady.
            /// </summary>
            EVENT_start_group_ready = UILogicEvnet_RequestGroupStart,
            OnKickGrouped = UILogicEvent_RequestGroupKick,
            EUILogicEvent_SendStopGroupMatch = UILogicEvent_RequestGroupExitMatch,
            EUILogicEvent__HeroSkinSelected = UILogicEvent_RequestSetCurSkin,
            ILogicEvent_RequestChangeHeroSkin = UILogicEvent_RequestSetCurSkin,
            EVENT_SWEEP_ADDFRIEND = UILogicEvent_RequestSweepAddFriend,
            eUILEvent_RequestActiveCode = UILogicEvent_RequestGameActive,
            EventNotifyLoginGSData = UILogicEvent_RequestGameServerLogin,
            EventNotifyLoginCombatServerData = UILogicEvent_RequestCombatServerLogin,
            ServerList_Change = UILogicEvent_RequestPublicGate,
            EventConnectToServer = UILogicEvent_ConnectPublicServer,
            EventConnectToCombatServer = UILogicEvent_ConnectCombatServer,
            GMCommonMessage = UILogicEvent_GMRequest,
            /// <summary>
            /// The five aliases here all share the LogicEvent_TimeOut id, including
            /// EUILogic_NotifyPlayerReconnect and ILogicEvent_RECONNECT_AS_DEFEAT.
            /// </summary>
            EUILogic_NotifyPlayerReconnect = LogicEvent_TimeOut,
            EVENT_LINKSERVERTIMEOUT = LogicEvent_TimeOut,
            ILogicEvent_RECONNECT_AS_DEFEAT = LogicEvent_TimeOut,
            NetWorkConnectCheckTimeOut = LogicEvent_TimeOut,
            UI_Event_ConnectGate_TimeOut = LogicEvent_TimeOut,
            EUILogicEvent_Notify_CombatSocketDisconnect = LogicEvent_Disconnect,
            EUILogicEvent_Notify_GameSocketDisconnect = LogicEvent_Disconnect,
            EUILogic_NotifyPlayerDisconnect = LogicEvent_Disconnect,
            EVENT_LINKSERVERERROR = LogicEvent_Disconnect,
            EventNofitySocketDisconnect = LogicEvent_Disconnect,
            ILogicEvent_SocketDisconnect = LogicEvent_Disconnect,
            UI_Event_Socket_Disconnect = LogicEvent_Disconnect,
            SEND_MEG_ALLY_WARN = UILogicEvent_RequestMiniMapWarn,
            BattleUI_AlarmPosition = UILogicEvent_UpdateBattleMapAlarmJoyStick,
            RequestUseAlarm = UILogicEvent_UpdateBattleMapAlarmJoyStick,
            NOTIFY_CONFIRM_POS = UILogicEvent_ConfirmMiniMapWarnPosition,
            RequestMiniMapAlarm = UILogicEvent_ConfirmMiniMapWarnPosition,
            /// <summary>
            /// The heartbeat send and receive aliases map to two different ids,
            /// UILogicEvent_SendCombatHeart and UILogicEvent_RevCombatHeart.
            /// </summary>
            NetWorkSendCHeart = UILogicEvent_SendCombatHeart,
            NetWorkRecevieCHeart = UILogicEvent_RevCombatHeart,
            E_NOTIFY_HP_TIMEOUT = UILogicEvent_CombatTimeOut,
            NetWorkCombatConnectTimeOut = UILogicEvent_CombatTimeOut,
            NetWorkConnectTimeOut = UILogicEvent_GameTimeOut,
            UI_Event_CharReconnect = UILogicEvent_GameTimeOut,
            /// <summary>
            /// Alias of UILogicEvent_BattleReport, spelled with the same UILogicEvent_ prefix as
            /// the plain entries.
            /// </summary>
            UILogicEvent_BattleEnd_Report = UILogicEvent_BattleReport,
            EventNotifyGotoAppStar = UILogicEvent_AppStar,
            /// <summary>
            /// A plain entry placed after this alias would not follow EVENT_RESET_GAME: it would
            /// take one above UILogicEvent_ReqShareSuccess, which is already the value of
            /// UILogicEvent_WeChatShareResult, and the two would become the same id.
            /// </summary>
            UI_FINISHED_SHARE = UILogicEvent_ReqShareSuccess,
        }
    }
}
