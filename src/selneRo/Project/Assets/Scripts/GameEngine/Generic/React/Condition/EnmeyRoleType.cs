/*
 * Checks the role type of the actor's current enemy. The same id and lazy-init guards come first,
 * and they disable the node only when initialization fails.
 */
using React;
using System.Collections.Generic;
using xGameData.Charactor;
using EACTORROLETYPE = xGameData.Charactor.CharactorDataDefine.EACTORROLETYPE;


namespace selneRo.Project.Assets.Scripts.GameEngine.Generic.React.Condition
{
    /// <summary>
    /// Tests whether the current enemy's static role type equals Type; fails when there is no
    /// enemy.
    /// </summary>
    [ReactNode()]
    [xReactNode("目标角色类型条件")]
    public class EnmeyRoleType : BaseActorNode
    {
        public EACTORROLETYPE Type;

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

            // A missing enemy fails without disabling the node, so the check resumes once a target
            // is acquired.
            if (null == m_actor.CurrentEnemy)
            {
                yield return NodeResult.Failure;
            }
            // Only an exact match between the enemy's role type and Type succeeds.
            yield return (m_actor.CurrentEnemy.staticData.RoleType != Type) ? NodeResult.Failure : NodeResult.Success;
        }

        override public string ToString()
        {
            return string.Format("[Condition] 当前目标类型是否为 {0}", Type);
        }
    }
}
