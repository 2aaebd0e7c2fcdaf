/*
 * Behaviour-tree action that asks the node's actor to switch to the configured ActorActionStatus.
 * It yields Success only when RequesActorAction accepts the request.
 */
using selneRo.Project.Assets.Scripts.GameLogic.Helper;
using selneRo.Project.Assets.Scripts.LevelScript.Actor.ActionFSM;
using selneRo.Project.Assets.Scripts.LevelScript.LevelUtility;
using System.Collections.Generic;
using React;

namespace selneRo.Project.Assets.Scripts.GameEngine.Generic.React.Action
{
    public class ChangeState : BaseActorNode
    {
        public ActorActionStatus State;
        /// <summary>
        /// One argument object is reused on every run; only its actionStatus is written before each
        /// request.
        /// </summary>
        private ChangeActionArgs m_arg = new ChangeActionArgs();

        public override IEnumerator<NodeResult> NodeTask()
        {
            if (m_actorID == 0)
            {
                yield return NodeResult.Failure;
            }

            if (m_actor == null && !_InitParam())
            {
                enabled = false;
                yield return NodeResult.Failure;
            }

            m_arg.actionStatus = (int)State;
            yield return DynamicCharactorDataHelper.RequesActorAction(m_actor, m_arg) != true ? NodeResult.Failure : NodeResult.Success;
        }

        public override string ToString()
        {
            return string.Format("[Action] 将当前状态设置为 {0} ", State);
        }
    }
}
