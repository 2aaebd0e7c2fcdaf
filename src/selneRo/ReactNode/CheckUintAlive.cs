/*
 * Behaviour-tree condition, the converse of CheckUintDead, that succeeds only when the actor with
 * ActorId is found and alive.
 */
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
using System.Collections;
using React;
using System.Collections.Generic;
using xGameUtility;

namespace selneRo.ReactNode
{
    [ReactNode]
    [React.xReactNode("检查单位是否活着")]
    public class CheckUintAlive : SceneNode
    {

        [ReactVar]
        public int ActorId;

        public override IEnumerator<NodeResult> NodeTask()
        {

           DynamicCharactor actor =  DynamicCharactorMgr.GetInstance().FindCharactor(ActorId);

            // A missing actor counts as not alive, so this node and CheckUintDead agree that a
            // removed unit is dead.
            if(actor==null)
            {
                yield return NodeResult.Failure;
            }
            else if(actor.Alive.Value)
            {
                yield return NodeResult.Success;

            }
            else
            {
                yield return NodeResult.Failure;
            }

        }


        public override string ToString()
        {
            return string.Format("[Action] 检查单位{0}是否活着", ActorId);
        }
       

    }
}
