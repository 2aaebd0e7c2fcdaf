/*
 * Works as a scripted action node: NodeTask looks up the unit in DynamicCharactorMgr, passes it
 * with the object and spawn point IDs to CharactorHelper.AddAIObject, and yields a NodeResult,
 * while ToString builds the node's display label.
 */
using System;
using System.Collections.Generic;
using React;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
using selneRo.Project.Assets.Scripts.GameLogic.Helper;

namespace selneRo.ReactNode
{

    /// <summary>
    /// Spawns AI object AIObjID at SpawnPointID on behalf of unit ActorID.
    /// </summary>
    [React.xReactNode("释放AI物件")]
    [ReactNode]
    class AddAIObject : SceneNode
    {
        [ReactVar("角色ID")]
        public int ActorID;

        [ReactVar("AI物件ID")]
        public int AIObjID;

        [ReactVar("出生点ID")]
        public int SpawnPointID;


        public override IEnumerator<NodeResult> NodeTask()
        {
            // Fails when the unit cannot be found or CharactorHelper.AddAIObject reports failure.
            DynamicCharactor actor = DynamicCharactorMgr.GetInstance().FindCharactor(ActorID);

            if (actor == null)
            {
                yield return NodeResult.Failure;
            }

            if (!CharactorHelper.AddAIObject(AIObjID, SpawnPointID, actor))
            {
                yield return NodeResult.Failure;
            }

            yield return NodeResult.Success;
        }

        public override string ToString()
        {
            // The label fills in ActorID first, then SpawnPointID, then AIObjID, which is not the
            // order the fields are declared in.
            return string.Format("[Action]{0}号单位在{1}点出生{2}号AI物件 ", ActorID, SpawnPointID, AIObjID);
        }
    }
}
