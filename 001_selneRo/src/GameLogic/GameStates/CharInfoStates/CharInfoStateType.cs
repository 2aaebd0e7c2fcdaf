using UnityEngine;
using xGame.Timer;
using xGame.UI;
using xGame.UI.UILogic;
using selneRo.GameLogic.UILogic;
using selneRo.GameLogic.BattleContent;
using xGame.GameSM;
using xGame.UI.UILogic.ChatMessageLogic;
using Data;
using selneRo.RemoteScript;
using xGame.SendProtocol;
using selneRo.GameLogic.GameHallLogic.NpcSystem;
using xGame.UI.UILogic.Others;
using Common.ExceptionCollect;
using xGame.GameSM.States;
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
