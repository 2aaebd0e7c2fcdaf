/*
 * Reacts to the server's PVE start notice by moving the game into the hero selection state. The
 * message body is never read.
 */
using selneRo.Project.Assets.Scripts.RemoteScript;
using UnityEngine;
using selneRo.GameLogic.GameHallLogic;
using selneRo.Project.Assets.Scripts.GameStates;
using selneRo.Project.Assets.Scripts.DataManager.Combat;
using selneRo.GameLogic.UILogic;
using xGameUtility;
using static selneRo.GameLogic.UILogic.UILogicEventDefine;

namespace selneRo.Project.Assets.Scripts.DataManager.Combat.ReqCombatRev
{
    /// <summary>
    /// Pve初始化
    /// 服务器通知开始PVE战斗，类型为单人的命令都是走这个时候会通知mainservice那边开始PVE，然后通知client开始PVE
    /// </summary>
    public class PVEInitRev : AutoIReceriver<PVEInitRev>
    {
        #region IReceriver 成员

        /// <summary>
        /// Nothing is read from the stream, so any payload bytes are left unconsumed and Read
        /// cannot fail.
        /// </summary>
        public bool Read(BaseStructRev mRev)
        {
            return true;
        }

        public void Invoke()
        {
            //前台选择英雄
            TSingleton<GameStateMgr>.GetInstance().ChangeState(GameState.GameState_SeleteHero);

        }

        public bool ShouldInvoke()
        {
            return true;
        }

        #endregion
    }
}
