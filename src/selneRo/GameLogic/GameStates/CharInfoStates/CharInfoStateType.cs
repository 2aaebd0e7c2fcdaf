using UnityEngine;
using selneRo.GameLogic.UILogic;
using selneRo.RemoteScript;
#if TOOL_BUILD
namespace selneRo.GameLogic.GameStates.CharInfoStates
{
    public enum CharInfoStateType
    {
        /// <summary>
        /// 未定义
        /// </summary>
        Default = 0,
        /// <summary>
        /// 玩家资料
        /// </summary>
        Data    = 1,
        /// <summary>
        /// 英雄
        /// </summary>
        Hero    = 2,
        /// <summary>
        /// 装饰
        /// </summary>
        Decoration  = 3,
        /// <summary>
        /// 消息
        /// </summary>
        Message     = 4,
    }

}
#endif
