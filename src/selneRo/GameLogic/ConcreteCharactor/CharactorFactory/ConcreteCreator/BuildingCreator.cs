/*
 * Configures pooled characters for the building role types the factory assigns to this creator.
 * _InitRole drives the sequence: it pins the AI type to static, then moves the model onto a
 * per-team layer. It next attaches controllers according to role type, fog of war and combat mode.
 * Last, it adds an AI behaviour, but only for PVE buildings other than crystals and bases. Each
 * combat-mode decision reads CombatDataRemoteManager's current mode; the combatModel argument is
 * not consulted here.
 */
namespace selneRo.GameLogic.ConcreteCharactor.CharactorFactory.ConcreteCreator
{
    using System.Collections.Generic;
    using UnityEngine;
    using selneRo.Project.Assets.Scripts.DataManager.CharactorData;
    using selneRo.Project.Assets.Scripts.DataManager.Combat;
    using selneRo.Project.Assets.Scripts.GameEngine.ReactBehaviour;
    using selneRo.Project.Assets.Scripts.GameLogic.ConcreteController.ActionController;
    using selneRo.Project.Assets.Scripts.GameLogic.ConcreteController.EffectController;
    using selneRo.Project.Assets.Scripts.GameLogic.ConcreteController.FSMController;
    using selneRo.Project.Assets.Scripts.GameLogic.ConcreteController.NetController;
    using selneRo.Project.Assets.Scripts.GameLogic.ConcreteController.SightController;
    using selneRo.Project.Assets.Scripts.GameLogic.ConcreteController.StaticsController;
    using selneRo.Project.Assets.Scripts.GameLogic.ConcreteController.TargetController;
    using selneRo.GameLogic.ConcreteController.UIController;
    using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
    using selneRo.Project.Assets.Scripts.LevelScript.LevelConfig;
    using xGameData;
    using xGameData.Charactor;
    using static xGameData.Charactor.CharactorDataDefine;
    using xGameUtility;
    using xGameUtility.Helper;
    using CharactorStates = selneRo.Project.Assets.Scripts.GameLogic.ConcreteController.FSMController.CharactorStates;
    internal class BuildingCreator : AbastructCharactorCreator
    {
        protected BuildingCreator()
        { }
        public BuildingCreator(EACTORROLETYPE type)
            : base(type)
        {

        }

        /// <summary>
        /// Obtains the character through DynamicCharactorPool.AutoCreate with initInfo. No
        /// building-specific setup happens here; all of it runs in _InitRole.
        /// </summary>
        protected override DynamicCharactor NewCharactorPtr(DynamicCharactorInitInfo initInfo)
        {
            DynamicCharactor charactor = DynamicCharactorPool.AutoCreate(initInfo);
            return charactor;
        }

        protected override void _InitRole(DynamicCharactor charactor, string strAIName, object[] Paramters, CombatCharInfo combatinfo, CombatModel combatModel, CombatMapMode mapMode, GameObject gameObject)
        {
            // Buildings keep AIID_STATIC as their AI type even when an AI behaviour is attached
            // below.
            charactor.AIType = EACTORAITYPE.AIID_STATIC;

            this._InitLayer(charactor, gameObject);

            this._InitController(charactor, gameObject, combatinfo, combatModel, mapMode);

            // Crystals and bases never get an AI behaviour, and outside PVE no building does. The
            // behaviour name comes from _GetAIBehaviourName, given the role ID and strAIName.
            if (charactor.staticData.RoleType != EACTORROLETYPE.ACTORROLE_CRYSTAL 
                && charactor.staticData.RoleType != EACTORROLETYPE.ACTORROLE_BASEBASE
                && TSingleton<CombatDataRemoteManager>.GetInstance().comBatModel == CombatModel.PVE)
            {
                string aiName = _GetAIBehaviourName(charactor.staticData.RoleID, strAIName);
                this._InitAIBehaviour(charactor, gameObject, aiName);
            }
        }

        /// <summary>
        /// The tower reaction component is added only after base setup succeeds. If the base
        /// returns false, this returns false before any ReactTowerBehaviour is touched.
        /// </summary>
        protected override bool _InitAIBehaviour(DynamicCharactor actor, GameObject gameObject, string strAIName)
        {
            if (!base._InitAIBehaviour(actor, gameObject, strAIName))
            {
                return false;
            }

            if (actor.staticData.RoleType == EACTORROLETYPE.ACTORROLE_TOWER)
            {
                // An existing component on the model is reused. Running this again on the same
                // GameObject therefore leaves a single ReactTowerBehaviour, whose Context is the
                // latest actor.
                ReactTowerBehaviour rtBehavior = gameObject.GetComponent<ReactTowerBehaviour>();

                if (null == rtBehavior)
                {
                    rtBehavior = gameObject.AddComponent<ReactTowerBehaviour>();
                }

                if (null != rtBehavior)
                {
                    rtBehavior.Context = actor;
                }
            }

            return true;
        }

        private void _InitLayer(DynamicCharactor charactor, GameObject gameObject)
        {
            // Builds a per-team layer name; for example, TeamID 2 gives "Building_2".
            // LayerMask.NameToLayer returns -1 for a name not defined among the project's layers,
            // so a team without a configured layer falls back to "Default".
            string layerStr = string.Format("Building_{0}", charactor.TeamID);
            int layerid = LayerMask.NameToLayer(layerStr);

            if (layerid < 0)
            {
                layerStr = "Default";
            }

            // The layer is applied to the whole transform hierarchy, but isStatic is set only on
            // the root object.
            xGameObjectUtility.ChangeLayersRecursively(gameObject.transform, layerStr);
            gameObject.isStatic = true;

            // GetComponentsInChildren without includeInactive covers the root and active children
            // only, so renderers on inactive children keep their sorting layer.
            foreach (var rd in gameObject.transform.GetComponentsInChildren<Renderer>())
            {
                rd.sortingLayerName = "Role_Build";
            }

        }

        /// <summary>
        /// Attaches these controllers: one statistics controller, plus a target controller and an
        /// effect controller in every case. A sight controller goes to the player's own team when
        /// fog of war is off, and a fog controller to every building when fog of war is on. An FSM
        /// is added only in PVE, a net controller only in PVP, and a UI controller for everything
        /// except crystals.
        /// </summary>
        private void _InitController(DynamicCharactor charactor, GameObject gameObject, CombatCharInfo combatinfo, CombatModel combatModel, CombatMapMode mapMode)
        {
            // Towers and crystals share BuildingStaticsController, and bases get
            // BaseStaticsController. Every other building role falls through to
            // CharactorStaticController.
            if (charactor.staticData.RoleType == EACTORROLETYPE.ACTORROLE_TOWER || charactor.staticData.RoleType == EACTORROLETYPE.ACTORROLE_CRYSTAL)
            {
                BuildingStaticsController controller = TPoolClass<BuildingStaticsController>.AutoCreate();
                charactor.AddController(controller);
            }
            else if (charactor.staticData.RoleType == EACTORROLETYPE.ACTORROLE_BASEBASE)
            {
                BaseStaticsController controller = TPoolClass<BaseStaticsController>.AutoCreate();
                charactor.AddController(controller);
            }
            else
            {
                CharactorStaticController controller = TPoolClass<CharactorStaticController>.AutoCreate();
                charactor.AddController(controller);
            }

            HeroTargetController targetController = TPoolClass<HeroTargetController>.AutoCreate();
            charactor.AddController(targetController);

            if (charactor.TeamID == TSingleton<LevelInfoManager>.GetInstance().PlayerTeamID && !TSingleton<LevelInfoManager>.GetInstance().FogOfWar)
            {
                RoleSightController sightController = TPoolClass<RoleSightController>.AutoCreate();
                charactor.AddController(sightController); 
            }

            if (TSingleton<CombatDataRemoteManager>.GetInstance().comBatModel == CombatModel.PVE)
            {
                LevelEventFSMController controller = LevelEventFSMControllerPool.AutoCreate(true);

                // States are registered only when AddController accepts the FSM. If it is refused,
                // nothing else in this block runs and the building has no FSM states.
                if (charactor.AddController(controller))
                {
                    string idleAnimName = TSingleton<CharactorAnimationDataMgr>.GetInstance().GetAnimationName(charactor.staticData.RoleID, CharactorAnimType.AnimStand, 0);

                    CharactorStates.BuildingIdleState idleState = CharactorStates.BuildingIdleStatePool.AutoCreate(idleAnimName);
                    controller.AddState((int)EBEHAVIORSTATE.BEHAVIOR_IDLE, idleState);

                    CharactorStates.BuildAttackState attackState = TPoolClass<CharactorStates.BuildAttackState>.AutoCreate();
                    controller.AddState((int)EBEHAVIORSTATE.BEHAVIOR_ATTACK, attackState);

                    if (charactor.staticData.RoleType == EACTORROLETYPE.ACTORROLE_BASEBASE)
                    {
                        // Base buildings get one skill state per extra-data key; the predicate
                        // accepts every key, so all keys are collected. State IDs count up from
                        // BEHAVIOR_USINGSKILL, and each state receives its position i rather than
                        // the key value. For example, three keys give IDs USINGSKILL, USINGSKILL+1
                        // and USINGSKILL+2, with indices 0, 1 and 2.
                        List<int> listExtraKey = new List<int>();
                        charactor.staticData.GetKeyExtraDataByFun((int value) => { return true; } , listExtraKey);

                        for (int i = 0; i < listExtraKey.Count; ++i)
                        {
                            var skillState = CharactorStates.CharactorSkillStatePool.AutoCreate(i);
                            controller.AddState((int)EBEHAVIORSTATE.BEHAVIOR_USINGSKILL + i, skillState);
                        }
                    }

                    // idleAnimName is reused here to hold the death animation name, which feeds
                    // the dead state below.
                    idleAnimName = TSingleton<CharactorAnimationDataMgr>.GetInstance().GetAnimationName(charactor.staticData.RoleID, CharactorAnimType.AnimDeath, 0);

                    // Statues get their own dead state; every other building in PVE uses
                    // TowerDeadState.
                    if (charactor.staticData.RoleType == EACTORROLETYPE.ACTORROLE_STATUE)
                    {
                        CharactorStates.StatueDeadState deadState = CharactorStates.StatueDeadStatePool.AutoCreate(idleAnimName);
                        controller.AddState((int)EBEHAVIORSTATE.BEHAVIOR_DEAD, deadState);
                    }
                    else
                    {
                        CharactorStates.TowerDeadState deadState = CharactorStates.TowerDeadStatePool.AutoCreate(idleAnimName);
                        controller.AddState((int)EBEHAVIORSTATE.BEHAVIOR_DEAD, deadState);
                    }

                    selneRo.GameLogic.ConcreteController.FSMController.CharactorStates.DefaultCharactorExtraPerformenceState defaultexeState = TPoolClass<selneRo.GameLogic.ConcreteController.FSMController.CharactorStates.DefaultCharactorExtraPerformenceState>.AutoCreate();
                    controller.AddState((int)EBEHAVIORSTATE.BEHAVIOR_EXTRAPERFORMENCE, defaultexeState);
                }
            }

            // The effect controller is attached in every mode, whether or not the FSM was added.
            CharactorEffectController buildEfController = CharactorEffectControllerPool.AutoCreate(true);
            charactor.AddController(buildEfController);

            if (TSingleton<CombatDataRemoteManager>.GetInstance().comBatModel == CombatModel.PVP)
            {
                BuildingNetController buildController = BuildingNetControllerPool.AutoCreate(true);
                charactor.AddController(buildController);
            }

            // The fog controller is added for every team when fog of war is on. The sight
            // controller above is added only for the player's team when it is off, so no building
            // gets both.
            if (TSingleton<LevelInfoManager>.GetInstance().FogOfWar)
            {
                CharactorFogController fogController = TPoolClass<CharactorFogController>.AutoCreate();
                charactor.AddController(fogController);
            }

            if (charactor.staticData.RoleType != xGameData.Charactor.CharactorDataDefine.EACTORROLETYPE.ACTORROLE_CRYSTAL)
            {
                CharactorUIController UIController = TPoolClass<CharactorUIController>.AutoCreate();
                charactor.AddController(UIController);
            }

            // Runs last, after every controller is attached: a PVE crystal is set to state 3019.
            if (TSingleton<CombatDataRemoteManager>.GetInstance().comBatModel == CombatModel.PVE && charactor.staticData.RoleType == xGameData.Charactor.CharactorDataDefine.EACTORROLETYPE.ACTORROLE_CRYSTAL)
            {
                charactor.SetState(3019);
            }
        }
    }
}
