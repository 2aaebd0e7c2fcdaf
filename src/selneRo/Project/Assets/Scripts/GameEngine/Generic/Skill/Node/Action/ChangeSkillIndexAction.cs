/*
 * Action node that checks CurSkillIndex, LastSkillIndex, the actor and the actor's
 * ReleaseSkillController. It then passes both indexes to _ChangeSkillIndex and reports success.
 */
using System.Collections.Generic;
using React;
using selneRo.Project.Assets.Scripts.GameLogic.Skill;

namespace selneRo.Project.Assets.Scripts.GameEngine.Generic.Skill.Node.Action
{
    [ReactNode]
    [xReactNode("改变技能Index行为")]
    public class ChangeSkillIndexAction : BaseActorNode
    {
        /// <summary>
        /// Both indexes use -1 as the unset marker, and the node fails if either is still -1.
        /// </summary>
        [ReactVar]
        public int CurSkillIndex = -1;
        [ReactVar]
        public int LastSkillIndex = -1;

        /// <summary>
        /// Read again from m_actor.SkillController on every run; a null controller makes the node
        /// fail.
        /// </summary>
        private ReleaseSkillController m_skillController;//技能释放控制类
      
        public override IEnumerator<NodeResult> NodeTask()
        {
            if (CurSkillIndex == -1 || LastSkillIndex == -1)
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

            m_skillController = m_actor.SkillController;
            if (m_skillController == null)
            {
                enabled = false;
                yield return NodeResult.Failure;
            }

            _ChangeSkillIndex(CurSkillIndex , LastSkillIndex);

            yield return NodeResult.Success;
        }

        public override string ToString()
        {
            return string.Format("[行为] 技能 {0} 修改为{1} ", CurSkillIndex, LastSkillIndex);
        }

        private void _ChangeSkillIndex(int index1,int index2)
        {
            
        }
    }
}
