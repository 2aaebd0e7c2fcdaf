/*
 * Action node that asks the components on its GameObject, through SendMessage, to register an
 * animation callback. It passes a SkillAnimRegistParam that pairs m_strAnimName with SkillIndex.
 * The parameter is filled in Init, so changes to SkillIndex or m_strAnimName after Init do not
 * reach the message.
 */
using React;
using System.Collections.Generic;
using selneRo.Project.Assets.Scripts.GameEngine.Generic.Skill;

namespace selneRo.Project.Assets.Scripts.GameEngine.Generic.Skill.Node.Action
{
    [ReactNode]
    [xReactNode("注册技能动画回调行为")]
    public class RegisteAnimationAction : BaseActorNode
    {
        [ReactVar]
        public int SkillIndex = -1;

        /// <summary>
        /// NonSerialized and copied by value into SendMessage, so it is rebuilt in Init rather than
        /// stored with the node.
        /// </summary>
        [System.NonSerialized]
        private SkillBehaivourDefines.SkillAnimRegistParam m_param;
        /// <summary>
        /// Name of the animation to register; an empty name makes the node fail. Unlike SkillIndex
        /// it has no ReactVar attribute.
        /// </summary>
        public string m_strAnimName = string.Empty;

        public override void Init(Reactor r)
        {
            base.Init(r);
            m_param.SkillIndex = SkillIndex;
            m_param.AnimationName = m_strAnimName;
        }

        public override IEnumerator<NodeResult> NodeTask()
        {
            if(m_strAnimName == string.Empty)
            {
                enabled = false;
                yield return NodeResult.Failure;
            }

           
            if (0 == m_actorID)
            {
                enabled = false;
                yield return NodeResult.Failure;
            }
           

            if (null == m_actor &&
                (!_InitParam()))
            {
                enabled = false;
                yield return NodeResult.Failure;
            }
            
            // Every negative index fails, not only the -1 default.
            if (SkillIndex < 0)
            {
                enabled = false;
                yield return NodeResult.Failure;
            }
            
            


            // registe animation event
            gameObject.SendMessage(SkillBehaivourDefines.SKILL_BEHAVIOUR_REGISTE_ANIMATION,
                                   m_param, 
                                   UnityEngine.SendMessageOptions.RequireReceiver
                );

        }

        public override string ToString()
        {
            return string.Format("[行为] 技能 {0} 注册动画{1}回调 ", SkillIndex, m_strAnimName);
        }
    }
}
