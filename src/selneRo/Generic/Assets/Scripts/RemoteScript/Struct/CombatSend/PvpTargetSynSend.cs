/*
 * Reports an actor's target as two ints, actor id then target id, copied by Init from the first
 * two arguments. ShouldSend decides whether this client reports that actor by checking, in turn:
 * the main hero, characters owned by it, local monsters while connected, and finally
 * player-controlled characters on the player's team.
 */
using System;
using selneRo.Project.Assets.Scripts.RemoteScript;
using selneRo.Project.Assets.Scripts.GameLogic.Helper;
using selneRo.Project.Assets.Scripts.LevelScript.LevelConfig;

namespace selneRo.Generic.Assets.Scripts.RemoteScript.Struct.CombatSend
{
    class PvpTargetSynSend : AutoISender<PvpTargetSynSend>, ISender
    {
        private int actor_id;
        private int target_id;

        public bool Write(BaseStructSend send)
        {
            try
            {
                // 主控id
                send.WriteInt(actor_id);

                // 目标id
                send.WriteInt(target_id);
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

            // 角色id
            actor_id = (int)datas[0];

            // 目标id
            target_id = (int)datas[1];

            return true;
        }

        public bool ShouldSend(object[] datas)
        {
            if (datas.Length < 2)
            {
                return false;
            }

            // Even the main hero must be found by DynamicCharactorMgr before anything is sent.
            int roleId = (int)datas[0];
            Project.Assets.Scripts.GameLogic.ConcreteCharactor.DynamicCharactor character = Project.Assets.Scripts.GameLogic.ConcreteCharactor.DynamicCharactorMgr.GetInstance().FindCharactor(roleId);
            if (character == null)
            {  
                return false;
            }
            
            // 如果是自己是主控，必须发送
            if (roleId == xGameUtility.TSingleton<LevelInfoManager>.GetInstance().GetMainHeroID())
            {
                return true;
            }
            // 如果是主控的召唤兽，必须发送
            if (character.OwnerID == xGameUtility.TSingleton<LevelInfoManager>.GetInstance().GetMainHeroID())
            {
                return true;
            }

            Project.Assets.Scripts.GameLogic.ConcreteCharactor.DynamicCharactor charactor = Project.Assets.Scripts.GameLogic.ConcreteCharactor.DynamicCharactorMgr.GetInstance().FindCharactor(roleId);
            if (charactor == null)
            {
                return false;
            }

            // 如果是处于共机状态，而且是本地怪，那么必须发送
            if ( Project.Assets.Scripts.RemoteScript.NearFieldManager.GetInstance().IsConnected() && charactor.staticData.RoleType == xGameData.Charactor.CharactorDataDefine.EACTORROLETYPE.ACTORROLE_MONSTER_LOCAL)
            {
                return true;
            }

            // 必须角色状态需要发送给主控角色其他的同阵容的电脑玩家共享自动战斗状态，用于g人做自动战斗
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
