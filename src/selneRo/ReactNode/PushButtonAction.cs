/*
 * Simulates an in-combat skill button input for the node's actor. After the shared actor checks,
 * NodeTask fills a ButtonControllEvent from the four settings and raises the button-input event
 * with the actor as sender. It then reports Success without checking how the input was handled.
 */
using UnityEngine;
using React;
using System.Collections;
using System.Collections.Generic;
using selneRo.Project.Assets.Scripts.GameLogic.Skill;
using System;
using selneRo.Project.Assets.Scripts.GameLogic;
using selneRo.Project.Assets.Scripts.LevelScript.LevelUtility;
using xGameUtility;

namespace selneRo.ReactNode
{
    [xReactNode("战斗内技能按钮控制")]
    [ReactNode]
    public class PushButtonAction : BaseActorNode
    {

        [ReactVar]
        public int Type;
        /// <summary>
        /// An int, so the angle it becomes is always a whole number.
        /// </summary>
        [ReactVar]
        public int value;
        /// <summary>
        /// -1 is sent unchanged when no index is configured.
        /// </summary>
        [ReactVar]
        public int index = -1;
        [ReactVar]
        public string name = string.Empty;


        override public System.Collections.Generic.IEnumerator<NodeResult> NodeTask()
        {
            #region 通用部分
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


            // Args come from AutoCreate on each run rather than living in a field as in the notify
            // nodes.
            ButtonControllEvent arg = TEventArgs<ButtonControllEvent>.AutoCreate();
            arg.SkillIndex = index;
            arg.ObjName = name;
            // Type becomes the operation type and value is sent as the angle.
            arg.OperationType = Type;
            arg.Angle = value;
            TSingleton<LevelEventManager>.GetInstance().RaiseEvent(LevelEventDefine.ELE_ACTOR_BUTTONINPUT_CONTEOLL, m_actor, arg);

            yield return NodeResult.Success;
        }

        public override string ToString()
        {
            // The label shows only index and Type, not value or name.
            return String.Format("[Action] 按钮编号{0} 执行 {1}", index, Type);
        }



    }
}
