/*
 * Holds client-wide game settings as a singleton: the Z flip for control input, the network
 * simulation type, and a character attribute multiplier that defaults to 1.0. Dispose releases
 * nothing.
 */
using System;
using UnityEngine;
using xGameUtility;
using static xGameData.Config.SystemConfigData;

namespace selneRo.Projec.Assets.Scripts.GameLogic.GameStrategy
{
    /// <summary>
    /// 游戏配置管理器
    /// </summary>
    public class GameConfigMgr : TSingleton<GameConfigMgr>, IDisposable
    {
        /// <summary>
        /// 操作按键上下翻转 
        /// </summary>
        public bool ClientReverseZ = false;
        //是否模拟(通过线程sleep的方式模拟丢包，延迟等)
        public NetSimulateType NetSimulateType;
        /// <summary>
        /// 角色属性修正系数
        /// </summary>
        public float ClientAttributeModifyRate = 1.0f;

        public void Dispose()
        {
            
        }
    }
    
}
