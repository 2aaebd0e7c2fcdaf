/*
 * Applies a server-synced skill effect and raises a boss-buff tip when the defender is the main
 * hero or its master. The layout Read expects depends on the near-field connection. Invoke
 * resolves the attacker to build the world target point and hands every value to
 * SkillEffectInvoker, and ShouldInvoke filters messages by the attacker's role and team.
 */
using System;
using selneRo.Project.Assets.Scripts.LevelScript.LevelConfig;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
using selneRo.Project.Assets.Scripts.GameLogic.Skill.SkillEffect;
using UnityEngine;
using selneRo.GameLogic.UILogic;
using xGameData.Charactor;
using xGameUtility;
using selneRo.Project.Assets.Scripts.RemoteScript;

namespace selneRo.Generic.Assets.Scripts.RemoteScript.Struct.CombatRev
{
    class PvpAddEffectSynRev : AutoIReceriver<PvpAddEffectSynRev>, IReceriver
    {
        private int effectInstanceID;
        private int attackerID;
        private int DefencerID;
        private int effectID;
        private int param;
        private float targetx;
        private float targetz;
        private int SourceSkillID;
        private int SkillIntanceID;
        public PvpAddEffectSynRev()
        {

        }

        public bool Read(BaseStructRev mRev)
        {
            try
            {
                // The effect instance ID is on the wire only when NearFieldManager is not
                // connected. When connected, the field keeps whatever value it already held and
                // reading starts at the attacker ID.
                if(!TSingleton<NearFieldManager>.GetInstance().IsConnected())
                {
                    effectInstanceID = mRev.ReadInt();
                }
                // Attacker and defender IDs arrive as 16-bit values and are widened to int.
                attackerID			= mRev.ReadShort();
				DefencerID			= mRev.ReadShort();
				effectID			= mRev.ReadInt();
				param				= mRev.ReadInt();
                targetx             = mRev.ReadFloat();
                targetz             = mRev.ReadFloat();
                SourceSkillID = mRev.ReadInt();
                SkillIntanceID = mRev.ReadInt();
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
            DynamicCharactor attacker = DynamicCharactorMgr.GetInstance().FindCharactor(attackerID);
            // The server sends only X and Z, so the height is taken from the attacker's current
            // position.
            Vector3 target = new Vector3(targetx, attacker.transform.position.y, targetz);
             if (attacker != null)
             {
                TSingleton<SkillEffectInvoker>.GetInstance().OnServerNotifyInvokeEffect(effectInstanceID, effectID, attackerID, DefencerID, SourceSkillID, SkillIntanceID, param, target);
                // The tip fires when the defender is either the main hero or the main hero's
                // master, as reported by LevelInfoManager.
                if (DefencerID == TSingleton<LevelInfoManager>.GetInstance().GetMainHeroID() || DefencerID == TSingleton<LevelInfoManager>.GetInstance().GetMainHeroMasterID())
                {
                    TSingleton<UILogicManager>.GetInstance().RaiseUIEvent(UILogicEventDefine.EUILogicEvent.UILogicEvent_NotifyBattleTips, new BattleTipsParam(BattleTipsType.BossBuff, effectID));
                }
             }
        }

        /// <summary>
        /// Unknown attackers, or ones without static data, are rejected before any role check,
        /// because every later test reads staticData.
        /// </summary>
        public bool ShouldInvoke()
        {
            DynamicCharactor attacker = DynamicCharactorMgr.GetInstance().FindCharactor(attackerID);

            if (attacker == null || attacker.staticData == null)
            {
                return false;
            }

            // Building, monster and boss attackers are accepted regardless of team.
            if (attacker.staticData.RoleType == CharactorDataDefine.EACTORROLETYPE.EACTORROLETYPE_BUILDING ||attacker.staticData.RoleType == CharactorDataDefine.EACTORROLETYPE.EACTORROLETYPE_MONSTER
                || attacker.staticData.RoleType == CharactorDataDefine.EACTORROLETYPE.EACTORROLETYPE_BOSS )
            {
                return true;
            }

            // Attackers on the player's own team with team ID 2 or less are rejected unless they
            // are heroes or siege careers. For example, a team-1 minion on the player's team
            // returns false, while the same minion on team 3 returns true.
            if (( TSingleton<LevelInfoManager>.GetInstance().PlayerTeamID == attacker.TeamID ) && attacker.staticData.RoleType != CharactorDataDefine.EACTORROLETYPE.EACTORROLETYPE_HERO && attacker.staticData.RoleType != CharactorDataDefine.EACTORROLETYPE.EACTORROLETYPE_SIEGECAREER
                && attacker.TeamID <= 2)
            {
                return false;
            }
            
            if( TSingleton<NearFieldManager>.GetInstance().IsConnected() && attacker.TeamID == TSingleton<LevelInfoManager>.GetInstance().PlayerTeamID && attacker.staticData.RoleType == CharactorDataDefine.EACTORROLETYPE.EACTORROLETYPE_BUILDING )
            {
                return false;
            }

            return true;
        }
    }
}
