/*
 * Applies a server-sent change to a character's current enemy. Read takes two int ids.
 * ShouldInvoke drops the message when the acting character is unknown, is the main hero, or is
 * owned by the main hero. When NearFieldManager reports this client as the server, it also drops
 * soldiers and soldier bosses. Invoke looks the actor up again and sets its enemy to the target,
 * or clears it with null.
 */
using System;
using System.Net.Sockets;
using selneRo.Project.Assets.Scripts.RemoteScript;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
using selneRo.Project.Assets.Scripts.LevelScript.LevelUtility;
using selneRo.Project.Assets.Scripts.LevelScript.LevelConfig;

using UnityEngine;
using selneRo.Project.Assets.Scripts.DataManager.Combat;
using selneRo.Project.Assets.Scripts.GameLogic.GameStrategy.Combat;
using xGameData.Charactor;
using xGameData.Skill;
using xGameUtility;

namespace selneRo.Generic.Assets.Scripts.RemoteScript.Struct.CombatRev
{
    class PvpTargetSynRev : AutoIReceriver<PvpTargetSynRev>
    {
        int actor_id;
        int target_id;

        public bool Read(BaseStructRev mRev)
        {
            try
            {
                actor_id = mRev.ReadInt();
                target_id = mRev.ReadInt();
            }
            catch (System.Exception e)
            {
                ConnectProtocoolHelper.ReadError(this, e);
                return false;
            }
            return true;
        }

        public void Invoke()
        {
            DynamicCharactor charactor = DynamicCharactorMgr.GetInstance().FindCharactor(actor_id);
            if (null == charactor)
                return;
            // A target id of 0 and an id that matches no character both end in
            // ChangeCurrentEnemy(null, ...), so the actor's enemy is cleared rather than kept.
            if (target_id != 0)
            {
                DynamicCharactor targetCharactor = DynamicCharactorMgr.GetInstance().FindCharactor(target_id);
                if (targetCharactor != null)
                    charactor.ChangeCurrentEnemy(targetCharactor, true, false);
                else
                    charactor.ChangeCurrentEnemy(null, true, false);
            }
            else
            {
                charactor.ChangeCurrentEnemy(null, true, false);
            }
        }

        public bool ShouldInvoke()
        {
            DynamicCharactor charactor = DynamicCharactorMgr.GetInstance().FindCharactor(actor_id);
            if (charactor == null)
                return false;
            // Both the actor's own id and its OwnerID are compared with the main hero id, so
            // neither the main hero nor the units it owns are updated by this message.
            if (actor_id == LevelInfoManager.GetInstance().GetMainHeroID() || charactor.OwnerID == LevelInfoManager.GetInstance().GetMainHeroID())
                return false;
            if (NearFieldManager.GetInstance().IsServer() )
            {
                if (charactor.staticData.RoleType == CharactorDataDefine.EACTORROLETYPE.EACTOR_ROLETYPE_SOLDIER || charactor.staticData.RoleType == CharactorDataDefine.EACTORROLETYPE.EACTOR_ROLETYPE_SOLDIER_BOSS)
                    return false;
            }

            return true;
        }
    }
}
