/*
 * Room sub-codes in three bands: 1 to 10 for the RoomSubProtcol_* set, 101 to 122 for room request
 * and notify messages, and 201 to 212 for recordings, observing and tournament info. The values 9,
 * 112–121 and 202 are unused.
 */
namespace selneRo.Project.Assets.Scripts.RemoteScript
{
    /**
     * 房间的子协议码
     */
	enum ERoomSubProtcol
	{
        /// <summary>
        /// RoomSubProtcol_CreateRoom (1) and RequestCreateRoom (103) look alike but are separate
        /// codes. The same holds for the other look-alike pairs across the two sets, such as
        /// JoinRoom (4) and RequestJoinRoom (104).
        /// </summary>
        RoomSubProtcol_CreateRoom = 1,
        RoomSubProtcol_InviteFriend = 2,
        RoomSubProtcol_QuitRoom = 3,
        RoomSubProtcol_JoinRoom = 4,
        RoomSubProtcol_Ready = 5,
        RoomSubProtcol_RoomState = 6,
        RoomSubProtcol_UpdateMember = 7,
        RoomSubProtcol_ChangePos = 8,
        RoomSubProtcol_StartGame = 10,
        // 请求房间列表
        RequestRoomList = 101,
        // 请求查询房间
        RequestSearchRoom = 102,
        // 请求创建房间
        RequestCreateRoom = 103,
        // 请求加入房间
        RequestJoinRoom = 104,
        // 请求邀请玩家
        RequestInviteFriend = 105,
        // 被邀请通知
        NotifyBeInvited = 106,
        // 请求更新准备状态
        RequestReady = 107,
        // 请求退出房间
        RequestQuitRoom = 108,
        // 通知房间状态
        NotifyRoomSeatUpdate = 109,
        // 请求位置更新
        RequestChangePosition = 110,
        // 请求开始游戏
        RequestStartGame = 111,
        // 请求获取语音id
        RequestVoiceRoomID = 122,

        // 请求录像列表
        RequestGameList = 201,
        // 查询观战模式房间
        RequestSearchOBRoom = 203,
        // 请求战斗录像列表
        RequestRecordList = 204,
        // 请求战斗录像查询
        RequestSearchRecord = 205,
        // 请求版本信息
        RequestRecordVersion = 206,
        // 请求观看战斗录像
        RequestWatchRecord = 207,
        // 请求战斗录像查询
        RequestSearchRecordByID = 208,
        // 请求赛季信息
        RequestTourmentInfo = 209,
        // 请求赛季阶段信息
        RequestTourmentStepInfo = 210,
        // 根据战报ID请求战争迷雾，天梯赛，首次通关奖励
        RequestRecordByID = 211,
        // 请求退出观战列表
        RequestQuitLook=212
	}
}
