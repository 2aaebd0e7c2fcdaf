using UnityEngine;
using selneRo.GameLogic.UILogic;
using selneRo.RemoteScript;
using selneRo.GameLogic.ConcreteCharactor;
using selneRo.DataManager;
#if TOOL_BUILD
namespace selneRo.GameLogic.GameHallLogic.RoomSystem
{
    /// <summary>
    /// 好友邀请状态
    /// </summary>
    public enum FriendInviteState
    {

        /// <summary>
        /// 普通状态
        /// </summary>
        None = 0,
        Normal = 1,
        /// <summary>
        /// 等待回复
        /// </summary>
        WaitReply = 2,
        /// <summary>
        /// 进入房间
        /// </summary>
        EnterRoom = 3,

        /// <summary>
        /// The spellings the invite item uses.
        /// </summary>
        InviteWaiting = WaitReply,
        InviteAccepted = EnterRoom,
    }
 /// <summary>
    /// 房间玩家类型
    /// </summary>
    public enum RoomPlayerType
    {
        Host = 0,
        Guest = 1,
    }
}
#endif
