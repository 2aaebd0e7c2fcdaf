/*
 * Behaviour-tree action node that writes CurSkillCD into the cdTime of the actor's skill model at
 * SkillIndex. It fails while SkillIndex is the -1 default, while the actor ID is 0, or when
 * _InitParam cannot resolve the actor. An index with no skill model still reports success and
 * changes nothing.
 */
using System.Collections.Generic;
using React;
using selneRo.Project.Assets.Scripts.LevelScript.Actor.Actor;

namespace selneRo.Project.Assets.Scripts.GameEngine.Generic.Skill.Node.Action
{
    [ReactNode]
    [xReactNode("改变技能CD行为")]
    public class ChangeSkillCdAction : BaseActorNode
    {
        /// <summary>
        /// -1 marks an unset index and makes the node fail.
        /// </summary>
        [ReactVar]
        public int SkillIndex = -1;

        [ReactVar]
        public float CurSkillCD;

        public override IEnumerator<NodeResult> NodeTask()
        {
            if (SkillIndex == -1)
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

            HeroSkillModel skillModel = m_actor.GetSkillModelByIndex(SkillIndex);
            if (null != skillModel)
            {
                skillModel.cdTime = CurSkillCD;
            }
           
            yield return NodeResult.Success;
        }

        public override string ToString()
        {
            return string.Format("[行为] 技能 {0}CD 修改为{1} ", SkillIndex,CurSkillCD);
        }
    }
}
