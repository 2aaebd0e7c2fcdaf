/*
 * Builds the eye role for combat. NewCharactorPtr takes a pooled DynamicCharactor, and _InitRole
 * then sets its layer and attaches controllers. _InitRole first puts the object on a team layer
 * and adds statics and UI controllers. It then shows or hides the eye, eye_red, eye_blue,
 * eye_red01 and eye_blue01 children by team, so a blue eye, a red eye or no eye is visible. Last,
 * it adds a state machine with idle and dead states, plus bear, network and fog controllers when
 * the combat mode, parameters and level fog flag call for them.
 */
using xGameData.Charactor;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
using selneRo.Project.Assets.Scripts.DataManager.Combat;
using UnityEngine;
using xGameUtility;
using selneRo.Project.Assets.Scripts.LevelScript.LevelConfig;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteController;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteController.EffectController;
using selneRo.GameLogic.ConcreteController.UIController;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteController.StaticsController;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteController.FSMController;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteController.NetController;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteController.FSMController.CharactorStates;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteController.SummonRoleController;


namespace selneRo.GameLogic.ConcreteCharactor.CharactorFactory.ConcreteCreator
{
    /// <summary>
    /// Creator for the eye role; the role type given to the public constructor is passed straight
    /// to the base creator.
    /// </summary>
    class EyeCreator : AbastructCharactorCreator
    {
        /// <summary>
        /// Protected, so code outside the creator hierarchy has to supply a role type through the
        /// public constructor.
        /// </summary>
        protected EyeCreator()
        { }

        public EyeCreator(CharactorDataDefine.EACTORROLETYPE type) : base(type) { }

        #region 继承父类函数

        /// <summary>
        /// Takes the instance from DynamicCharactorPool instead of constructing one; initInfo goes
        /// to the pool's AutoCreate unchanged, and the pooled object is returned as is.
        /// </summary>
        protected override DynamicCharactor NewCharactorPtr(DynamicCharactorInitInfo initInfo)
        {
            DynamicCharactor ptr = DynamicCharactorPool.AutoCreate(initInfo);
            return ptr;
        }

        /// <summary>
        /// Only gameObject goes to _InitLayer, while the eye children below are looked up on
        /// charactor.gameObject, which is null-checked. strAIName, combatinfo, combatModel and
        /// mapMode are not read here; the combat mode comes from CombatDataRemoteManager instead.
        /// </summary>
        protected override void _InitRole(DynamicCharactor charactor, string strAIName, object[] Paramters, CombatCharInfo combatinfo, CombatModel combatModel, CombatMapMode mapMode, GameObject gameObject) 
        {
            _InitLayer(charactor, gameObject);

            // 初始化状态控制器
            EyeStaticsController pStaticsController = TPoolClass<EyeStaticsController>.AutoCreate();
            // The statics controller is the only one added with true as the second argument; every
            // later AddController call here passes false.
            charactor.AddController(pStaticsController, true);

            //显示UI控制器 
            CharactorUIController pUIController = TPoolClass<CharactorUIController>.AutoCreate();
          
            charactor.AddController(pUIController, false);

            // In observer mode both sides are shown by colour: the player team gets the blue eye
            // and the enemy team the red eye. A team matching neither ID keeps whatever child
            // states the object already has, yet still gets the renderer controller.
            if (TSingleton<LevelInfoManager>.GetInstance().m_bObserverMode)
            {
                if (null != charactor.gameObject)
                {
                    Transform eye = charactor.gameObject.transform.FindChild("eye");
                    Transform redgray = charactor.gameObject.transform.FindChild("eye_red01");
                    Transform red = charactor.gameObject.transform.FindChild("eye_red");
                    Transform blue = charactor.gameObject.transform.FindChild("eye_blue");
                    Transform bluegray = charactor.gameObject.transform.FindChild("eye_blue01");
                    // The player team is checked first, so if PlayerTeamID and EnmyTeamID were
                    // equal, the blue eye would be chosen.
                    if (charactor.TeamID == TSingleton<LevelInfoManager>.GetInstance().PlayerTeamID)
                    {
                        if (null != eye)
                        {
                            eye.gameObject.SetActive(true);
                        }

                        if (null != blue)
                        {
                            blue.gameObject.SetActive(true);
                        }

                        if (null != red)
                        {
                            red.gameObject.SetActive(false);
                        }

                        if (null != redgray)
                        {
                            redgray.gameObject.SetActive(false);
                        }

                        if (bluegray != null)
                        {
                            bluegray.gameObject.SetActive(false);
                        }
                    }
                    else
                        if (charactor.TeamID == TSingleton<LevelInfoManager>.GetInstance().EnmyTeamID)
                        {
                            if (null != eye)
                            {
                                eye.gameObject.SetActive(true);
                            }

                            if (null != blue)
                            {
                                blue.gameObject.SetActive(false);
                            }

                            if (null != red)
                            {
                                red.gameObject.SetActive(true);
                            }

                            if (null != redgray)
                            {
                                redgray.gameObject.SetActive(false);
                            }

                            if (bluegray != null)
                            {
                                bluegray.gameObject.SetActive(false);
                            }
                        }
                }
                // Added for every team in observer mode, including teams whose eye children were
                // left untouched above.
                CharactorRendererController rendererController = TPoolClass<CharactorRendererController>.AutoCreate();
                charactor.AddController(rendererController, false);
            }
            else if (charactor.TeamID == TSingleton<LevelInfoManager>.GetInstance().CurrentTeamID)
            {


                if (null != charactor.gameObject)
                {
                    Transform eye = charactor.gameObject.transform.FindChild("eye");
                    Transform redgray = charactor.gameObject.transform.FindChild("eye_red01");
                    Transform red = charactor.gameObject.transform.FindChild("eye_red");
                    Transform blue = charactor.gameObject.transform.FindChild("eye_blue");
                    Transform bluegray = charactor.gameObject.transform.FindChild("eye_blue01");
                    if (null != eye)
                    {
                        eye.gameObject.SetActive(true);
                    }

                    if (null != blue)
                    {
                        blue.gameObject.SetActive(true);
                    }

                    if (null != red)
                    {
                        red.gameObject.SetActive(false);
                    }

                    if (null != redgray)
                    {
                        redgray.gameObject.SetActive(false);
                    }

                    if (bluegray != null)
                    {
                        bluegray.gameObject.SetActive(false);
                    }
                }
                CharactorRendererController rendererController = TPoolClass<CharactorRendererController>.AutoCreate();
                charactor.AddController(rendererController, false);
            }
            else
            {
                // Eyes of any other team are fully hidden, and unlike the two branches above, no
                // CharactorRendererController is added for them.
                if (null != charactor.gameObject)
                {
                    Transform eye = charactor.gameObject.transform.FindChild("eye");
                    Transform redgray = charactor.gameObject.transform.FindChild("eye_red01");
                    Transform red = charactor.gameObject.transform.FindChild("eye_red");
                    Transform blue = charactor.gameObject.transform.FindChild("eye_blue");
                    Transform bluegray = charactor.gameObject.transform.FindChild("eye_blue01");
                    if (null != eye)
                    {
                        eye.gameObject.SetActive(false);
                    }

                    if (null != red)
                    {
                        red.gameObject.SetActive(false);
                    }

                    if (null != redgray)
                    {
                        redgray.gameObject.SetActive(false);
                    }

                    if (null != blue)
                    {
                        blue.gameObject.SetActive(false);
                    }

                    if (null != bluegray)
                    {
                        bluegray.gameObject.SetActive(false);
                    }
                    if (bluegray != null)
                    {
                        bluegray.gameObject.SetActive(false);
                    }
                }
            }

            // The idle and dead states are added only when AddController reports success; if it
            // returns false, the FSM controller is left without states.
            LevelEventFSMController fsmController = LevelEventFSMControllerPool.AutoCreate(true);
            if (charactor.AddController(fsmController, false))
            {
                CharactorIdleState idleState = CharactorIdleStatePool.AutoCreate(string.Empty);
                fsmController.AddState(CharactorStateTypes.Idle, idleState);
                CharactorDeadState deadState = TPoolClass<CharactorDeadState>.AutoCreate();
                fsmController.AddState(CharactorStateTypes.Dead, deadState);

            }
            //增加小熊控制器，为了稳定性的给小熊控制器判断
            if (TSingleton<CombatDataRemoteManager>.GetInstance().comBatModel == CombatModel.PVE && Paramters != null)
            { 
                AnniBearController cTempBearController = AnniBearController.AutoCreate(Paramters);
                charactor.AddController(cTempBearController, false);
            }
            // 增加网络控制器
            if (TSingleton<CombatDataRemoteManager>.GetInstance().comBatModel == CombatModel.PVP)
            {
                CharactorNetController netController = CharactorNetControllerPool.AutoCreate(true);
                charactor.AddController(netController, false);

            }
            //增加迷雾控制器
            if (TSingleton<LevelInfoManager>.GetInstance().FogOfWar)
            {
                CharactorFogController fogController = TPoolClass<CharactorFogController>.AutoCreate();
                charactor.AddController(fogController, false);
            }
        

        }

        #endregion

        /// <summary>
        /// Puts the object on a per-team layer; for example, TeamID 2 gives "Solider_2". If no
        /// layer of that name exists, NameToLayer returns -1 and the Default layer is used instead.
        /// </summary>
        private void _InitLayer(DynamicCharactor charactor, GameObject gameObject)
        {
            string LayerStr = string.Format("Solider_{0}", charactor.TeamID);
            int unityLayer = LayerMask.NameToLayer(LayerStr);
            if (unityLayer < 0)
            {
                LayerStr = "Default";
            }
            // Only the root object's layer is set here; child objects keep their own layers, while
            // the loop below still reaches child renderers.
            gameObject.layer = LayerMask.NameToLayer(LayerStr);
            // GetComponentsInChildren with no arguments includes the root itself but skips
            // renderers on inactive children. An eye child that is inactive when this runs, and
            // shown later in _InitRole, keeps its previous sorting layer.
            foreach (Renderer renderer in gameObject.transform.GetComponentsInChildren<Renderer>())
            {
                renderer.sortingLayerName = "Role_Build";
            }
        }

    }
}
