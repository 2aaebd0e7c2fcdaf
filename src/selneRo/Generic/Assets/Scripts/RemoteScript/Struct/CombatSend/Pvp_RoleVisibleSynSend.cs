/*
 * Sends an actor's visibility mask as two ints, actor id then mask. ShouldSend always sends for
 * the main hero. Otherwise it sends only for a character found by DynamicCharactorMgr that is on
 * the player's team and player-controlled.
 */
using System;
using selneRo.Project.Assets.Scripts.RemoteScript;
using selneRo.Project.Assets.Scripts.GameLogic.Helper;
using selneRo.Project.Assets.Scripts.LevelScript.LevelConfig;

namespace selneRo.Generic.Assets.Scripts.RemoteScript.Struct.CombatSend
{
    /// <summary>
    /// 视野
    /// </summary>
    class Pvp_RoleVisibleSynSend : AutoISender<Pvp_RoleVisibleSynSend>, ISender
    {
        private int actor_id;
        private int mask;

        public bool Write(BaseStructSend send)
        {
            try
            {
                // 角色id
                send.WriteInt(actor_id);

                // 显示掩码
                send.WriteInt(mask);
            }
            catch (Exception e)
            {
                ConnectProtocoolHelper.WriteError(this, e);
                return false;
            }

            return true;
        }

        public bool Init(object[] datas)
        {
            if (datas.Length < 2)
            {
                return false;
            }

            // Both elements must be boxed ints, or unboxing throws InvalidCastException.
            actor_id = (int)datas[0];
            mask = (int)datas[1];

            return true;
        }

        public bool ShouldSend(object[] datas)
        {
            if (datas.Length < 2)
            {
                return false;
            }

            int roleId = (int)datas[0];
            
            // This check runs before the lookup, so the main hero is sent even if
            // DynamicCharactorMgr does not find it.
            if (roleId == xGameUtility.TSingleton<LevelInfoManager>.GetInstance().GetMainHeroID())
            {
                return true;
            }
            
             
            Project.Assets.Scripts.GameLogic.ConcreteCharactor.DynamicCharactor charactor = Project.Assets.Scripts.GameLogic.ConcreteCharactor.DynamicCharactorMgr.GetInstance().FindCharactor(roleId);
            if (charactor == null)
            {
                return false;
            }

            // Characters owned by the main hero get no special case here; they pass only through
            // the team and AI checks.
            if (charactor.TeamID != xGameUtility.TSingleton<LevelInfoManager>.GetInstance().PlayerTeamID)
            {
                return false;
            }

            if (charactor.AIType != xGameData.Charactor.CharactorDataDefine.EACTORAITYPE.ACTORAI_PLAYER_CONTROL)
            {
                return false;
            }

            return true;
        }

    }
}
