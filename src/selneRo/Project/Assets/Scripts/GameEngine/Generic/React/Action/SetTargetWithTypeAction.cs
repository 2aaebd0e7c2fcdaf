/*
 * Behaviour-tree action that asks the level event system to change the actor's current target
 * according to Targettype. After the usual actor checks, it writes the type into a reused
 * CharactorTargetArg and raises ELE_ACTOR_EVENT_REQ_CHANGE_TARGET. It returns Success once the
 * event is raised and does not inspect the outcome.
 */
using System;
using System.Collections.Generic;
using React;
using selneRo.Project.Assets.Scripts.LevelScript.Actor.ActionFSM;
using selneRo.Project.Assets.Scripts.LevelScript.LevelConfig;
using UnityEngine;
using selneRo.Project.Assets.Scripts.GameEngine.ReactBehaviour;
using selneRo.Project.Assets.Scripts.LevelScript.LevelUtility;
using xGameUtility;

namespace selneRo.Project.Assets.Scripts.GameEngine.Generic.React.Action
{
    public class SetTargetWithTypeAction : BaseActorNode
    {
        public TargetType Targettype;
        /// <summary>
        /// A single argument object reused across runs; only targetType is updated before each
        /// raise.
        /// </summary>
        CharactorTargetArg m_arg = new CharactorTargetArg();
        public override System.Collections.Generic.IEnumerator<NodeResult> NodeTask()
        {
            #region 通用部分
            // An actor ID of 0 means no actor is bound to this node.
            if (m_actorID == 0)
            {
                yield return NodeResult.Failure;
            }

            if (null == m_actor)
            {
                if (false == _InitParam())
                {
                    this.enabled = false;
                    yield return NodeResult.Failure;
                }
            }
            #endregion
 
            m_arg.targetType = Targettype;
            TSingleton<LevelEventManager>.GetInstance().RaiseEvent(LevelEventDefine.ELE_ACTOR_EVENT_REQ_CHANGE_TARGET, m_actor, m_arg);

            yield  return  NodeResult.Success;


        }
        public override string ToString()
        {
            return string.Format("[Action] 将当前目标设置为 {0} ", Targettype);
        }
    }
}
