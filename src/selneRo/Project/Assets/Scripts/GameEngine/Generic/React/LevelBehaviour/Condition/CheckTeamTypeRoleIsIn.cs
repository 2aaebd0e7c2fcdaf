/*
 * Behaviour-tree condition that succeeds when the trigger's current target belongs to team TeamID
 * and has role RoleType, HERO by default. It resolves the trigger through _InitParam first and
 * fails if none is registered.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using React;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
using selneRo.Project.Assets.Scripts.LevelScript.LevelConfig;
using selneRo.Project.Assets.Scripts.GameEngine.Generic.Skill.Mono;
using selneRo.Project.Assets.Scripts.LevelScript.LevelUtility;
using selneRo.Project.Assets.Scripts.LevelScript.Actor;
using selneRo.Project.Assets.Scripts.GameLogic.Helper;
using selneRo.Project.Assets.Scripts.GameEngine.Generic.Skill.Mono.ConcreteHeroController;
using selneRo.Project.Assets.Scripts.GameLogic.Skill;
using selneRo.Project.Assets.Scripts.GameLogic.LevelTrigger;
using selneRo.Project.Assets.Scripts.GameLogic.GameStrategy.Combat;
using selneRo.Project.Assets.Scripts.GameEngine.Generic.React.Condition;

namespace selneRo.Project.Assets.Scripts.GameEngine.Generic.React.LevelBehaviour.Condition
{
    /// <summary>
    /// 检查角色类型是否满足
    /// </summary>
    [global::React.ReactNode, xReactNode("检查角色类型条件")]
    public class CheckTeamTypeRoleIsIn : LevelNode
    {
        [global::React.ReactVar]
        public int TeamID;
        /// <summary>
        /// Unlike TeamID, this field carries no ReactVar attribute.
        /// </summary>
        public xGameData.Charactor.CharactorDataDefine.EACTORROLETYPE RoleType = xGameData.Charactor.CharactorDataDefine.EACTORROLETYPE.HERO;

        public override IEnumerator<NodeResult> NodeTask()
        {
            if (!_InitParam())
            {
                yield return NodeResult.Failure;
                yield break;
            }

            DynamicCharactor actor = m_Trigger.CurrentTarget;
            if (null == actor)
            {
                yield return NodeResult.Failure;
            }

            // Both tests must hold: a hero on team 2 fails when TeamID is 1, and a non-hero on
            // team 1 fails when RoleType is HERO.
            yield return actor.TeamID == TeamID && actor.staticData.RoleType == RoleType ? NodeResult.Success : NodeResult.Failure;
        }

        public override string ToString()
        {
            // The text shows the configured team and role, not those of the current target.
            return string.Format("检查当前目标角色是否队伍为 {0} 角色类型为{1}", TeamID, RoleType);
        }
    }
}
