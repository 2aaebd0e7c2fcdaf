/*
 * Applies a server change to one combat actor's visibility. Read takes a 16-bit actor id and a
 * state byte, returning false if either read throws. ShouldInvoke allows dispatch only when that
 * actor exists. Invoke, skipped in observer mode, toggles the actor.
 */
using System;
using xGameUtility;
using selneRo.Project.Assets.Scripts.RemoteScript;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
using selneRo.Project.Assets.Scripts.LevelScript.LevelConfig;
using selneRo.Project.Assets.Scripts.LevelScript.LevelUtility;
using selneRo.Project.Assets.Scripts.GameLogic;
using selneRo.Project.Assets.Scripts.DataManager.Combat;
using selneRo.Generic.Assets.Scripts.RemoteScript.Struct.CombatRev;
using Charactor = selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor.DynamicCharactor;

namespace selneRo.Project.Assets.Scripts.DataManager.Combat.Struct
{
    // 比赛状态改变
    class PvpCombatRoleDispRev : AutoIReceriver<PvpCombatRoleDispRev>
    {
        private int actor_id;
        private int state;
        public bool Read(BaseStructRev mRev)
        {
            try
            {
                actor_id = mRev.ReadShort();
                state = mRev.ReadByte();
            }
            catch (Exception ex)
            {
                ConnectProtocoolHelper.ReadError(this, ex);
                return false;
            }
            return true;
        }

        public void Invoke()
        {
            //观察模式不控制人物显隐
            if (TSingleton<LevelInfoManager>.GetInstance().m_bObserverMode)
            {
                return;
            }
            Charactor c = DynamicCharactorMgr.GetInstance().FindCharactor(actor_id);
            // The actor is looked up again here, so a missing actor is also a no-op in Invoke.
            if (c == null)
            {
                return;
            }
            // State 1 enables the actor and clears DissappearFlag; any other value, such as 0,
            // disables it and sets the flag.
            c.Enable = state == 1;

            c.DissappearFlag.Value = state == 1 ? false : true;
        }
        public bool ShouldInvoke()
        {
            Charactor charactor = DynamicCharactorMgr.GetInstance().FindCharactor(actor_id);
            if (charactor == null)
            {
                return false;
            }
            return true;
        }
    }

}
