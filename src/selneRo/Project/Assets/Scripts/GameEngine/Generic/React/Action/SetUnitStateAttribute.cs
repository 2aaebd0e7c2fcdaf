/*
 * Writes a boolean state on an actor chosen by id rather than on the node's own actor. NodeTask
 * finds the actor through DynamicCharactorMgr, hands State and StateValue to SetState and reports
 * Success. A null lookup yields Failure.
 */
using UnityEngine;
using React;
using System.Collections;
using System.Collections.Generic;
using selneRo.Project.Assets.Scripts.GameLogic;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
namespace selneRo.Project.Assets.Scripts.GameEngine.Generic.React.Action
{
    [ReactNode]
    [xReactNode("设置单位属性行为")]
    public class SetUnitStateAttribute : SceneNode
    {
        /// <summary>
        /// Looked up on every run, so actors spawned later can be targeted.
        /// </summary>
        [ReactVar]
        public int ActorId;
        [ReactVar]
        public int State;
        /// <summary>
        /// Defaults to false, so an unset value clears the state.
        /// </summary>
        [ReactVar]
        public bool StateValue = false;

        override public System.Collections.Generic.IEnumerator<NodeResult> NodeTask()
        {
           
            DynamicCharactor actor = DynamicCharactorMgr.GetInstance().FindCharactor(ActorId);
            if (actor == null)
            {
                yield return NodeResult.Failure;
            }
            actor.SetState(State, StateValue);
            yield return NodeResult.Success;
        }

        public override string ToString()
        {
            // The label omits ActorId, so it reads the same as the own-actor state node.
            return string.Format("[Action] 将当前状态{0}设置为 {1} ", State, StateValue);

        }
    }
}
