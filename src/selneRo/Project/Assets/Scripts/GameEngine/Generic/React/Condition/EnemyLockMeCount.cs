/*
 * A condition that counts the characters the manager returns for the actor's team ID, instance ID
 * and roletype, and compares that count with Value using method. The manager fills a reused list
 * that is cleared right after its size is taken, so only the count reaches the comparison.
 */
using React;
using System.Collections.Generic;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
using xGameData.Charactor;
using EACTORROLETYPE = xGameData.Charactor.CharactorDataDefine.EACTORROLETYPE;

namespace selneRo.Project.Assets.Scripts.GameEngine.Generic.React.Condition
{
    [ReactNode()]
    [xReactNode("锁定我为目标的敌人数量")]
    public class EnemyLockMeCount : BaseActorNode
    {
        public EACTORROLETYPE roletype;
        public CompareMethod method;

        [ReactVar]
        public int Value;
        /// <summary>
        /// Number of matching characters found in the current evaluation.
        /// </summary>
        private int lockMeCount;
        private List<DynamicCharactor> targeList = new List<DynamicCharactor>();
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

            // The manager decides which characters match; this node only uses how many come back.
            DynamicCharactorMgr.GetInstance().getTypeActorByFilter_LockMe(m_actor.TeamID, m_actor.InstanceID, roletype, targeList);
            lockMeCount = targeList.Count;
            targeList.Clear();

            if (method == CompareMethod.Equal)
            {
                yield return (lockMeCount != Value) ? NodeResult.Failure : NodeResult.Success;
            }
            else if (method == CompareMethod.Greater)
            {
                // Each branch tests the inverse of its comparison for Failure; Greater fails on
                // count <= Value, so with Value 2 a count of 3 succeeds and 2 fails.
                yield return (lockMeCount <= Value) ? NodeResult.Failure : NodeResult.Success;
            }
            else if (method == CompareMethod.GreaterEqual)
            {
                // GreaterEqual fails only when the count is below Value; e.g. Value 2 and a count
                // of 2 succeeds.
                yield return (lockMeCount < Value) ? NodeResult.Failure : NodeResult.Success;
            } 
            else if (method == CompareMethod.Less)
            {
                yield return (lockMeCount >= Value) ? NodeResult.Failure : NodeResult.Success;
            }
            else if (method == CompareMethod.LessEqual)
            {
                yield return (lockMeCount > Value) ? NodeResult.Failure : NodeResult.Success;
            }
            // Fallback for a method outside the five cases.
            yield return NodeResult.Failure;
        }

        override public string ToString()
        {
            // The count is the left-hand side and Value the right-hand side of the comparison
            // named by method.
            return string.Format("敌人 {0} 锁定我为目标的数量是否 {1} THAN {2}", roletype, method, Value);
        }
    }
}
