/*
 * A condition that measures the distance between the actor and its current enemy with
 * xGameObjectUtility.DistanceWithBound, passing both collider radii, and compares it with Value
 * using method. It fails when there is no current enemy. The radii and the distance are kept in
 * fields but are recomputed on every evaluation.
 */
using React;
using System.Collections.Generic;
using xGameUtility.Helper;

namespace selneRo.Project.Assets.Scripts.GameEngine.Generic.React.Condition
{
    [ReactNode()]
    [xReactNode("目标距离条件")]
    public class DistanceWithEnemy : BaseActorNode
    {
        [ReactVar]
        public float Value;
        /// <summary>
        /// Selects one of five comparisons, with the measured distance on the left and Value on the
        /// right.
        /// </summary>
        public CompareMethod method;
        private float fSelfBound;
        private float fEnmeyBound;
        private float fDist;

        public override IEnumerator<NodeResult> NodeTask()
        {
            if ((0 == m_actorID))
            {
                yield return NodeResult.Failure;
            }

            if (null == m_actor && !_InitParam())
            {
                enabled = false;
                yield return NodeResult.Failure;
            }

            // Having no enemy fails without disabling the node, so a later evaluation can succeed
            // once an enemy is set.
            if (null == m_actor.CurrentEnemy)
            {
                yield return NodeResult.Failure;
            }

            fSelfBound = m_actor.colliderRaidus;
            fEnmeyBound = m_actor.CurrentEnemy.colliderRaidus;
            fDist = xGameObjectUtility.DistanceWithBound(m_actor.transform.position, fSelfBound, m_actor.CurrentEnemy.transform.position, fEnmeyBound);

            if (method == CompareMethod.Equal)
            {
                // Each branch yields Failure when its comparison is false; e.g. with Less and
                // Value 5, a distance of 5 fails and 4.9 succeeds. Equal uses exact float
                // equality.
                yield return (fDist != Value) ? NodeResult.Failure : NodeResult.Success;
            }
            else if (method == CompareMethod.Greater)
            {
                yield return !(fDist > Value) ? NodeResult.Failure : NodeResult.Success;
            }
            else if (method == CompareMethod.GreaterEqual)
            {
                yield return !(fDist >= Value) ? NodeResult.Failure : NodeResult.Success;
            }
            else if (method == CompareMethod.Less)
            {
                yield return !(fDist < Value) ? NodeResult.Failure : NodeResult.Success;
            }
            else if (method == CompareMethod.LessEqual)
            {
                yield return !(fDist <= Value) ? NodeResult.Failure : NodeResult.Success;
            }
            // Fallback for a method outside the five cases.
            yield return NodeResult.Failure;
        }

        override public string ToString()
        {
            return string.Format("[Condition] 敌人与自己的距离 {0} 于 {1}",
            method, Value);
        }
    }
}
