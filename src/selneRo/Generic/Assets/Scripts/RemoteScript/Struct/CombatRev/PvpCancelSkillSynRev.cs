/*
 * Cancels a skill on a character when the server says so, routing the cancel through
 * UseHeroSkillHelper once the actor ID is resolved.
 */
using System;
using selneRo.Project.Assets.Scripts.LevelScript.LevelConfig;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
using selneRo.Project.Assets.Scripts.RemoteScript;
using UnityEngine;
using selneRo.Project.Assets.Scripts.GameLogic.Skill;
using xGameUtility;

namespace selneRo.Generic.Assets.Scripts.RemoteScript.Struct.CombatRev
{
    class PvpCancelSkillSynRev : AutoIReceriver<PvpCancelSkillSynRev>, IReceriver
    {
        private int actor_id;
        private int skill_id;

        public PvpCancelSkillSynRev()
        {
           
        }

        public bool Read(BaseStructRev mRev)
        {
            try 
	        {
                actor_id = mRev.ReadInt();
                skill_id = mRev.ReadInt();
	        }
	        catch (Exception ex)
	        {
		        ConnectProtocoolHelper.ReadError(this,ex);
                return false;
	        }
	        return true;
        }

        public void Invoke()
        {
            // An unknown actor ID makes Invoke a no-op.
            DynamicCharactor invoker = DynamicCharactorMgr.GetInstance().FindCharactor(actor_id);

            if (invoker != null)
            {
                UseHeroSkillHelper.OnServerNotifyCancleSkill(invoker, skill_id);
            }
        }

        public bool ShouldInvoke()
        {
            // Messages about the main hero returned by LevelInfoManager answer false here. Every
            // other actor, including one not found, answers true and is left for Invoke to
            // resolve.
            if (actor_id == TSingleton<LevelInfoManager>.GetInstance().GetMainHeroID())
            {
                return false;
            }

            return true;
        }
    }
}
