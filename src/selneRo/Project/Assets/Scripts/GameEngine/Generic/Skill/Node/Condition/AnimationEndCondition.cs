/*
 * Condition node that waits for AnimationName to end on the actor. Each run registers
 * _OnEndAnimation for the clip's end event. It also starts the clip at AnimationSpeed when Play is
 * set and the clip is not already playing. It reports Running until the callback has set
 * m_bFinished. The callback unregisters itself, and Abort also unregisters it and clears the flag.
 */
using System.Collections.Generic;
using React;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;

namespace selneRo.Project.Assets.Scripts.GameEngine.Generic.Skill.Node.Condition
{
    [ReactNode]
    [xReactNode("等待动画播放完成条件")]
    public class AnimationEndCondition : BaseActorNode
    {
        [ReactVar]
        public string AnimationName = string.Empty;
        [ReactVar]
        public bool Play = true;
        [ReactVar]
        public float AnimationSpeed = 1f;
        /// <summary>
        /// Set by the end-event callback and consumed by NodeTask, which reads and resets it in one
        /// step so that one end event produces one Success.
        /// </summary>
        [System.NonSerialized]
        private bool m_bFinished = false;

        public override void Abort()
        {
            base.Abort();
            if (null != m_actor && null != m_actor.animation)
            {       
                m_actor.animation.UnregisterKeyEndEvent(AnimationName, _OnEndAnimation);
            }
            m_bFinished = false;
        }

        public override IEnumerator<NodeResult> NodeTask()
        {
            if (0 == m_actorID)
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
                enabled = false;
                yield return NodeResult.Failure;
            }

            if (null == m_actor.animation)
            {
                enabled = false;
                yield return NodeResult.Failure;
            }

            if (!m_actor.animation.HasAnimation(AnimationName))
            {
                enabled = false;
                yield return NodeResult.Failure;
            }
            // Registration comes before Play, so the handler is in place when a clip started by
            // this run plays out.
            m_actor.animation.RegisterKeyEndEvent(AnimationName, _OnEndAnimation);
            if (Play && !m_actor.animation.IsPlaying(AnimationName))
            {
                m_actor.animation.SetAnimationSpeed(AnimationName, AnimationSpeed);
                m_actor.animation.Play(AnimationName, false);
            }

            // Reading and then clearing reports a finish once; the next run starts from false
            // again.
            bool bFinished = m_bFinished;
            m_bFinished = false;
            yield return bFinished ? NodeResult.Success : NodeResult.Running;
        }

        public override string ToString()
        {
            return string.Format("[条件] 检查{0}播放速度为{1}的动画 是否播放完成", AnimationName, AnimationSpeed);
        }

        private void _OnEndAnimation(string strAnimName)
        {
            m_bFinished = true;
            m_actor.animation.UnregisterKeyEndEvent(AnimationName, _OnEndAnimation);
        }
    }
}
