using UnityEngine;
#if TOOL_BUILD
namespace selneRo.GameLogic.GameHallLogic.ChatSystem
{
    //聊天频道
    public enum ChatChannel
    {
        /// <summary>
        /// 好友私聊频道
        /// </summary>
        FriendChat = 1,
        /// <summary>
        /// 房间聊天频道
        /// </summary>
        RoomChat,
        /// <summary>
        /// 战队聊天
        /// </summary>
        CorpsChat,
        /// <summary>
        /// The spelling the chat receiver compares with.
        /// </summary>
        CHAT_CHANNEL_CORPS = CorpsChat,
    }

    /// <summary>
    /// 聊天消息数据
    /// </summary>
    public struct ChatMessage
    {
        /// <summary>
        /// 聊天信息来源类型
        /// </summary>
        public ChatSourceType chatSource;
        /// <summary>
        /// 聊天频道
        /// </summary>
        public ChatChannel chatType;
        /// <summary>
        /// 相关联好友的ID
        /// </summary>
        public int relativeFriendID;
        /// <summary>
        /// 发生该条消息的玩家ID
        /// </summary>
        public int sourcePlayerId;
        /// <summary>
        /// 聊天消息
        /// </summary>
        public string chatMsg;
        /// <summary>
        /// 聊天时间
        /// </summary>
        public int time;
    }

    /// <summary>
    /// 发言者类型
    /// </summary>
    public enum ChatSourceType
    {
        None = 0,
        /// <summary>
        /// 系统
        /// </summary>
        System = 1,
        /// <summary>
        /// 自己
        /// </summary>
        Self = 2,
        /// <summary>
        /// 其他人
        /// </summary>
        OtherPerson = 3,
    }
}
#endif
