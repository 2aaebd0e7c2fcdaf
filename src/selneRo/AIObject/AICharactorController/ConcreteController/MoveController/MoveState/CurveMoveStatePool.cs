/*
 * Pool entry point for curve-move states. It takes a CurveMoveState from the shared pool and
 * initialises it with a position and the summon parameters before returning it. The nested enum
 * ties this state to the controller's curve move type.
 */
using UnityEngine;
using selneRo.Project;
using selneRo.Project.Assets.Scripts.AIObject;
using selneRo.Project.Assets.Scripts.GameLogic.Skill.SkillEffect.Invokers;
using xGameData.Charactor;
using xGameData.Charactor.ConcreteCharactor.AICharactor;
using xGameUtility;
using selneRo.Project.Assets.Scripts.GameLogic.Skill.SkillEffect;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
using selneRo.Project.Assets.Scripts.GameLogic.Helper;
using xGameData.Charactor.ConcreteCharactor;
using selneRo.Project.Assets.Scripts.DataManager;

namespace selneRo.AIObject.AICharactorController.ConcreteController.MoveController.MoveState
{
    class CurveMoveStatePool : TPoolClass<CurveMoveState>
    {
        /// <summary>
        /// The summon move type that makes this state: a curve (MoveType_MoveCurve).
        /// </summary>
        public enum MoveType
        {
            /// <summary>
            /// Uses the same integer value as MoveType_MoveCurve, cast from that enum.
            /// </summary>
            CurveMoveType = (int)AICharactorControllerDefine.MoveType.MoveType_MoveCurve,
        }

        public static CurveMoveState AutoCreate(Vector3 postion, SummonInstAIAddToSceneParam AIParam)
        {
            // The instance may come from the pool, so Init is called before the state is returned.
            CurveMoveState state = TPoolClass<CurveMoveState>.AutoCreate();
            state.Init(postion, AIParam);
            return state;
        }
    }
}
