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
using selneRo.Project.Assets.Scripts.GameLogic.PlayerBag;
using selneRo.Project.Assets.Scripts.GameLogic.PlayerBag.ConcreateBag;
using selneRo.GameLogic.BattleTeachSystem;
using xGameUtility;

namespace selneRo.Project.Assets.Scripts.GameEngine.Generic.React.LevelBehaviour.Condition
{
    /// <summary>
    /// 检查教学进度
    /// </summary>
    [global::React.ReactNode, xReactNode("检查教学进度")]
    public class CheckTeachAction : LevelNode
    {
        //选择比较方式
        public CompareMethod method = CompareMethod.Equal;
        //当前教学进度
        private int currentStep = TSingleton<BattleTeachSys>.GetInstance().currentStep;
        //目标教学进度
        [global::React.ReactVar]
        public int teachStep;

        /// <summary>
        /// Behaviour-tree condition on tutorial progress. Each run reads currentStep fresh from the
        /// BattleTeachSys singleton, replacing the value taken when the node was constructed, then
        /// compares it with teachStep using method. It never calls _InitParam, so it does not
        /// depend on a registered level trigger.
        /// </summary>
        public override IEnumerator<NodeResult> NodeTask()
        {
            //获取当前教学进度
            currentStep = TSingleton<BattleTeachSys>.GetInstance().currentStep;
            //比较
            if (method == CompareMethod.Equal)
            {
                // The current step is the left operand. With teachStep 5, a current step of 3
                // passes Less and LessEqual; 5 passes Equal, GreaterEqual and LessEqual; 7 passes
                // Greater and GreaterEqual.
                yield return currentStep == teachStep ? NodeResult.Success : NodeResult.Failure;
            }
            else if (method == CompareMethod.Greater)
            {
                yield return currentStep > teachStep ? NodeResult.Success : NodeResult.Failure;
            }
            else if (method == CompareMethod.GreaterEqual)
            {
                yield return currentStep >= teachStep ? NodeResult.Success : NodeResult.Failure;
            }
            else if (method == CompareMethod.Less)
            {
                yield return currentStep < teachStep ? NodeResult.Success : NodeResult.Failure;
            }
            else if (method == CompareMethod.LessEqual)
            {
                yield return currentStep <= teachStep ? NodeResult.Success : NodeResult.Failure;
            }
            yield return NodeResult.Failure;
        }

        public override string ToString()
        {
            // The text lists the operator before the target step and leaves out the current step,
            // which is only read when the task runs.
            return string.Format("[Condition] 返回与当前教学进度比较结果 {0} 于 {1}", method, teachStep);
        }
    }
}
