/*
 * Builds hero characters: it takes a pooled DynamicCharactor and, in _InitRole, sets its physics
 * and render layers, can add path-finding parts, attaches weapon models, wires its controllers and
 * state machine, and registers a battle bag. Which controllers and states are added depends on
 * several inputs: the combat model (PVE or PVP), the map mode, whether the hero is on the player
 * team, whether it is the main or active hero, the loaded scene name, and a server-invisibility
 * flag read once in the constructor. Most of these decisions read shared singletons such as
 * LevelInfoManager, RemoteDataMgr and CombatDataRemoteManager rather than their arguments. The
 * first element of the optional Paramters array is read as an int in two places, with two
 * different meanings.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Reflection;

using xGameUtility;
using xGameData.Charactor;
using xGameEngine.MemCache.GameObjectCachePool;
using selneRo.DataManager.WeaponData;
using selneRo.RemoteScript.DataMgr;
using selneRo.GameLogic.ConcreteController.FSMController.CharactorStates;
using selneRo.GameLogic.ConcreteController.UIController;
using selneRo.Project.Assets.Scripts.DataManager;
using selneRo.Project.Assets.Scripts.DataManager.CharactorData;
using selneRo.Project.Assets.Scripts.DataManager.Combat;
using selneRo.Project.Assets.Scripts.GameLogic.PlayerBag.ConcreateBag;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteController.ActionController;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteController.EffectController;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteController.FSMController;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteController.FSMController.CharactorStates;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteController.InputController;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteController.MoveController;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteController.NetController;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteController.PathController;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteController.RecommendEquipController;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteController.ShopStateController;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteController.SightController;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteController.StaticsController;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteController.SuitController;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteController.TargetController;
using selneRo.Project.Assets.Scripts.GameLogic.Skill;
using selneRo.Project.Assets.Scripts.LevelScript.LevelConfig;
using selneRo.Project.Assets.Scripts.LevelScript.LevelUtility;

namespace selneRo.GameLogic.ConcreteCharactor.CharactorFactory.ConcreteCreator
{
    /// <summary>
    /// Hero-specific creator that overrides the base creator's NewCharactorPtr and _InitRole hooks;
    /// the only instance state is the invisibility flag below, so one instance can set up many
    /// heroes.
    /// </summary>
    internal class HeroCreator : AbastructCharactorCreator
    {
        /// <summary>
        /// Starts as true, so when the global parameter cannot be read, PVP heroes get no
        /// client-side InVisibleController; it is only read in _InitController.
        /// </summary>
        private bool m_IsServerInvisible = true;

        protected HeroCreator() { }

        /// <summary>
        /// Looks up the global combat parameter LUA_PARAM_SERVER_INVISIBLE, and only replaces the
        /// default flag when the lookup succeeds.
        /// </summary>
        public HeroCreator(CharactorDataDefine.EACTORROLETYPE type) : base(type)
        {
            // 服务器控制英雄隐身
            int iValue = 1;
            if(TSingleton<LevelInfoManager>.GetInstance().GetCombatGloableParam(GlobalDefine.LUA_PARAM_SERVER_INVISIBLE, out iValue))
            {
                // Only the value 1 means true; any other value, such as 0 or 2, turns the flag
                // off.
                m_IsServerInvisible = (1 == iValue ? true : false);
            }     
        }

        /// <summary>
        /// Hands allocation to DynamicCharactorPool with the given init info and returns whatever
        /// it yields, unchanged.
        /// </summary>
        protected override DynamicCharactor NewCharactorPtr(DynamicCharactorInitInfo initInfo)
        {
            DynamicCharactor charactor = DynamicCharactorPool.AutoCreate(initInfo);
            return charactor;
        }

        /// <summary>
        /// Runs the setup steps in a fixed order: layer first, then optional path components, then
        /// weapons, then controllers and the state machine, and finally the bag registration, which
        /// is given the fully configured character.
        /// </summary>
        protected override void _InitRole(DynamicCharactor charactor, string strAIName, object[] Paramters, CombatCharInfo combatinfo, CombatModel combatModel, CombatMapMode mapMode, GameObject gameObject)
        {
            _InitLayer(charactor, gameObject);
            // 自己以及PVE需要加路径组件，以及做碰撞检测
            if (charactor.InstanceID == TSingleton<LevelInfoManager>.GetInstance().GetMainHeroID() || combatModel == CombatModel.PVE)
            {
                _InitPathDelegate(gameObject);
            }

            _InitWeapon(charactor, combatinfo);
            //初始化英雄的控制器
            _InitController(charactor, gameObject, combatinfo, combatModel, mapMode, Paramters);
            //初始化英雄的背包
            _InitBackpack(charactor);

            
            // The AI and SetActorId block runs for every map mode except LevelMap; on LevelMap it
            // runs only when the loaded scene is "Tutorial".
            if (mapMode != CombatMapMode.LevelMap || Application.loadedLevelName == "Tutorial")
            {
                // A behaviour script is attached only in PVE. Within PVE, it goes to heroes
                // outside the player team, or on LevelMap to any role ID other than 224, whatever
                // its team.
                if (charactor.TeamID != TSingleton<LevelInfoManager>.GetInstance().PlayerTeamID || (mapMode == CombatMapMode.LevelMap && charactor.staticData.RoleID != 224))
                {
                    if (combatModel == CombatModel.PVE)
                    {
                        // The script name is resolved from the role ID together with the name the
                        // caller supplied, and is then attached to this game object.
                        string AIscriptName = _GetAIBehaviourName(charactor.staticData.RoleID, strAIName);
                        _InitAIBehaviour(charactor, gameObject, AIscriptName);
                    }
                }
                //目前英雄身上显示的特效挂载点，都存在下面这个LUA脚本里了。
                charactor.transform.SendMessage("SetActorId", charactor.InstanceID);
            }  
        }

        /// <summary>
        /// The layer name comes from the team ID, so team 2 gives "Hero_2". NameToLayer returns -1
        /// for an undefined layer, and the name then falls back to "Default".
        /// </summary>
        void _InitLayer(DynamicCharactor charactor, GameObject gameObject)
        {
            string strLayerName = string.Format("Hero_{0}", charactor.TeamID);
            int iLayerIndex =  LayerMask.NameToLayer(strLayerName);
            if (iLayerIndex < 0)
            {
                strLayerName = "Default";
            }
            if(charactor.InstanceID == TSingleton<RemoteDataMgr>.GetInstance().ActiveHeroInstanceId || charactor.InstanceID == TSingleton<LevelInfoManager>.GetInstance().GetMainHeroID())
            {
                gameObject.layer = LayerMask.NameToLayer(strLayerName);
            }
            else
            {
                gameObject.layer = LayerMask.NameToLayer("Ignore_Physics");
            }
            gameObject.layer = LayerMask.NameToLayer(strLayerName);
            // Gets every Renderer on the object and its active children, and puts them all on the
            // "Role_Player" sorting layer, whatever the team.
            Renderer[] render = gameObject.transform.GetComponentsInChildren<Renderer>();
            foreach (var item in render)
            {
                item.sortingLayerName = "Role_Player";
            }
            
        }

        /// <summary>
        /// If a Pathfinding component is already present, the method returns at once, so a second
        /// call also leaves the existing PathCollision settings untouched.
        /// </summary>
        void _InitPathDelegate(GameObject gameObject)
        {
            Component comPath = gameObject.GetComponent<Pathfinding>();
            if (comPath != null)
            {
                return;
            }
            comPath = gameObject.AddComponent<Pathfinding>();
            if (comPath != null)
            {
                // PathType is written by reflection through its public field name. If no such
                // field exists, GetField returns null and nothing is set. If the boxed int 1
                // cannot be assigned, an error is logged and setup goes on.
                Type t = comPath.GetType();
                FieldInfo pi = t.GetField("PathType");

                if (pi != null)
                {
                    try
                    {
                        pi.SetValue(comPath, 1);
                    }
                    catch (System.Exception)
                    {
                        DevDebug.LogError("设置路径组件变量失败");
                    }
                }
            }
            // Reuses an existing PathCollision or adds one, then always sets a 0.5 second timer
            // with dynamic collision on, but leaves the component disabled.
            PathCollision collision = gameObject.GetComponent<PathCollision>();
            if (null == collision)
            {
                collision = gameObject.AddComponent<PathCollision>();
            }

            collision.timer = 0.5f;
            collision.SetTimer = true;
            collision.enabled = false;
            collision.DynamicCollision = true;
        }

        void _InitBackpack(DynamicCharactor actor)
        {
            // Runs after the controllers are added, so the bag manager receives a character whose
            // controller set is complete.
            TSingleton<BattlePlayerBagManager>.GetInstance().AddPlayerBag(actor);
        }

        /// <summary>
        /// Adds controllers in a fixed sequence: static, battle state, target, optional sight and
        /// invisibility, then the state machine with its states, move and skill controllers.
        /// Effect, fog, renderer, shop and equipment, input, net, UI, amulet, inscription and
        /// genius controllers follow. The comment before the UI controller shows that the order of
        /// addition matters.
        /// </summary>
        void _InitController(DynamicCharactor charactor, GameObject gameObject, 
            CombatCharInfo combatinfo, CombatModel combatModel, CombatMapMode mapMode, object[] Paramters)
        {
            //静止控制
            HeroStaticController staticController = TPoolClass<HeroStaticController>.AutoCreate();
            charactor.AddController(staticController);

            //战斗姿态控制器
            BattleStateController battleState = BattleStateController.AutoCreate(true);
            charactor.AddController(battleState);

            //目标控制
            HeroTargetController targetController = TPoolClass<HeroTargetController>.AutoCreate();
            charactor.AddController(targetController);

            // A sight controller is added only for player-team heroes with fog of war off. When
            // fog is on, every hero gets a CharactorFogController further down instead.
            if(charactor.TeamID == TSingleton<LevelInfoManager>.GetInstance().PlayerTeamID && 
               !TSingleton<LevelInfoManager>.GetInstance().FogOfWar)
            {
                //视野控制
                RoleSightController sightController = TPoolClass<RoleSightController>.AutoCreate();
                charactor.AddController(sightController);
            }

            //隐身控制器(PVP下服务器不控制英雄隐身时使用)
            if (combatModel == CombatModel.PVP && !m_IsServerInvisible)
            {
                InVisibleController inviscontroller = new InVisibleController();
                charactor.AddController(inviscontroller);
            }
            else if (combatModel == CombatModel.PVE)
            {
                //隐身控制器(PVE需要使用)
                InVisibleController inviscontroller = new InVisibleController();
                charactor.AddController(inviscontroller);
            }

            //状态机控制器
            LevelEventFSMController fsmController = LevelEventFSMControllerPool.AutoCreate(true);
            // All states, and the move and skill controllers, are added only if AddController
            // accepts the state machine; otherwise the hero has none of them.
            if(charactor.AddController(fsmController))
            {
                string strAnimName = string.Empty;
                // Player-team heroes, and any hero in PVP, get the player idle state and a
                // player-style move controller. All others get an AI idle state and path-finding
                // movement.
                if(charactor.TeamID == TSingleton<LevelInfoManager>.GetInstance().PlayerTeamID || combatModel == CombatModel.PVP)
                {
                    //待机状态
                    strAnimName = TSingleton<CharactorAnimationDataMgr>.GetInstance().GetAnimationName(charactor.staticData.RoleID, CharactorAnimType.AnimStand);
                    CharactorIdleState idleState = CharactorIdleStatePool.AutoCreate(strAnimName);
                    fsmController.AddState(0, idleState);

                    //移动
                    strAnimName = TSingleton<CharactorAnimationDataMgr>.GetInstance().GetAnimationName(charactor.staticData.RoleID, CharactorAnimType.AnimRun);
                    // A hero whose SubRoleType is COMMAN_HERO and that has parameters uses the
                    // first one as a summoner creator ID. When that ID is 0, this branch adds no
                    // move controller at all.
                    if (Paramters != null && Paramters.Length > 0 && charactor.staticData.SubRoleType == CharactorDataDefine.EACTORACTIONTYPE.COMMAN_HERO)
                    {
                        int summonerCreatorId = (int)Paramters[0];
                        if (summonerCreatorId != 0)
                        {
                            charactor.AddController(SummonerMoveControllerPool.AutoCreate(strAnimName, 1f, summonerCreatorId));
                        }
                    }
                    else if (combatModel == CombatModel.PVE || charactor.InstanceID == TSingleton<LevelInfoManager>.GetInstance().GetMainHeroID()) //双方英雄的控制器中，由于路径会穿模
                    {
                        // 第七关教学关卡路径不能走禁行区，防止自动寻路
                        if (Application.loadedLevelName == "TeachAdvance")
                        {
                            charactor.AddController(PlayerMoveControllerPool.AutoCreate(strAnimName), true);
                        }
                        else
                        {
                            charactor.AddController(PlayerMoveAutoAttackControllerPool.AutoCreate(strAnimName));
                        }
                    }
                    else
                    {
                        // Non-summoned heroes outside PVE that are not the main hero, such as
                        // other heroes in PVP, get the plain player move controller.
                        charactor.AddController(PlayerMoveControllerPool.AutoCreate(strAnimName), true);
                    }

                    //新手教程阶段也需要使用自动寻路
                    if (mapMode == CombatMapMode.LevelMap)
                    {
                        // On LevelMap, one more move controller is added on top of the one chosen
                        // above, and the loaded scene name decides which one.
                        strAnimName = TSingleton<CharactorAnimationDataMgr>.GetInstance().GetAnimationName(charactor.staticData.RoleID, CharactorAnimType.AnimRun);
                        // "Teaching", or "3v3Teach" for role 224 or a MONSTER role type, gets
                        // auto-attack movement; "TeachAdvance" gets plain player movement; every
                        // other scene gets path-finding movement.
                        if (Application.loadedLevelName == "Teaching" || (Application.loadedLevelName == "3v3Teach" &&
                            (charactor.staticData.RoleID == 224 || charactor.staticData.RoleType == CharactorDataDefine.EACTORROLETYPE.MONSTER)))
                        {
                            charactor.AddController(PlayerMoveAutoAttackControllerPool.AutoCreate(strAnimName));
                        }
                        else if(Application.loadedLevelName == "TeachAdvance")
                        {
                            charactor.AddController(PlayerMoveControllerPool.AutoCreate(strAnimName), true);
                        }
                        else
                        {
                            charactor.AddController(PathFindingMoveControllerPool.AutoCreate(strAnimName));
                        }
                    }
                }
                else
                {
                    // Heroes outside the player team in non-PVP battles take this branch, so they
                    // always get PathFindingMoveController.
                    strAnimName = TSingleton<CharactorAnimationDataMgr>.GetInstance().GetAnimationName(charactor.staticData.RoleID, CharactorAnimType.AnimStand);
                    AIIdleState idleState = AIIdleStatePool.AutoCreate(strAnimName);
                    fsmController.AddState(0, idleState);

                    strAnimName = TSingleton<CharactorAnimationDataMgr>.GetInstance().GetAnimationName(charactor.staticData.RoleID, CharactorAnimType.AnimRun);
                    charactor.AddController(PathFindingMoveControllerPool.AutoCreate(strAnimName));
                }

                // A setting of 0 selects HeroAttackState and any other value selects
                // HeroAttackNewState; both are registered under state key 5.
                if(DefaultSettingDefine.AttackStateType == 0)
                {
                    //普通攻击立刻返回也会一个Active为false的事件
                    HeroAttackState attackState = TPoolClass<HeroAttackState>.AutoCreate();
                    fsmController.AddState(5, attackState);
                }
                else
                {
                    //普通攻击立刻返回也会一个Active为false的事件
                    HeroAttackNewState attackState = TPoolClass<HeroAttackNewState>.AutoCreate();
                    fsmController.AddState(5, attackState);
                }
                CharactorExtraPerformenceState RandomState = TPoolClass<CharactorExtraPerformenceState>.AutoCreate();
                // Registered under key 32, whatever the role.
                fsmController.AddState(32, RandomState);

                //技能,用于播技能动画
                ReleaseSkillController skillStateController = ReleaseSkillControllerPool.AutoCreate(0);
                charactor.AddController(skillStateController);
                // Also kept on the character's SkillController property, so it can be reached
                // without searching the controller list.
                charactor.SkillController = skillStateController;
                List<int> monsterSkillList = new List<int>();

                //之前策划设计技能是七个，只要对应值出现就加载对应技能状态机，这里要靠StateConfigGlobal和UseSkillController共同保证
                charactor.staticData.GetKeyExtraDataByFun(
                    (value) =>
                    {
                        // Accepts every candidate value, so this predicate narrows nothing.
                        return true;
                    }, monsterSkillList);
                
                // Only the list's count is used. For entry i, skill index i+1 is looked up in
                // ExtraData, and if it is present, HeroSkillState i goes under key 6+i. For
                // example, three entries with ExtraData holding keys 1 and 3 give states at keys 6
                // and 8.
                for (int i = 0; i < monsterSkillList.Count; i++)
                {
                    int skillIndex = 1 + i;
                    int coolTime = 0;
                    if (charactor.ExtraData.GetValue(skillIndex, out coolTime))
                    {
                        HeroSkillState skillState = HeroSkillStatePool.AutoCreate(i);
                        fsmController.AddState(6 + i, skillState);
                    }
                }

                //死亡
                strAnimName = TSingleton<CharactorAnimationDataMgr>.GetInstance().GetAnimationName(charactor.staticData.RoleID, CharactorAnimType.AnimDeath);
                HeroDeadState deadState = HeroDeadStatePool.AutoCreate(strAnimName);
                // The death state uses key 33, above the skill range as long as there are no more
                // than 26 skills.
                fsmController.AddState(33, deadState);
            }
                   
            // Effect and renderer controllers are added whether or not the state machine was
            // accepted.
            CharactorEffectController effectController = CharactorEffectControllerPool.AutoCreate(true);
            charactor.AddController(effectController);

            if(TSingleton<LevelInfoManager>.GetInstance().FogOfWar)
            {
                CharactorFogController fogController = TPoolClass<CharactorFogController>.AutoCreate();
                charactor.AddController(fogController);
            }

            //渲染控制器
            CharactorRendererController rendererController = TPoolClass<CharactorRendererController>.AutoCreate();
            charactor.AddController(rendererController);

            // Here the first parameter is compared with the main hero ID as an entity ID; a match
            // adds a shop controller.
            if(Paramters != null && Paramters.Length > 0)
            {
                int entityId = (int)Paramters[0];
                if (entityId != 0 && entityId == TSingleton<LevelInfoManager>.GetInstance().GetMainHeroID())
                {
                    // 是主角人物
                    ShopStateController shopState1 = ShopStateController.AutoCreate(true);
                    charactor.AddController(shopState1);
                }
            }

            int mainHeroId = TSingleton<LevelInfoManager>.GetInstance().GetMainHeroID();
            // The local user's combat entry is looked up by charId. The branch below runs when
            // this player-team hero's role matches that entry's hero_id.
            CombatCharInfo mainBattleInfo = TSingleton<CombatDataRemoteManager>.GetInstance().GetCombatChar(TSingleton<UserData>.GetInstance().charId);

            // PVE模式下的，玩家，或是强制装备的条件
            if (charactor.TeamID == TSingleton<LevelInfoManager>.GetInstance().PlayerTeamID && mainBattleInfo != null &&
                mainBattleInfo.combatHero != null && mainBattleInfo.combatHero.hero_id == charactor.staticData.RoleID)
            {
                ShopStateController shopStateCtrl = ShopStateController.AutoCreate(true);
                charactor.AddController(shopStateCtrl);

                // Recommended-equipment controllers are skipped while a battle record or a live
                // battle is being shown.
                if (TSingleton<CombatDataRemoteManager>.GetInstance().MapMode != CombatMapMode.BattleRecord
                     && TSingleton<CombatDataRemoteManager>.GetInstance().MapMode != CombatMapMode.BattleLive)
                {
                    RecommendEquipController recommendEquipController = TPoolClass<RecommendEquipController>.AutoCreate();
                    charactor.AddController(recommendEquipController);
                    //PVE、世界boss具有砖套装激活状态逻辑
                    if (TSingleton<CombatDataRemoteManager>.GetInstance().MapMode != CombatMapMode.TeachAdvance ||
                        TSingleton<CombatDataRemoteManager>.GetInstance().MapMode != CombatMapMode.TeachAdvance)
                    {
                        RcmDiamondEquipController rcmDiamondEquipController = TPoolClass<RcmDiamondEquipController>.AutoCreate();
                        charactor.AddController(rcmDiamondEquipController);
                    }
                }


            }
            else if (charactor.TeamID == TSingleton<LevelInfoManager>.GetInstance().PlayerTeamID &&
                       TSingleton<CombatDataRemoteManager>.GetInstance().MapMode == CombatMapMode.LevelMap)
            {
                //PVP强制推荐装备
                ShopStateController shopStateCtrl = ShopStateController.AutoCreate(true);
                charactor.AddController(shopStateCtrl);

                //推荐装备管理
                RecommendEquipController recommendEquipController = TPoolClass<RecommendEquipController>.AutoCreate();
                charactor.AddController(recommendEquipController);
            }

            // && binds tighter than ||, so this reads as (player team AND PVE) OR (this is the
            // active hero instance).
            if (charactor.TeamID == TSingleton<LevelInfoManager>.GetInstance().PlayerTeamID && combatModel == CombatModel.PVE || charactor.InstanceID == TSingleton<RemoteDataMgr>.GetInstance().ActiveHeroInstanceId)
            {
                PlayerInputController inputController = TPoolClass<PlayerInputController>.AutoCreate();
                charactor.AddController(inputController);
            }

            if (combatModel == CombatModel.PVP)
            {
                // Every PVP hero gets a net controller, whatever its team.
                CharactorNetController netController = CharactorNetControllerPool.AutoCreate(true);
                charactor.AddController(netController);
            }

            // 加装juese-ui动效控制器，因为状态机的加入顺序后动作controller后面，ui动作跟随，就不会被状态机覆盖
            CharactorUIController UIController = TPoolClass<CharactorUIController>.AutoCreate();
            charactor.AddController(UIController);

            //初始化玩家被动专属逻辑
            HeroAmuletController suitController = TPoolClass<HeroAmuletController>.AutoCreate();
            // The amulet controller is added for every hero.
            charactor.AddController(suitController);
            //PVP因为随机数需要保证同步，使用混合动画剥离后单独控制动作，使用混合后动画会掉帧
            if (combatModel == CombatModel.PVP || charactor.staticData.RoleID == 423)
            {
                charactor.animation.SetCullingType(AnimationCullingType.AlwaysAnimate);
            }
            else
            {
                charactor.animation.SetCullingType(AnimationCullingType.AlwaysAnimate);
            }
            // Inscription and genius controllers go to any PVP hero, and to any player-team hero
            // in other modes.
            if (combatModel == CombatModel.PVP || charactor.TeamID == TSingleton<LevelInfoManager>.GetInstance().PlayerTeamID)
            {
                InscriptionController inscriptionController = TPoolClass<InscriptionController>.AutoCreate();
                charactor.AddController(inscriptionController);

                HeroGeniusController geniusController = TPoolClass<HeroGeniusController>.AutoCreate();
                charactor.AddController(geniusController);
            }
        }

        /// <summary>
        /// Attaches up to three weapon models, one per Model/Dummy slot of the resolved WeaponData
        /// entry.
        /// </summary>
        void _InitWeapon(DynamicCharactor charactor, CombatCharInfo combatinfo)
        {
            int iWeaponID = 0;

            // NPC的情况下，直接使用传过来的英雄武器ID,也不会考虑玩家是否拥有传入的武器
            if (combatinfo == null)
            {
                iWeaponID = WeaponHelper.GetHeroLevelWeaponID(charactor.staticData.RoleID);
            }
            else
            {
                // 如果发过来的战斗数据无效，则使用服务器推荐的装备
                if (combatinfo.combatHero.useWeaponID <= 0)
                {
                    combatinfo.combatHero.useWeaponID = WeaponHelper.GetHeroLevelWeaponID(combatinfo.combatHero.hero_id);
                }
                iWeaponID = combatinfo.combatHero.useWeaponID;
            }

            WeaponData data = TSingleton<WeaponeDataManager>.GetInstance().GetDataByID(iWeaponID);
            // If no weapon data exists for the ID, nothing is attached and no error is reported.
            if (data != null)
            {
                // A slot is skipped only when its model path equals the empty string.
                if (data.Model1 != string.Empty)
                {
                    string strResPath_1 = data.Model1;
                    GameObject objWeapon_1 = TSingleton<GameObjectCacheMgr>.GetInstance().GetObject(strResPath_1, Vector3.zero, true) as GameObject;

                    Transform tfChildBip_1 = charactor.findUserTransform(data.Dummy1);
                    // If the mount point or the object is missing, the weapon is not parented, but
                    // it is still stored and passed to InitAnimChildController.
                    if (tfChildBip_1 != null && objWeapon_1 != null)
                    {
                        objWeapon_1.transform.parent = tfChildBip_1;
                        // After parenting, zero local position and unit local scale place the
                        // weapon exactly on the mount point at its natural size.
                        objWeapon_1.transform.localPosition = Vector3.zero;
                        objWeapon_1.transform.rotation = new Quaternion(0f, 0f, 0f, 0f);
                        objWeapon_1.transform.localScale = Vector3.one;
                    }
                    charactor.m_Weapon1 = objWeapon_1;
                    charactor.InitAnimChildController(objWeapon_1);
                }

                if (data.Model2 != string.Empty)
                {
                    string strResPath_2 = data.Model2;
                    GameObject objWeapon_2 = TSingleton<GameObjectCacheMgr>.GetInstance().GetObject(strResPath_2, Vector3.zero, true) as GameObject;

                    Transform tfChildBip_2 = charactor.findUserTransform(data.Dummy2);
                    if (tfChildBip_2 != null && objWeapon_2 != null)
                    {
                        objWeapon_2.transform.parent = tfChildBip_2;
                        objWeapon_2.transform.localPosition = Vector3.zero;
                        objWeapon_2.transform.rotation = new Quaternion(0f, 0f, 0f, 0f);
                        objWeapon_2.transform.localScale = Vector3.one;
                    }
                    charactor.m_Weapon2 = objWeapon_2;
                    charactor.InitAnimChildController(objWeapon_2);
                }

                if (data.Model3 != string.Empty)
                {
                    GameObject objWeapon_3 = TSingleton<GameObjectCacheMgr>.GetInstance().GetObject(data.Model3, Vector3.zero, true) as GameObject;

                    Transform tfChildBip_3 = charactor.findUserTransform(data.Dummy3);
                    if (tfChildBip_3 != null && objWeapon_3 != null)
                    {
                        objWeapon_3.transform.parent = tfChildBip_3;
                        objWeapon_3.transform.localPosition = Vector3.zero;
                        objWeapon_3.transform.rotation = new Quaternion(0f, 0f, 0f, 0f);
                        objWeapon_3.transform.localScale = Vector3.one;
                    }
                    charactor.m_Weapon3 = objWeapon_3;
                    charactor.InitAnimChildController(objWeapon_3);
                }
            }
        }

        //去掉武器本身自带的特效粒子， 粒子系统在卸载资源时会报错
        public static void RemovePaticleSystem(GameObject ob)
        {
            // Passing true includes inactive children. The GameObject holding each ParticleSystem
            // is deactivated, so everything under those objects is turned off as well, not just
            // the emitters.
            if (ob != null)
            {
                Component[] comArr = ob.GetComponentsInChildren(typeof(ParticleSystem), true);
                if (comArr != null)
                {
                    for (int i = 0; i < comArr.Length; i++)
                    {
                        comArr[i].gameObject.SetActive(false);
                    }
                }
            }
        }
    }
}
