using UnityEngine;
using selneRo.GameLogic.SelectTarget;
using selneRo.RemoteScript;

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
