/*
 * Applies a server-ordered action state change to an actor that is neither the local main hero nor
 * owned by it. ShouldInvoke filters the message first. Invoke then looks the actor up again and
 * raises ELE_ACTOR_EVENT_REQ_CHANGE_ACTION with the received status, with the source marked as
 * RS_SERVER.
 */
using System;
using xGameUtility;
using selneRo.Project.Assets.Scripts.RemoteScript;
using xGameData.Charactor;
using selneRo.Project.Assets.Scripts.DataManager.CharactorData;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
using selneRo.Project.Assets.Scripts.LevelScript;
using selneRo.Project.Assets.Scripts.GameLogic.Helper;

using selneRo.Generic.Assets.Scripts.GameLogic.Buff.Action;
using selneRo.Project.Assets.Scripts.LevelScript.LevelConfig;
using LevelUtility = selneRo.Project.Assets.Scripts.LevelScript.LevelUtility;
using selneRo.Project.Assets.Scripts.LevelScript.LevelUtility;

namespace selneRo.Generic.Assets.Scripts.RemoteScript.Struct.CombatRev
{
    class PvpRoleSysActionStateRev : AutoIReceriver<PvpRoleSysActionStateRev>, IReceriver
    {
        int mRoleId;
        int mTargetId;
        byte mStatus;
        public PvpRoleSysActionStateRev()
        {
        }

        public bool Read(selneRo.Project.Assets.Scripts.RemoteScript.BaseStructRev mRev)
        {
            try
            {
                // Both ids are read as unsigned shorts, followed by the status as a byte.
                mRoleId = mRev.ReadUnShort();
                mTargetId = mRev.ReadUnShort();
                mStatus = mRev.ReadByte();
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
            DynamicCharactor target = DynamicCharactorMgr.GetInstance().FindCharactor(mRoleId);
            
            // The lookup is repeated here, and a missing actor means no event is raised.
            if (target != null)
            {
                LevelUtility.ChangeActionArgs arg = TEventArgs<LevelUtility.ChangeActionArgs>.AutoCreate();
                arg.actionStatus = mStatus;
                arg.source = selneRo.Project.Assets.Scripts.LevelScript.Actor.ActionFSM.RequestSource.RS_SERVER;
                TSingleton<LevelEventManager>.GetInstance().RaiseEvent(LevelEventDefine.ELE_ACTOR_EVENT_REQ_CHANGE_ACTION, target, arg);
            }
        }

        public bool ShouldInvoke()
        {
            DynamicCharactor role = DynamicCharactorMgr.GetInstance().FindCharactor(mRoleId);

            // Unknown actors are rejected before any other test.
            if (role == null)
                return false;
            // This compares both the actor's own ID and its OwnerID with GetMainHeroID, so the
            // main hero and anything it owns are both skipped.
            if(mRoleId == TSingleton<selneRo.Project.Assets.Scripts.LevelScript.LevelConfig.LevelInfoManager>.GetInstance().GetMainHeroID()
                || role.OwnerID == TSingleton<selneRo.Project.Assets.Scripts.LevelScript.LevelConfig.LevelInfoManager>.GetInstance().GetMainHeroID())
                return false;
            // When NearFieldManager reports IsServer, HERO actors are skipped as well; other role
            // types still pass.
            if(TSingleton<selneRo.Project.Assets.Scripts.RemoteScript.NearFieldManager>.GetInstance().IsServer() 
                && role.staticData.RoleType == CharactorDataDefine.EACTORROLETYPE.HERO)
                return false;
            return true;
        }
    }
}
