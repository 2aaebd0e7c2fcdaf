/*
 * Builds soldier-type characters for the abstract character creator. NewCharactorPtr takes a
 * pooled DynamicCharactor and initialises it from the init info. _InitRole then sets the AI type,
 * the layer and renderer sorting, pathfinding components in PVE, and the controller set. It also
 * adds an AI behaviour in PVE or on a near-field server, except for monsters on Battle maps.
 * _InitController chooses controllers and FSM states from the combat model, the network role
 * (connected, server) and the role type, and registers the states under fixed numeric keys.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

namespace selneRo.GameLogic.ConcreteCharactor.CharactorFactory.ConcreteCreator
{
    using xGameUtility;
    using CharactorDataDefine = xGameData.Charactor.CharactorDataDefine;
    using CharactorData = xGameData.Charactor.CharactorData;

    using DynamicCharactor = selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor.DynamicCharactor;
    using DynamicCharactorMgr = selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor.DynamicCharactorMgr;
    using DynamicCharactorInitInfo = selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor.DynamicCharactorInitInfo;

    using ReatSampleBehaviour = selneRo.Project.Assets.Scripts.GameEngine.ReactBehaviour.ReatSampleBehaviour;


    /// <summary>
    /// 士兵类型对象的具体工厂
    /// </summary>
    class SoliderCreator : AbastructCharactorCreator
    {
        /// <summary>
        /// The parameterless constructor is protected, so outside code has to pass a role type.
        /// </summary>
        protected SoliderCreator()
            : base()
        {
        }

        public SoliderCreator(CharactorDataDefine.EACTORROLETYPE type)
            : base(type)
        {
        }
        protected override DynamicCharactor  NewCharactorPtr(DynamicCharactorInitInfo initInfo)
        {
            // DynamicCharactorPool.AutoCreate takes an instance from the pool and calls Init with
            // this info before returning it.
            DynamicCharactor actor = Project.Assets.Scripts.GameLogic.ConcreteCharactor.DynamicCharactorPool.AutoCreate(initInfo);

            return actor;
        }
        protected override void _InitRole(
            DynamicCharactor      charactor,
            string                  strAIName,
            object[]                Paramters,
			Project.Assets.Scripts.DataManager.Combat.CombatCharInfo          combatinfo,
			Project.Assets.Scripts.DataManager.Combat.CombatModel             combatModel,
			Project.Assets.Scripts.DataManager.Combat.CombatMapMode           mapMode,
            GameObject              gameObject)
        {
            // The AI type is set to the same value for every soldier, whatever strAIName holds.
            charactor.AIType = CharactorDataDefine.EACTORAITYPE.ROLE_AI_SHILBER;

            // 初始化显示层次
            _InitLayer(charactor, gameObject);

            // Pathfinding components are only attached in PVE.
            if (combatModel == Project.Assets.Scripts.DataManager.Combat.CombatModel.PVE)
            {
                // 初始化寻路的代理
                _InitPathDelegate(gameObject);
            }

            // 初始化逻辑控制器
            _InitController(charactor, gameObject, combatinfo, combatModel, mapMode);

            // An AI behaviour is considered in PVE, or in any other mode when the near-field
            // manager reports it is the server.
            if (combatModel == Project.Assets.Scripts.DataManager.Combat.CombatModel.PVE
                || xGameUtility.TSingleton<Project.Assets.Scripts.RemoteScript.NearFieldManager>.GetInstance().IsServer())
            {
                // Monsters on Battle maps get no AI behaviour here. Example: a monster in a PVP
                // server game on a Battle map passes the outer check through IsServer but fails
                // both parts of this one.
                if (charactor.staticData.RoleType != CharactorDataDefine.EACTORROLETYPE.ROLETYPE_MONSTER
                    || mapMode != Project.Assets.Scripts.DataManager.Combat.CombatMapMode.Battle)
                {
                    string name = _GetAIBehaviourName(charactor.staticData.RoleID, strAIName);

                    _InitAIBehaviour(charactor, gameObject, name);
                }
            }
        }

        /// <summary>
        /// Returns null for a null object. An existing ReactSoldierBehaviour is reused, so repeated
        /// calls do not stack components.
        /// </summary>
        protected override ReatSampleBehaviour _GetBehaviourDefaultScript(GameObject gameObject)
        {
            if (null == gameObject)
                return null;

            // 创建并初始化脚本控制行为
            Project.Assets.Scripts.GameEngine.ReactBehaviour.ReactSoldierBehaviour script =
                gameObject.GetComponent<Project.Assets.Scripts.GameEngine.ReactBehaviour.ReactSoldierBehaviour>();
            if (script == null)
                script = gameObject.AddComponent<Project.Assets.Scripts.GameEngine.ReactBehaviour.ReactSoldierBehaviour>();

            return script;
        }

        /// 初始化材质显示，这里需要按照逻辑id和实例id建立不同的shader效果
        private void _InitLayer(DynamicCharactor      charactor, GameObject gameObject)
        {
            // 3D和UI层次
            string name = string.Format("Solider_{0}", charactor.TeamID);
            // NameToLayer returns -1 for a layer name that is not defined. Example: TeamID 2 gives
            // "Solider_2"; if no such layer exists, the object goes on "Default".
            int layernum = LayerMask.NameToLayer(name);

            if (layernum < 0)
                name = "Default";

            gameObject.layer = LayerMask.NameToLayer(name);

           
            // 动态阵营需要给他们的shader实例
            Renderer[] renderers = gameObject.transform.GetComponentsInChildren<Renderer>();		
            // Every renderer under the object, whatever its team, gets the sorting layer
            // "Role_Player".
            foreach (Renderer renderer in renderers) 
            {
                renderer.sortingLayerName = "Role_Player";
            }
        }

        /// <summary>
        /// 初始化寻路代理
        /// </summary>
        private void _InitPathDelegate(GameObject gameObject)
        {
            // 初始化代理的寻路对象
            Component pathDelegate = gameObject.GetComponent<Pathfinding>();
            // An object that already has Pathfinding returns here, which also skips the
            // PathCollision setup below.
            if (pathDelegate != null)
                return;

            pathDelegate = gameObject.AddComponent<Pathfinding>();
            if (pathDelegate != null)
            {
                // PathType is looked up by field name through reflection. A missing field is
                // silently skipped, and a SetValue failure is logged without stopping setup.
                var klass = pathDelegate.GetType();
                var field = klass.GetField("PathType");
                if (field != null)
                {
                    try
                    {
                        field.SetValue(pathDelegate, 1);
                    }
                    catch (System.Exception)
                    {
                        DevDebug.LogError("设置路径组件变量失败");
                    }
                }
            }
            
            // 动态碰撞
            Project.Assets.Scripts.GameLogic.ConcreteController.PathController.PathCollision pathCollision
                 = gameObject.GetComponent<Project.Assets.Scripts.GameLogic.ConcreteController.PathController.PathCollision>();
            if (null == pathCollision)
                pathCollision = gameObject.AddComponent<Project.Assets.Scripts.GameLogic.ConcreteController.PathController.PathCollision>();

            // PathCollision is configured with a 0.5 timer and dynamic collision, but left
            // disabled.
            pathCollision.timer = 0.5f;
            pathCollision.SetTimer = true;
            pathCollision.enabled = false;
            pathCollision.DynamicCollision = true;
        }

        /// <summary>
        /// 初始化控制器
        /// </summary>
        private void _InitController(
            DynamicCharactor                charactor,
            GameObject                      gameObject,
			Project.Assets.Scripts.DataManager.Combat.CombatCharInfo                    combatinfo,
			Project.Assets.Scripts.DataManager.Combat.CombatModel                       combatModel,
			Project.Assets.Scripts.DataManager.Combat.CombatMapMode                     mapMode)
        {
            //1、阵营颜色
            Project.Assets.Scripts.GameLogic.ConcreteController.StaticsController.CharactorStaticController csController =
                TPoolClass<Project.Assets.Scripts.GameLogic.ConcreteController.StaticsController.CharactorStaticController>.AutoCreate();
            // Every soldier gets the static controller first; the BattleStateController below is
            // added only for heroes.
            charactor.AddController(csController,false);
            if (charactor.staticData.RoleType == CharactorDataDefine.EACTORROLETYPE.ROLETYPE_HERO)
            {
                // 2.Hero战斗状态控制器
                Project.Assets.Scripts.GameLogic.ConcreteController.ActionController.BattleStateController bscController
                            = Project.Assets.Scripts.GameLogic.ConcreteController.ActionController.BattleStateController.AutoCreate(true);
                charactor.AddController(bscController,false);
            }

				//3.目标转换器
                Project.Assets.Scripts.GameLogic.ConcreteController.TargetController.HeroTargetController htController;
                // Same condition as the AI behaviour in _InitRole: PVE, or the near-field server.
                if( combatModel == Project.Assets.Scripts.DataManager.Combat.CombatModel.PVE
                    || xGameUtility.TSingleton<Project.Assets.Scripts.RemoteScript.NearFieldManager>.GetInstance().IsServer())
                {
                    htController = TPoolClass<Project.Assets.Scripts.GameLogic.ConcreteController.TargetController.HeroTargetController>.AutoCreate();
                    charactor.AddController(htController, false);
                }

			//4.视野控制器
            if (charactor.TeamID == Project.Assets.Scripts.LevelScript.LevelConfig.LevelInfoManager.GetInstance().PlayerTeamID
                && !Project.Assets.Scripts.LevelScript.LevelConfig.LevelInfoManager.GetInstance().FogOfWar)
            {
                Project.Assets.Scripts.GameLogic.ConcreteController.SightController.RoleSightController sController
                    = TPoolClass<Project.Assets.Scripts.GameLogic.ConcreteController.SightController.RoleSightController>.AutoCreate();
                charactor.AddController(sController, false);
            }	
			//5 FSM 状态机相关的状态
			//5.1 FSM 控制器
            Project.Assets.Scripts.GameLogic.ConcreteController.FSMController.TCharactorFSMController<Project.Assets.Scripts.GameLogic.ConcreteCharactor.DynamicCharactor> fsmController;
            // FSM choice: PVP connected as server uses the near-event FSM; PVP as connected client
            // or not connected uses the net-event FSM; any other mode uses the level-event FSM.
            if (combatModel == Project.Assets.Scripts.DataManager.Combat.CombatModel.PVP)
            {
                if (xGameUtility.TSingleton<Project.Assets.Scripts.RemoteScript.NearFieldManager>.GetInstance().IsConnected())
                {
                    if( xGameUtility.TSingleton<Project.Assets.Scripts.RemoteScript.NearFieldManager>.GetInstance().IsServer())
                    {
                        fsmController = Project.Assets.Scripts.GameLogic.ConcreteController.FSMController.NearEventFSMControllerPool.AutoCreate(true);
                    }
                    else
                    {
                        fsmController = Project.Assets.Scripts.GameLogic.ConcreteController.FSMController.NetEventFSMControllerPool.AutoCreate(true);
                    }
                }
                else
                {
                    fsmController = Project.Assets.Scripts.GameLogic.ConcreteController.FSMController.NetEventFSMControllerPool.AutoCreate(true);
                }
                
            }
            else
            {
                fsmController = Project.Assets.Scripts.GameLogic.ConcreteController.FSMController.LevelEventFSMControllerPool.AutoCreate(true);
            }
            // States and move controllers are only added if the FSM controller was accepted. The
            // effect, fog, renderer and UI controllers after this block are added either way.
            if (charactor.AddController(fsmController,false))
            {
				string name_;
				// The run animation name for this RoleID is the one passed to the idle and walk
				// states and to the move controllers.
				name_ = xGameUtility.TSingleton<Project.Assets.Scripts.DataManager.CharactorData.CharactorAnimationDataMgr>.GetInstance().GetAnimationName(charactor.staticData.RoleID, Project.Assets.Scripts.DataManager.CharactorData.CharactorAnimType.AnimRun, 0);	
				
				// 5.2.1 idle状态
                // PVP士兵的idle状态，会有视野的判断
                if (combatModel == Project.Assets.Scripts.DataManager.Combat.CombatModel.PVP)
                {
                    Project.Assets.Scripts.GameLogic.ConcreteController.FSMController.CharactorStates.PVPSoliderIdleState idleState =
                        Project.Assets.Scripts.GameLogic.ConcreteController.FSMController.CharactorStates.PVPSoliderIdleStatePool.AutoCreate(name_);
                    // FSM state keys used here: 0 idle, 1 walk, 5 attack, 6 and up skills, 32
                    // extra performance, 33 death.
                    fsmController.AddState(0, idleState);

                    // 5.2.2 跑步状态
                    Project.Assets.Scripts.GameLogic.ConcreteController.FSMController.CharactorStates.PVPSoliderWalkState walkState =
                        Project.Assets.Scripts.GameLogic.ConcreteController.FSMController.CharactorStates.PVPSoliderWalkStatePool.AutoCreate(name_);
                    fsmController.AddState(1, walkState);
                
                    name_ = xGameUtility.TSingleton<Project.Assets.Scripts.DataManager.CharactorData.CharactorAnimationDataMgr>.GetInstance().GetAnimationName(charactor.staticData.RoleID, Project.Assets.Scripts.DataManager.CharactorData.CharactorAnimType.AnimRun, 0);	
                    // 还需要运动
                    if (xGameUtility.TSingleton<Project.Assets.Scripts.RemoteScript.NearFieldManager>.GetInstance().IsConnected())
                    {
                        if(xGameUtility.TSingleton<Project.Assets.Scripts.RemoteScript.NearFieldManager>.GetInstance().IsServer())
                        {
                            charactor.AddController(Project.Assets.Scripts.GameLogic.ConcreteController.MoveController.PathFindingMoveControllerPool.AutoCreate(name_, 1), false);
                        }
                        else
                        {
                            charactor.AddController(Project.Assets.Scripts.GameLogic.ConcreteController.MoveController.NearMoveControllerPool.AutoCreate(name_, 1f), false);
                        }	                    
                    }
                    else
                    {
                        charactor.AddController(Project.Assets.Scripts.GameLogic.ConcreteController.MoveController.NetMoveControllerPool.AutoCreate(name_,1f), true);
                    }
                }
                else
                {
                    // 5.2.1 idle状态
                    Project.Assets.Scripts.GameLogic.ConcreteController.FSMController.CharactorStates.AIIdleState idleState =
                        Project.Assets.Scripts.GameLogic.ConcreteController.FSMController.CharactorStates.AIIdleStatePool.AutoCreate(name_);
                    fsmController.AddState(0, idleState);

                    // Outside PVP there is no walk state; only the idle state and a pathfinding
                    // move controller are added.
                    charactor.AddController(Project.Assets.Scripts.GameLogic.ConcreteController.MoveController.PathFindingMoveControllerPool.AutoCreate(name_, 1), false);
                }

				// 5.3 攻击状态
                Project.Assets.Scripts.GameLogic.ConcreteController.FSMController.CharactorStates.HeroAttackState attackState =
                    TPoolClass<Project.Assets.Scripts.GameLogic.ConcreteController.FSMController.CharactorStates.HeroAttackState>.AutoCreate();
                fsmController.AddState(5, attackState);
                
				// 5.4 pl死亡状态
				name_ = xGameUtility.TSingleton<Project.Assets.Scripts.DataManager.CharactorData.CharactorAnimationDataMgr>.GetInstance().GetAnimationName(charactor.staticData.RoleID, Project.Assets.Scripts.DataManager.CharactorData.CharactorAnimType.AnimDeath, 0);
                // Heroes and other roles get different death states, both under key 33 and both
                // using the death animation looked up above.
                if (charactor.staticData.RoleType == CharactorDataDefine.EACTORROLETYPE.ROLETYPE_HERO) // 主角
                {
                    Project.Assets.Scripts.GameLogic.ConcreteController.FSMController.CharactorStates.HeroDeadState heroDiedState =
                        Project.Assets.Scripts.GameLogic.ConcreteController.FSMController.CharactorStates.HeroDeadStatePool.AutoCreate(name_);
                    fsmController.AddState(33, heroDiedState);
                }
                else
                {
                    Project.Assets.Scripts.GameLogic.ConcreteController.FSMController.CharactorStates.CharactorDeadState monsterDiedState =
                        Project.Assets.Scripts.GameLogic.ConcreteController.FSMController.CharactorStates.CharactorDeadStatePool.AutoCreate(name_);
                    fsmController.AddState(33, monsterDiedState);
                }

				// 5.5 额外表演状态
                selneRo.GameLogic.ConcreteController.FSMController.CharactorStates.DefaultCharactorExtraPerformenceState performState =
                    TPoolClass<selneRo.GameLogic.ConcreteController.FSMController.CharactorStates.DefaultCharactorExtraPerformenceState>.AutoCreate();
                fsmController.AddState(32, performState);

                // 自身技能状态, 有主动技能才加入, PVP只有hero有主动技能
                // 技能控制器
                if (null != charactor.ExtraData)
                {
                    // Skill states are only built for heroes that have ExtraData; the skill
                    // controller is also stored on the character.
                    if (charactor.staticData.RoleType == CharactorDataDefine.EACTORROLETYPE.ROLETYPE_HERO)
                    {
                        Project.Assets.Scripts.GameLogic.Skill.ReleaseSkillController skillControll =
                            Project.Assets.Scripts.GameLogic.Skill.ReleaseSkillControllerPool.AutoCreate(0);
                        charactor.AddController(skillControll, false);
                        charactor.SkillController = skillControll;

                        List<int> skillIndexs = new List<int>();
                        // The predicate accepts every value, and only the resulting Count of
                        // skillIndexs is used.
                        charactor.staticData.GetKeyExtraDataByFun((value)=>{
                            return true;
                        }, skillIndexs);

                        for(int skillDataNo = 0; skillDataNo < skillIndexs.Count; skillDataNo++)
                        {
                            // ExtraData keys start at 1 and state keys at 6. Example: with three
                            // indexes and ExtraData holding keys 1 and 3, states 6 and 8 are added
                            // with skill numbers 0 and 2, and index 1 is skipped.
                            int carSkillId = 1 + skillDataNo;

                            int skillativeperformid = 0;
                            if (!charactor.ExtraData.GetValue(carSkillId, out skillativeperformid))
                                continue;

                            Project.Assets.Scripts.GameLogic.ConcreteController.FSMController.CharactorStates.HeroSkillState skillState =
                                Project.Assets.Scripts.GameLogic.ConcreteController.FSMController.CharactorStates.HeroSkillStatePool.AutoCreate(skillDataNo);
                            fsmController.AddState(6 + skillDataNo, skillState);
                        }
                    }
                }
			}

            // 5.6 角色特效控制器
            Project.Assets.Scripts.GameLogic.ConcreteController.EffectController.CharactorEffectController effectcontroller =
                Project.Assets.Scripts.GameLogic.ConcreteController.EffectController.CharactorEffectControllerPool.AutoCreate(true);
            charactor.AddController(effectcontroller, false);

            // 5.6.1 战争迷雾控制器
            if (Project.Assets.Scripts.LevelScript.LevelConfig.LevelInfoManager.GetInstance().FogOfWar)
            {
                Project.Assets.Scripts.GameLogic.ConcreteController.EffectController.CharactorFogController fogcontroller =
                    TPoolClass<Project.Assets.Scripts.GameLogic.ConcreteController.EffectController.CharactorFogController>.AutoCreate();
                charactor.AddController(fogcontroller, false);
            }
            // 5.7 角色renderer控制
            Project.Assets.Scripts.GameLogic.ConcreteController.EffectController.CharactorRendererController rendercontroller =
                TPoolClass<Project.Assets.Scripts.GameLogic.ConcreteController.EffectController.CharactorRendererController>.AutoCreate();
            charactor.AddController(rendercontroller, false);

            // 5.8 角色UI控制
            selneRo.GameLogic.ConcreteController.UIController.CharactorUIController ui_controller =
                TPoolClass<selneRo.GameLogic.ConcreteController.UIController.CharactorUIController>.AutoCreate();
            charactor.AddController(ui_controller, false);

            // 设定动画裁剪模式
            if (null != charactor.animation)
            {
                // PVP monsters only animate while their renderers are visible; every other case
                // always animates.
                if (combatModel == Project.Assets.Scripts.DataManager.Combat.CombatModel.PVP && charactor.staticData.RoleType == CharactorDataDefine.EACTORROLETYPE.ROLETYPE_MONSTER)
                {
                    charactor.animation.SetCullingType(AnimationCullingType.BasedOnRenderers);
                }
                else
                {
                    charactor.animation.SetCullingType(AnimationCullingType.AlwaysAnimate);
                }
            }
        }
    }
}
