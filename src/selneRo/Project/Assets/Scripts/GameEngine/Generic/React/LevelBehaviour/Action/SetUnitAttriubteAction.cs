/*
 * Behaviour-tree action that shifts one attribute of a character found by ActorID. It fails and
 * disables itself if the character is missing; otherwise it adds Value to the attribute selected
 * by ValueType and succeeds.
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

namespace selneRo.Project.Assets.Scripts.GameEngine.Generic.React.LevelBehaviour.Action
{
    /// <summary>
    /// 设置单位属性值行为
    /// </summary>
    [global::React.ReactNode, xReactNode("设置单位属性值行为")]
    public class SetUnitAttriubteAction : SceneNode
    {
        [global::React.ReactVar("单位实例ID")]
        public int ActorID;

        [global::React.ReactVar]
        public int Value;

        /// <summary>
        /// Attribute key passed to ModifyCurrentValue; unlike ActorID and Value, this plain field
        /// carries no ReactVar attribute.
        /// </summary>
        public int ValueType = 2101;

        public override IEnumerator<NodeResult> NodeTask()
        {
            //这个角色是不是存在
            DynamicCharactor actor = DynamicCharactorMgr.GetInstance().FindCharactor(ActorID);
            if (null == actor)
            {
                enabled = false;
                yield return NodeResult.Failure;
                yield break;
            }

            DevDebug.Log("SetUnitAttriubteAction ");
            // The change is relative, not an assignment: the callback returns the current value
            // plus Value, so a current 50 with Value -20 yields 30, and a Value of 0 leaves it as
            // it was.
            actor.DynamicData.ModifyCurrentValue(ValueType, (iCurrent) =>
                {
                    return iCurrent + Value;
                }
            );
            yield return NodeResult.Success;
        }

        public override string ToString()
        {
            // Describes the node by ActorID and the ValueType key only; Value does not appear in
            // the text.
            return string.Format("[Action]设置{0}单位{1}属性", ActorID, ValueType);
        }

    }
}
