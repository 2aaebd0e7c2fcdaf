/*
 * Configures pooled chest characters. Each chest is placed on the Default layer and given a static
 * controller, an FSM with only idle and dead states, and a pick action controller. Unlike
 * buildings, chests get no AI, sight, UI or mode-dependent controllers. The AI name, parameters,
 * combat info and mode arguments go unused.
 */
namespace selneRo.GameLogic.ConcreteCharactor.CharactorFactory.ConcreteCreator
{
    using UnityEngine;
    using selneRo.Project.Assets.Scripts.DataManager.Combat;
    using selneRo.Project.Assets.Scripts.GameLogic.ConcreteController.ActionController;
    using selneRo.Project.Assets.Scripts.GameLogic.ConcreteController.FSMController;
    using selneRo.Project.Assets.Scripts.GameLogic.ConcreteController.StaticsController;
    using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
    using selneRo.Project.Assets.Scripts.LevelScript.LevelConfig;
    using static xGameData.Charactor.CharactorDataDefine;
    using xGameUtility;
    using xGameUtility.Helper;
    using CharactorStates = selneRo.Project.Assets.Scripts.GameLogic.ConcreteController.FSMController.CharactorStates;
    internal class ChestCreator : AbastructCharactorCreator
    {
        protected ChestCreator()
        { }
        public ChestCreator(EACTORROLETYPE type)
            : base(type)
        {

        }

        protected override DynamicCharactor NewCharactorPtr(DynamicCharactorInitInfo initInfo)
        {
            DynamicCharactor charactor = DynamicCharactorPool.AutoCreate(initInfo);
            return charactor;
        }

        protected override void _InitRole(DynamicCharactor charactor, string strAIName, object[] Paramters, CombatCharInfo combatinfo, CombatModel combatModel, CombatMapMode mapMode, GameObject gameObject)
        {
            // The whole model hierarchy goes on the Default layer, regardless of team.
            xGameObjectUtility.ChangeLayersRecursively(gameObject.transform, "Default");

            CharactorStaticController staticController = TPoolClass<CharactorStaticController>.AutoCreate();
            charactor.AddController(staticController);

            LevelEventFSMController controller = LevelEventFSMControllerPool.AutoCreate(true);

            // Idle and dead states are added only if the character accepts the FSM. The idle state
            // receives an empty animation name.
            if (charactor.AddController(controller))
            {
                CharactorStates.CharactorIdleState idleState = CharactorStates.CharactorIdleStatePool.AutoCreate(string.Empty);
                controller.AddState((int)EBEHAVIORSTATE.BEHAVIOR_IDLE, idleState);

                CharactorStates.ChestDeadState deadState = TPoolClass<CharactorStates.ChestDeadState>.AutoCreate();
                controller.AddState((int)EBEHAVIORSTATE.BEHAVIOR_DEAD, deadState);
            }

            // The pick controller is attached whether or not the FSM was accepted.
            ChestPickActionController pickController = TPoolClass<ChestPickActionController>.AutoCreate();
            charactor.AddController(pickController);
        }
    }
}
