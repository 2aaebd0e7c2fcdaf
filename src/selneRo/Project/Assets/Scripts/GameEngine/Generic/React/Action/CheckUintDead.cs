/*
 * Behaviour-tree condition that succeeds when the actor with ActorId is dead or cannot be found.
 * It fails only while that actor is found and alive.
 */
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
using System.Collections.Generic;
using React;
using xGameUtility;
using System.Collections;

namespace selneRo.Project.Assets.Scripts.GameEngine.Generic.React.Action
{
    [ReactNode]
    [xReactNode("检查单位是否死亡")]
   public class CheckUintDead : SceneNode
    {

        [ReactVar]
        public int ActorId;

        public override IEnumerator<NodeResult> NodeTask()
        {

            DynamicCharactor actor = DynamicCharactorMgr.GetInstance().FindCharactor(ActorId);

            // A missing actor counts as dead, so a unit already removed from the manager passes.
            if (actor == null)
            {
                yield return NodeResult.Success;
            }
            else if (actor.Alive.Value)
            {
                yield return NodeResult.Failure;

            }
            else
            {
                yield return NodeResult.Success;
            }

        }


        public override string ToString()
        {
            return string.Format("[Action] 检查单位{0}是否死亡", ActorId);
        }
    }
}
