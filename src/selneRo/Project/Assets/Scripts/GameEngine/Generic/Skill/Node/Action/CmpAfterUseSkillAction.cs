/*
 * Action node that runs the end-of-skill handling for the skill at SkillIndex. In PVE combat it
 * calls UseHeroSkillHelper.CmplAfterUseSkill locally. Otherwise only the main hero's node sends
 * combat protocol 115 to the server, carrying the skill ID, the current enemy's ID (0 when there
 * is none) and END_OPERATE. Other actors send nothing.
 */
using System.Collections.Generic;
using React;
using selneRo.Project.Assets.Scripts.DataManager.Combat;
using selneRo.Project.Assets.Scripts.GameLogic.Skill;
using selneRo.Project.Assets.Scripts.LevelScript.Actor.Actor;
using selneRo.Project.Assets.Scripts.LevelScript.LevelConfig;
using selneRo.Project.Assets.Scripts.RemoteScript;
using xGameUtility;

namespace selneRo.Project.Assets.Scripts.GameEngine.Generic.Skill.Node.Action
{
    [ReactNode]
    [xReactNode("调用技能结束处理行为")]
    public class CmpAfterUseSkillAction:BaseActorNode 
    {
        [ReactVar]
        public int SkillIndex = -1;

        public override IEnumerator<NodeResult> NodeTask()
        {
            if(SkillIndex == -1)
            {
                enabled = false;
                yield return NodeResult.Failure;
            }

            if(0 == m_actorID)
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

            // An index with no skill model ends the node with a failure.
            HeroSkillModel skillModel = m_actor.GetSkillModelByIndex(SkillIndex);
            if (null == skillModel)
            {
                enabled = false;
                yield return NodeResult.Failure;
                yield break;
            }
    

            // The combat mode decides where the handling runs: locally in PVE, through the server
            // in any other mode.
            if (TSingleton<CombatDataRemoteManager>.GetInstance().comBatModel == CombatModel.PVE)
            {
                UseHeroSkillHelper.CmplAfterUseSkill(skillModel.ID, m_actor);
            }
            else if (TSingleton<LevelInfoManager>.GetInstance().GetMainHeroID() == m_actor.InstanceID)
            {

                // The enemy ID is cast to short and the operation to byte, which fixes the element
                // types of the payload. It is sent with the actor's team ID on the MAIN_CHALLENGE
                // channel.
                TSingleton<NetManager>.GetInstance().SendToServerCombatProtcol(
                115,
                new object[] { skillModel.ID, (short)((null == m_actor.CurrentEnemy) ? 0 : m_actor.CurrentEnemy.InstanceID), (byte)COMABT_OPERAOTE.END_OPERATE },
         m_actor.TeamID, COMBAT_CHANNEL.MAIN_CHALLENGE
         );
            }

            yield return NodeResult.Success;
        }

        public override string ToString()
        {
            return string.Format("[行为] 技能 {0} 结束处理行为 ", SkillIndex);
        }
    }
}
