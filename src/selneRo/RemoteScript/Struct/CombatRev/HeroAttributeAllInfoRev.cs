/*
 * Replaces a hero's full attribute set from the server. Read clears infoList and refills it with a
 * short count of (short id, int value) pairs. Invoke hands the whole list to SetActorAttributeAll
 * and raises ELE_ACTOR_ATTRIBUTE_ALL_REV with no sender or argument.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using selneRo.Project.Assets.Scripts.RemoteScript;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
using selneRo.Project.Assets.Scripts.LevelScript.LevelUtility;
using xGameUtility;

namespace selneRo.RemoteScript.Struct.CombatRev {
    class HeroAttributeAllInfoRev : AutoIReceriver<HeroAttributeAllInfoRev> {

        /// 总Id
        int heroId;

        /// 属性个数
        int attributeCount;

        /// <summary>
        /// One list instance is reused across messages, cleared at the start of each Read, and the
        /// same object is passed to SetActorAttributeAll every time.
        /// </summary>
        List<ActorAttributeInfo> infoList =
            new List<ActorAttributeInfo>();

        public bool Read(BaseStructRev mRev) {
            try {
                infoList.Clear();
                // The hero id is read as a short and widened to int before FindCharactor.
                heroId = mRev.ReadShort();
                attributeCount = mRev.ReadShort();
                for (int i = 0; i < attributeCount; i++) {
                    ActorAttributeInfo info = new ActorAttributeInfo();
                    info.id = mRev.ReadShort();
                    info.attributteNum = mRev.ReadInt();
                    infoList.Add(info);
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
            DynamicCharactor dyChar =  DynamicCharactorMgr.GetInstance().FindCharactor(heroId);
            if (dyChar == null)
                return;
            dyChar.SetActorAttributeAll(infoList);

            // The event is raised only when the actor was found, and it does not name the actor.
            TSingleton<LevelEventManager>.GetInstance().RaiseEvent(LevelEventDefine.ELE_ACTOR_ATTRIBUTE_ALL_REV,null,null);
        }

        public bool ShouldInvoke() 
        {
            return true;
        }
    }
}
