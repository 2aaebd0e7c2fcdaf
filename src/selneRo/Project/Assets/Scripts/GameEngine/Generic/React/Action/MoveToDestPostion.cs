/*
 * Behaviour-tree action that sends the actor toward a fixed world position. After the usual actor
 * checks, NodeTask raises two level events in order. The first is a target-change request with
 * target type TT_NONE. The second is a move-target event carrying the actor's InstanceID,
 * EnableMove set to true, and the point built from Posx, Posy and Posz.
 */
using System;
using System.Collections.Generic;
using React;
using UnityEngine;
using selneRo.Project.Assets.Scripts.LevelScript.LevelConfig;
using xGameUtility;
using selneRo.Project.Assets.Scripts.LevelScript.Actor.ActionFSM;
using selneRo.Project.Assets.Scripts.LevelScript.LevelUtility;

namespace selneRo.Project.Assets.Scripts.GameEngine.Generic.React.Action
{
      [ReactNode]
      [xReactNode("移动到指定位置行为")]
    public class MoveToDestPostion : BaseActorNode
    {
          /// <summary>
          /// Integer coordinates, so destinations are whole-unit points; for example 3, 0 and -5
          /// become Vector3(3, 0, -5).
          /// </summary>
          [ReactVar]
          public int Posx;
          [ReactVar]
          public int Posy;
          [ReactVar]
          public int Posz;

          /// <summary>
          /// A single argument object is reused across runs, and only its targetType is set before
          /// raising.
          /// </summary>
          protected CharactorTargetArg m_TargetArg = new CharactorTargetArg();

        override public System.Collections.Generic.IEnumerator<NodeResult> NodeTask()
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

            #region 节点逻辑
            m_TargetArg.targetType = TargetType.TT_NONE;
            TSingleton<LevelEventManager>.GetInstance().RaiseEvent(LevelEventDefine.ELE_ACTOR_EVENT_REQ_CHANGE_TARGET,m_actor,m_TargetArg);

            // Event arguments are obtained from TEventArgs.AutoCreate rather than constructed
            // directly.
            SetMoveTargetEvent param = TEventArgs<SetMoveTargetEvent>.AutoCreate();
            param.InstanceID = m_actor.InstanceID;
            param.EnableMove = true;
            // The int fields widen to float when building the destination vector.
            param.pos = new Vector3(Posx, Posy, Posz);
            TSingleton<LevelEventManager>.GetInstance().RaiseEvent(LevelEventDefine.ELE_SET_MOVE_TARGET, m_actor, param);

            #endregion
        }

        public override string ToString()
        {
            return String.Format("[Action] 移动到 （{0}，{1}，{2}）位置 ", Posx, Posy, Posz);

        }
    }
}
