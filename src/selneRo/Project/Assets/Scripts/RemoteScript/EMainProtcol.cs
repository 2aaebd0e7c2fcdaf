/*
 * Top-level message codes with explicit values, not declared in numeric order (PVP_MAIN_COMMAND is
 * 50 yet is listed before 18). CONNECT_MAIN_COMMAND uses sbyte.MaxValue, which is 127, the largest
 * value a signed byte holds.
 */
namespace selneRo.Project.Assets.Scripts.RemoteScript
{
    /**
     * 所有协议的主协议码
     */
	enum EMainProtcol
	{
        // 公共登录主消息
        PUBLIC_LOGIN_MAIN = 0,
        /// <summary>
        /// LOGIN_MAIN_COMMAND (1) is a different code from PUBLIC_LOGIN_MAIN (0).
        /// </summary>
        LOGIN_MAIN_COMMAND = 1,
        // pvp主消息
        PVP_MAIN_COMMAND = 50,
        // 活动主消息
        ACTIVITY_MAIN_COMMAND = 18,
        // 匹配主消息
        REQ_COMBAT_MAIN_COMMAND = 19,
        // 排行榜主消息
        RANK_MAIN_COMMAND = 24,
        // 附近主消息
        NEAR_MAIN_COMMAND = 25,
        // 社交主消息
        SOCIAL_MAIN_COMMAND = 26,
        //MAIL主消息
        MAIL_GM_NOTIFY = 27,
        // 聊天主消息
        CHAT_MAIN_COMMAND = 28,
        // 房间主消息
        ROOM_MAIN_COMMAND = 29,
        // 荣誉排行主消息
        HONOR_MAIN_COMMAND = 31,
        //附近好友
        NEAR_FRIEND_COMMAND = 32,
        //广播
        BROADCAST_COMMAND = 33,
        //组队协议
        PVPGROUP_MAIN_COMMAND = 34,
        //军团协议
        CORPS_MAIN_COMMAND = 35,
        //购买
        CLOUD_STORE_COMMAND = 37,
        //连接主消息
        CONNECT_MAIN_COMMAND = sbyte.MaxValue
	}
}
