/*
 * Condition node that reports Running until AnimationName on the actor has played far enough, then
 * Success. When WaitPercent is exactly 1 it compares the animation's current time with the clip
 * length cached in m_fTotalTime. For any other value it compares the normalized time with
 * WaitPercent. When Play is set it starts the clip at AnimationSpeed if it is not already playing.
 * A clip that is still not playing fails the node.
 */
using React;
using System.Collections.Generic;
using selneRo.Project.Assets.Scripts.GameLogic.Skill;

namespace selneRo.Project.Assets.Scripts.GameEngine.Generic.Skill.Node.Condition
{
    [xReactNode("等待动画条件")]
    [ReactNode]
    public class WaitForAnimationAction : BaseActorNode
    {
        [ReactVar]
        public string AnimationName = string.Empty;
        /// <summary>
        /// Fraction of the clip to wait for, from 0 to 1. A value of 0.5 succeeds once the
        /// normalized time reaches 0.5, while exactly 1.0 switches to the absolute-time test.
        /// </summary>
        [ReactVar]
        public float WaitPercent = 1.0f;
        [ReactVar]
        public bool Play = true;
        [ReactVar]
        public float AnimationSpeed = 1.0f;
        /// <summary>
        /// Cached clip length; 0 means not yet known and is filled in lazily by NodeTask.
        /// </summary>
        [System.NonSerialized]
        private float m_fTotalTime;

        /// <summary>
        /// The clip length is cached at Init, only if the actor and animation exist then; otherwise
        /// it is cached when the task first resolves the actor. A pooled tree comes back here for
        /// its next actor, so a length cached for the last one is dropped.
        /// </summary>
        public override void Init(Reactor r)
        {
            base.Init(r);
            m_fTotalTime = 0;
            if (null != m_actor && m_actor.animation != null)
            {
                m_fTotalTime = this.m_actor.animation.GetAnimationLength(this.AnimationName);
            }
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
                yield return NodeResult.Failure;
            }

            if (null == m_actor.animation)
            {
                yield return NodeResult.Failure;
            }

            if (!m_actor.animation.HasAnimation(AnimationName))
            {
                yield return NodeResult.Failure;
            }

            // Zero is the not-yet-cached marker, so a clip whose reported length is 0 is looked up
            // again on every run.
            if (0 == m_fTotalTime)
            {
                m_fTotalTime = m_actor.animation.GetAnimationLength(AnimationName);
            }

            if (Play && !m_actor.animation.IsPlaying(AnimationName))
            {
                m_actor.animation.SetAnimationSpeed(AnimationName, AnimationSpeed);
                m_actor.animation.Play(AnimationName, false);
            }

            // Checked after the optional start, so with Play cleared a clip that is not already
            // playing fails instead of waiting.
            if (!m_actor.animation.IsPlaying(AnimationName))
            {
                yield return NodeResult.Failure;
            }

            // Exact float comparison: only the literal 1.0 takes this branch, and 0.999 uses
            // normalized time.
            if (WaitPercent == 1.0f)
            {
                // With a cached length of 2.0 this succeeds once CurTime() reaches 2.0.
                yield return
                    (m_actor.animation.CurTime() >= m_fTotalTime) ?
                    NodeResult.Success : NodeResult.Running;
            }
            else
            {
                yield return
                    m_actor.animation.CurNormlizedTime() >= WaitPercent ?
                    NodeResult.Success : NodeResult.Running;
            }
        }

        public override string ToString()
        {
            // WaitPercent is shown as a percentage, so 0.5 prints 50.
            return string.Format("[条件] 检查动画 {0} 是否播放到 {1}% 播放速度为 {2}", AnimationName, WaitPercent * 100.0f,AnimationSpeed);
        }
    }
}
