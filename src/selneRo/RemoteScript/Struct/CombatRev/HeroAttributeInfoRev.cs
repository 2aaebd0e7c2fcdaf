/*
 * Updates a single hero attribute. Unlike most receivers here, Read itself applies the value
 * through SetActorAttribute as soon as it is decoded. Invoke looks the actor up again and only
 * raises ELE_ACTOR_ATTRIBUTE_REV with the actor as sender.
 */
using UnityEngine;
using System;
using selneRo.Project.Assets.Scripts.RemoteScript;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
using selneRo.Project.Assets.Scripts.LevelScript.LevelUtility;
using xGameUtility;

namespace selneRo.RemoteScript.Struct.CombatRev {
    class HeroAttributeInfoRev : AutoIReceriver<HeroAttributeInfoRev> {

        /// 总Id
        int heroId;

       
        public bool Read(BaseStructRev mRev) {
            try {
                heroId = mRev.ReadShort();

                ActorAttributeInfo info = new ActorAttributeInfo();

                info.id = mRev.ReadShort();
                info.attributteNum = mRev.ReadInt();

                // Because the value is applied inside the try block, an exception from the lookup
                // or from SetActorAttribute is reported through ReadError and returns false, just
                // like a decode failure.
                DynamicCharactor dyChar =  DynamicCharactorMgr.GetInstance().FindCharactor(heroId);
                if(dyChar != null)
                {
                    dyChar.SetActorAttribute(info);
                }



            } catch (Exception e) 
            {
                Project.Assets.Scripts.RemoteScript.ConnectProtocoolHelper.ReadError(this, e);
                return false;
            }
            return true;
        }

        public void Invoke() 
        {
            // The actor is found again here, and no event is raised when it no longer exists.
            DynamicCharactor dyChar = DynamicCharactorMgr.GetInstance().FindCharactor(heroId);

            if(dyChar != null)
            {
                 TSingleton<LevelEventManager>.GetInstance().RaiseEvent(LevelEventDefine.ELE_ACTOR_ATTRIBUTE_REV, dyChar, null);            
            }
        }

        public bool ShouldInvoke() 
        {
            return true;
        }
    }
}
