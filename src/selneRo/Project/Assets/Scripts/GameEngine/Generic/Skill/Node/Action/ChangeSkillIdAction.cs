/*
 * Action node that overwrites a skill ID held in the actor's ExtraData with CurSkillID. It first
 * runs the same SkillIndex, actor ID and actor checks as the other skill action nodes.
 */
using System.Collections.Generic;
using React;
using xGameUtility;

namespace selneRo.Project.Assets.Scripts.GameEngine.Generic.Skill.Node.Action
{
    [xReactNode("改变技能ID行为")]
    [ReactNode]
    public class ChangeSkillIdAction : BaseActorNode
    {
        [ReactVar]
        public int SkillIndex = -1;
        [ReactVar]
        public int CurSkillID;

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

            // ExtraData slots are passed SkillIndex + 1, so skill index 0 writes slot 1.
            _ChangeSkillId(SkillIndex + 1 , CurSkillID);

            yield return NodeResult.Success;
        }

        public override string ToString()
        {
            return string.Format("[行为] 技能 {0} 修改为{1} ", SkillIndex,CurSkillID);
        }

        /// <summary>
        /// The calculator ignores the ID it receives and returns value; with value 2003 it yields
        /// 2003 whatever the slot held.
        /// </summary>
        private void _ChangeSkillId(int index,int value)
        {
            m_actor.ExtraData.ModifyBaseValue(index,
                new TCalulatorI1((int skillid) =>
                {
                    return value;
                })
                );
        }
    }
}
