/*
 * Handles a flash move for an actor. Read takes a short actor id, a skill effect id, x/z position
 * and rotation in that order. Invoke raises ELE_ACTOR_EVENT_FLASH_REV only in observer mode or in
 * four listed map modes. It then moves the actor's transform only when that actor is the main hero
 * or the main hero's master.
 */
using UnityEngine;
using System;
using selneRo.Project.Assets.Scripts.RemoteScript;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
using selneRo.Project.Assets.Scripts.LevelScript.LevelConfig; 
using selneRo.Project.Assets.Scripts.LevelScript.LevelUtility;
using selneRo.Project.Assets.Scripts.DataManager.Combat;
using xGameUtility;

namespace selneRo.RemoteScript.Struct
{
    class HeroFlashRev : AutoIReceriver<HeroFlashRev>
    {

        int actorid;
        int skilleffectid;
        float posx, posz, rotation;

        public bool Read(BaseStructRev mRev)
        {
            try
            {
                actorid = mRev.ReadShort();
                skilleffectid = mRev.ReadInt();
                posx = mRev.ReadFloat();
                posz = mRev.ReadFloat();
                rotation = mRev.ReadFloat();
            }
            catch (Exception e)
            {
                Project.Assets.Scripts.RemoteScript.ConnectProtocoolHelper.ReadError(this, e);
                return false;
            }
            return true;
        }

        public void Invoke()
        {
            DynamicCharactor charActor = DynamicCharactorMgr.GetInstance().FindCharactor(actorid);

            if (charActor == null)
                return;


            // The flash event is raised for any found actor, but only under these conditions. In
            // every other map mode outside observer mode, no event is raised.
            if (TSingleton<LevelInfoManager>.GetInstance().m_bObserverMode ||
                TSingleton<CombatDataRemoteManager>.GetInstance().MapMode == CombatMapMode.EXPONENT_BLACKSILVER ||
                TSingleton<CombatDataRemoteManager>.GetInstance().MapMode == CombatMapMode.MAP_WJX ||
                TSingleton<CombatDataRemoteManager>.GetInstance().MapMode == CombatMapMode.MAP_WJX_DXCSJJSBZ ||
                TSingleton<CombatDataRemoteManager>.GetInstance().MapMode == CombatMapMode.MAP_WJX_HALF_TIME)
            {
                // The argument is created with new here rather than with TEventArgs.AutoCreate.
                FlashRevArgs arg = new FlashRevArgs();
                arg.intanceid = charActor.InstanceID;
                TSingleton<LevelEventManager>.GetInstance().RaiseEvent(LevelEventDefine.ELE_ACTOR_EVENT_FLASH_REV, null, arg);
            }

            // Actors other than the main hero and its master return here, so only those two are
            // repositioned by this message.
            if (charActor.InstanceID != TSingleton<LevelInfoManager>.GetInstance().GetMainHeroID() && charActor.InstanceID != TSingleton<LevelInfoManager>.GetInstance().GetMainHeroMasterID())
            {
                return;
            }
            // The height is fixed at 0, so for example posx 5 and posz 8 place the actor at (5, 0,
            // 8).
            charActor.transform.position = new Vector3(posx, 0, posz);
        }

        public bool ShouldInvoke()
        {
            return true;
        }
    }
}
