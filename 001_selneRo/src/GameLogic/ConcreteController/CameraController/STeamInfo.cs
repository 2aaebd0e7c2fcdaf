using UnityEngine;
using selneRo.GameLogic.BattleCommand;
using selneRo.GameLogic.BattleLogic.BattleShop;
using xGame.Effect.TweenEffect;
using selneRo.GameLogic.SelectTarget;
using Vectrosity;
using xGame.Remote;
using xGame.Timer;
using selneRo.RemoteScript;
using xGame.SendProtocol;
using xGame.UI.UILogic;
using selneRo.GameLogic.BattleContent;

#if TOOL_BUILD
namespace selneRo.GameLogic.ConcreteController.CameraController
{
    public struct STeamInfo
    {
        public int      iMoney;      //金钱
        public int      iTowers;     //孵化器
        public int      iKills;      //击杀
    }
}
#endif
