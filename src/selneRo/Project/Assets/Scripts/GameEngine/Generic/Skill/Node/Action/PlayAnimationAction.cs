/*
 * Action node that starts AnimationName on the actor at AnimationSpeed and reports success. A clip
 * that is already playing is not restarted.
 */
using React;
using System.Collections.Generic;
using selneRo.Project.Assets.Scripts.GameEngine.Generic.Skill.Node.Condition;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
using selneRo.Project.Assets.Scripts.GameLogic.Skill;

namespace selneRo.Project.Assets.Scripts.GameEngine.Generic.Skill.Node.Action
{
    [xReactNode("播放动画行为")]
    [ReactNode]
    public class PlayAnimationAction : BaseActorNode
    {
        [ReactVar]
        public string AnimationName = string.Empty;
        [ReactVar]
        public float AnimationSpeed = 1.0f;

        public override IEnumerator<NodeResult> NodeTask()
        {
            if (0 == m_actorID)
            {
                yield return NodeResult.Failure;
            }

            // Once a failed actor lookup has disabled this node, later runs fail here.
            if (!enabled)
            {
                yield return NodeResult.Failure;
            }
            
            if (null == m_actor &&
                (!_InitParam()))
            {
                enabled = false;
                yield return NodeResult.Failure;
            }
            
            if (AnimationName == string.Empty)
            {
                yield return NodeResult.Failure;   
            }
            if (null == m_actor.animation)
            {
                yield return NodeResult.Failure;
            }
            
            // The speed is applied only when the clip is started here, so a clip that is already
            // playing keeps its current speed.
            if (!m_actor.animation.IsPlaying(AnimationName))
            {
                m_actor.animation.SetAnimationSpeed(AnimationName, AnimationSpeed);
                m_actor.animation.Play(AnimationName, false);
            }
          
            yield return NodeResult.Success;
        }

        public override string ToString()
        {
            return string.Format("[行为] 播放动画{0}，速率为{1}", AnimationName,AnimationSpeed);
        }

    }
}
