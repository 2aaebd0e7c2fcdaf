/*
 * A behaviour-tree condition that looks up the actor's skill model at CheckSkillIndex and reports
 * Success when the model matches the state chosen in skillstate, otherwise Failure. Like the other
 * condition nodes here, it resolves the actor lazily through _InitParam before reading any skill
 * data.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using React;
using xGameData.Charactor;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
using selneRo.Project.Assets.Scripts.LevelScript.Actor;
using Actor = selneRo.Project.Assets.Scripts.LevelScript.Actor.Actor;

namespace selneRo.Project.Assets.Scripts.GameEngine.Generic.React.Condition
{
	[ReactNode()]
    [xReactNode("检查技能状态OK CD 激活")]
    internal class CheckSkillStateByIndex : BaseActorNode
	{
        [ReactVar("技能索引")]
        public int CheckSkillIndex;
        /// <summary>
        /// Selects which of the four tests NodeTask applies; it defaults to the ready test.
        /// </summary>
        public SkillState skillstate = SkillState.Skill_OKing;

		public override IEnumerator<NodeResult> NodeTask()
		{
            if ((0 == m_actorID))
            {
                yield return NodeResult.Failure;
            }

            // Resolution is tried only while m_actor is still null; if _InitParam fails, the node
            // disables itself.
            if (null == m_actor && !_InitParam())
            {
                enabled = false;
                yield return NodeResult.Failure;
            }

            // A null model fails the check before any state is read.
            Actor.HeroSkillModel model = m_actor.GetSkillModelByIndex(CheckSkillIndex);

            if (null == model)
            {
                yield return NodeResult.Failure;
            }

            if (SkillState.Skill_OKing == skillstate)
            {
                // Ready means the cooldown is zero or below, or the skill is releasing; e.g.
                // cdTime 0.5 with ReleasingTime 0.2 still succeeds.
                if (model.cdTime <= 0 || model.ReleasingTime > 0.0f)
                {
                    yield return NodeResult.Success;
                }
            }
            else if (SkillState.Skill_NOLearn == skillstate)
            {
                // A level of zero or below counts as not learned.
                if (0 >= model.level.Value)
                {
                    yield return NodeResult.Success;
                }
            }
            else if (SkillState.Skill_CDing == skillstate)
            {
                // A cooldown of exactly zero counts as ready, not as cooling down.
                if (model.cdTime > 0 && model.ReleasingTime == 0.0f)
                {
                    yield return NodeResult.Success;
                }
            }
            else if (SkillState.Skill_ISInvoke == skillstate)
            {
                // The invoke state needs both a finished cooldown and the model's Active flag.
                if (model.cdTime <= 0 && model.Active)
                {
                    yield return NodeResult.Success;
                }
            }

            // Reached when no branch matched, including a skillstate value outside the four
            // handled cases.
            yield return NodeResult.Failure;
		}

		override public string ToString()
		{   
			return "[Condition] 自己是否处于" + CheckSkillIndex + "技能状态 ";
		}
	}
}
