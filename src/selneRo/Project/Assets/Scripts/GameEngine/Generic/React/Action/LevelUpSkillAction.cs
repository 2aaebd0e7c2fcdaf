/*
 * Behaviour-tree action that requests a level-up of the actor's skill at SkillIndex. _InitParam
 * extends the base setup by resolving the HeroSkillModel for that index. NodeTask passes the
 * model's ID and the actor to UseHeroSkillHelper.RequestLevelSkill and maps the returned bool to
 * Success or Failure.
 */
using UnityEngine;
using React;
using System.Collections;
using System.Collections.Generic;
using selneRo.Project.Assets.Scripts.GameLogic;
using selneRo.Project.Assets.Scripts.GameLogic.Skill;
using selneRo.Project.Assets.Scripts.LevelScript.Actor;
using Actor = selneRo.Project.Assets.Scripts.LevelScript.Actor.Actor;

namespace selneRo.Project.Assets.Scripts.GameEngine.Generic.React.Action
{
    [ReactNode]
    [xReactNode("升级技能行为")]
    public class LevelUpSkillAction : BaseActorNode
    {
        /// <summary>
        /// Index passed to GetSkillModelByIndex; an index with no model makes initialization fail.
        /// </summary>
        [ReactVar]
        public int SkillIndex;
        Actor.HeroSkillModel m_heroSkillModel;

        override public System.Collections.Generic.IEnumerator<NodeResult> NodeTask()
        {
            #region 通用部分
            if (m_actorID == 0)
            {
                yield return NodeResult.Failure;
            }

            if (null == m_actor)
            {
                if (false == _InitParam())
                {
                    this.enabled = false;
                    yield return NodeResult.Failure;
                }
            }

            // The model is only resolved in _InitParam, so it stays null when that lookup found
            // nothing.
            if (m_heroSkillModel == null)
            {
                yield return NodeResult.Failure;
            }

            #endregion

            yield return UseHeroSkillHelper.RequestLevelSkill(m_heroSkillModel.ID, m_actor) ? NodeResult.Success : NodeResult.Failure;
        }

        public override string ToString()
        {
            return string.Format("[Action]升级索引为{0}的技能", SkillIndex);
        }

        /// <summary>
        /// The base setup runs first because m_actor must exist before its skill model can be
        /// looked up; false is returned if either step fails.
        /// </summary>
        protected override bool _InitParam()
        {
            if (false == base._InitParam())
            {
                return false;
            }
            m_heroSkillModel = m_actor.GetSkillModelByIndex(SkillIndex);
            if (m_heroSkillModel == null)
            {
                return false;
            }
            return  true;
        }
    }
}
