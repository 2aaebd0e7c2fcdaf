/*
 * Works on a single actor picked by ID. NodeTask finds that actor, tops up its shop money, HP and
 * MP, and looks up spawn point ResPoint. It moves the actor there only if it is the main hero,
 * then reports Success. An unknown id or a missing spawn point yields Failure.
 */
using UnityEngine;
using System.Collections;
using React;
using System.Collections.Generic;
using xGameUtility;
using xGameData.Charactor;
using selneRo.Project.Assets.Scripts.LevelScript.LevelConfig;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;

namespace selneRo.ReactNode
{
    [xReactNode("重置场景内角色")]
    [ReactNode]
    public class ResetAllActorInScene : SceneNode
    {
        /// <summary>
        /// Used both to find the actor and to test whether it is the main hero.
        /// </summary>
        [ReactVar]
        public int ID;
        /// <summary>
        /// Always respawns at spawn point 1.
        /// </summary>
        private int ResPoint = 1;

        public override IEnumerator<NodeResult> NodeTask()
        {
            DynamicCharactor actor = DynamicCharactorMgr.GetInstance().FindCharactor(ID);
            if (actor != null)
            {
                DevDebug.Log("ResetAllActorInScene");
                // Adds 10000 each to shop money, HP and MP; any capping is left to
                // ModifyCurrentValue.
                actor.DynamicData.ModifyCurrentValue((int)CharactorDataDefine.EACTORDYNAMIC_DATA_ID.EACTORDYNAMIC_DATA_SHOP_MONEY, (iCurrent) => { return iCurrent + 10000; });
                actor.DynamicData.ModifyCurrentValue((int)CharactorDataDefine.EACTORDYNAMIC_DATA_ID.EACTORDYNAMIC_DATA_HP, (iCurrent) => { return iCurrent + 10000; });
                actor.DynamicData.ModifyCurrentValue((int)CharactorDataDefine.EACTORDYNAMIC_DATA_ID.EACTORDYNAMIC_DATA_MP, (iCurrent) => { return iCurrent + 10000; });
                GameObject spawnPos = null;
                // Checked after the boosts, so a missing spawn point still leaves the actor with
                // the added values; a true lookup that returns a null object also counts as
                // missing.
                if (!TSingleton<LevelInfoManager>.GetInstance().GetSpawnObject(this.ResPoint, out spawnPos) || spawnPos == null)
                {
                    yield return NodeResult.Failure;
                }
                // Only the main hero is moved to the spawn point; other actors get the boosts but
                // stay where they are.
                if (this.ID == TSingleton<LevelInfoManager>.GetInstance().GetMainHeroID())
                {
                    actor.transform.position = spawnPos.transform.position;
                }
                yield return NodeResult.Success;
            }
            // Reached when no actor has this ID.
            yield return NodeResult.Failure;
        }

        public override string ToString()
        {
            return string.Format("[Action] 角色{0}", ID);
        }
    }
}
