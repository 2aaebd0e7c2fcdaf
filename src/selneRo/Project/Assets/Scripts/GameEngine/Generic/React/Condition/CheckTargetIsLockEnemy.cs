/*
 * A condition that asks the character manager for characters filtered by the actor's team ID,
 * TargetRoleType and TeamRoleType, and succeeds when the actor itself appears in that result. The
 * result goes into a reused list field that is cleared before each result is yielded.
 */
using UnityEngine;
using System.Collections.Generic;
using React;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
using xGameData.Charactor;
using selneRo.Project.Assets.Scripts.LevelScript.Actor;
using EACTORROLETYPE = xGameData.Charactor.CharactorDataDefine.EACTORROLETYPE;

namespace selneRo.Project.Assets.Scripts.GameEngine.Generic.React.Condition
{
    [ReactNode()]
    [xReactNode("锁定目标条件")]
    public class CheckTargetIsLockEnemy : BaseActorNode
    {
        public EACTORROLETYPE TeamRoleType = EACTORROLETYPE.Eactor_Null;
        public EACTORROLETYPE TargetRoleType = EACTORROLETYPE.Eactor_Null;

        /// <summary>
        /// Reusable scratch list that the manager fills; it is cleared after each evaluation so
        /// entries don't carry over.
        /// </summary>
        protected List<DynamicCharactor> m_tempList = new List<DynamicCharactor>();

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

            // Which characters come back is decided inside the manager; this node only scans the
            // result for the actor.
            DynamicCharactorMgr.GetInstance().getTypeActorByFilter_NotTeam(m_actor.TeamID, TargetRoleType, TeamRoleType, m_tempList);

            if (m_tempList.Count > 0)
            {
                for (int i = 0; i < m_tempList.Count; i++)
                {
                    // Matching is by InstanceID, not by object reference.
                    if(m_tempList[i].InstanceID == m_actor.InstanceID)
                    {
                        // Cleared before the Success yield so the list is empty for the next
                        // evaluation.
                        m_tempList.Clear();
                        yield return NodeResult.Success;
                    }
                }
            }

            m_tempList.Clear();
            yield return NodeResult.Failure;
        }

       
        override public string ToString()
        {
            return string.Format("[Condition] 敌方 {1} 角色 锁定我方 {0} 角色为目标", this.TeamRoleType, this.TargetRoleType);
        }
    }
}
