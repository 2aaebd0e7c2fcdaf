/*
 * Builds and sets up NPC characters. NewCharactorPtr takes a character from a pool, and _InitRole
 * then sets its render and physics layers, adds pathfinding components and attaches controllers,
 * in that order. Characters on the player's team also get an AI behaviour. _InitController picks
 * controllers from the level settings (player team, fog of war) and the combat mode (PVP or PVE),
 * and fills the finite state machine with states. When a character's RoleType differs from its
 * ShowRoleType, _SetData copies stats and buff effects from the owner named by OwnerID, and
 * _InitWeapon hangs the owner's weapon models on it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using selneRo;
using xGameUtility;
using selneRo.GameLogic.ConcreteCharactor;
using selneRo.GameLogic.ConcreteController;
using selneRo.GameLogic.ConcreteController.FSMController;
using selneRo.GameLogic.ConcreteController.FSMController.CharactorStates;
using selneRo.GameLogic.ConcreteController.UIController;
using selneRo.GameLogic.Skill;
using selneRo.DataManager.WeaponData;
using selneRo.Project.Assets.Scripts.DataManager;
using selneRo.Project.Assets.Scripts.DataManager.CharactorData;
using selneRo.Project.Assets.Scripts.DataManager.Combat;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteController;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteController.ActionController;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteController.EffectController;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteController.FSMController;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteController.InputController;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteController.MoveController;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteController.NetController;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteController.PathController;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteController.SightController;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteController.StaticsController;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteController.SummonRoleController;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteController.TargetController;
using selneRo.Project.Assets.Scripts.GameLogic.Skill;
using selneRo.Project.Assets.Scripts.LevelScript.LevelConfig;
using xGameData.Charactor;
using xGameEngine.FX;
using xGameEngine.MemCache.GameObjectCachePool;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteController.FSMController.CharactorStates;
using selneRo.Generic.Assets.Scripts.GameLogic.Buff.Action;
using selneRo.Project.Assets.Scripts.GameLogic.Buff.Action.ConcreteBuff;
using CharactorStateBase = selneRo.Project.Assets.Scripts.GameLogic.ConcreteController.FSMController.CharactorStates.DynamicCharactorState;
namespace selneRo.GameLogic.ConcreteCharactor.CharactorFactory.ConcreteCreator
{
	/// <summary>
	/// NPC类创建者
	/// </summary>
    internal class NPCCreator : AbastructCharactorCreator
    {
        #region No Used
        /// <summary>
        /// The parameterless constructor is protected, so outside code must pass a role type
        /// through the public constructor.
        /// </summary>
        protected NPCCreator()
            : base()
        {
        }
        #endregion

        #region NPCCreator
        /// <summary>
        /// Hands the role type to the base creator.
        /// </summary>
        public NPCCreator(CharactorDataDefine.EACTORROLETYPE type) : base(type) { }
        #endregion

        #region Protected Method
        /// <summary>
        /// 创建动态角色实例
        /// </summary>
        /// <param name="initInfo">角色动态数据项</param>
        /// <returns></returns>
        protected override Project.Assets.Scripts.GameLogic.ConcreteCharactor.DynamicCharactor NewCharactorPtr(Project.Assets.Scripts.GameLogic.ConcreteCharactor.DynamicCharactorInitInfo initInfo)
        {
            // The character comes from DynamicCharactorPool built from initInfo, not from a new
            // allocation here.
            DynamicCharactor charactor = DynamicCharactorPool.AutoCreate(initInfo);
            return charactor;
        }

        /// <summary>
        /// Runs four setup steps in a fixed order: layers, pathfinding, controllers, then AI. The
        /// AI step runs only when the character's TeamID equals the level's PlayerTeamID.
        /// Characters on other teams get no AI behaviour from this method.
        /// </summary>
        protected override void _InitRole(DynamicCharactor charactor,
                                        string strAIName,
                                        object[] Paramters,
                                        CombatCharInfo combatinfo,
                                        CombatModel combatModel,
                                        CombatMapMode mapMode,
                                        GameObject gameObject)
        {
            // Layers are set first so the object's physics layer and sorting layer are in place
            // before any controller is attached.
            _InitLayer(charactor, gameObject);

            _InitPathDelegate(gameObject);

            // Controllers need the combat data, the combat mode and the map mode. Paramters may be
            // null, and _InitController checks for that before each use.
            _InitController(charactor, gameObject, Paramters, combatinfo, combatModel, mapMode);

            //AI控制
            if (charactor.TeamID == TSingleton<LevelInfoManager>.GetInstance().PlayerTeamID)
            {
                // The AI name is worked out from the role's static RoleID together with the name
                // passed in, and the result is what gets installed.
                string strInitAIName = _GetAIBehaviourName(charactor.staticData.RoleID, strAIName);
                _InitAIBehaviour(charactor, gameObject, strInitAIName);
            }
        }

        private void _InitLayer(DynamicCharactor charactor, GameObject gameObject)
        {
            // The layer name is built from the team ID, so team 2 gives "Solider_2".
            string layerName = string.Format("Solider_{0}", charactor.TeamID);

            int layer = LayerMask.NameToLayer(layerName);

            // LayerMask.NameToLayer returns -1 when no layer has that name. Teams without a
            // matching layer therefore go on the "Default" layer instead of getting an invalid
            // value.
            if (layer < 0) layerName = "Default";

            gameObject.layer = LayerMask.NameToLayer(layerName);

            // GetComponentsInChildren covers the root object and its active children. Every
            // renderer gets the same sorting layer whatever its team.
            foreach (var render in gameObject.transform.GetComponentsInChildren<Renderer>())
            {
                render.sortingLayerName = "Role_Player";
            }
        }

        /// <summary>
        /// Adds a Pathfinding component and a PathCollision component. If a Pathfinding component
        /// is already present, the method returns at once, so the PathCollision setup below runs
        /// only on objects that had none.
        /// </summary>
        private void _InitPathDelegate(GameObject gameObject)
        {
            Component testPath = gameObject.GetComponent<Pathfinding>();
            if (testPath != null) return;

            testPath = gameObject.AddComponent<Pathfinding>();
            if (testPath != null)
            {
                // Type.GetField with no binding flags finds only a public field with this exact
                // name. If there is no such field, the assignment is skipped without any error.
                FieldInfo pathType = testPath.GetType().GetField("PathType");
                if (pathType != null)
                {
                    try
                    {
                        // The boxed int 1 is written through reflection. If the assignment throws,
                        // the exception is caught and logged, and setup goes on to PathCollision.
                        pathType.SetValue(testPath, 1);
                    }
                    catch (System.Exception)
                    {
                        DevDebug.LogError("设置路径组件变量失败");
                    }
                }
            }

            PathCollision pathCollision = gameObject.GetComponent<PathCollision>();
            if (null == pathCollision)
                pathCollision = gameObject.AddComponent<PathCollision>();
            // The collision component is configured with a 0.5 timer and dynamic collision, but it
            // is left disabled. Its Unity update callbacks do not run until something else enables
            // it.
            pathCollision.timer = 0.5f;
            pathCollision.SetTimer = true;
            pathCollision.enabled = false;
            pathCollision.DynamicCollision = true;
        }

        /// <summary>
        /// Attaches controllers to the character in order. Order matters in one place: the PVP
        /// block may set OwnerID from the skill raiser, and the weapon block reads OwnerID later.
        /// In PVE, OwnerID is not set here, so the weapon block uses whatever value the character
        /// already had.
        /// </summary>
        private void _InitController(DynamicCharactor charactor,
                                    GameObject gameObject,
                                    object[] Paramters,
                                    CombatCharInfo combatinfo,
                                    CombatModel combatModel,
                                    CombatMapMode mapMode)
        {
            #region 静态数据控制器
            CharactorStaticController staticController = TPoolClass<CharactorStaticController>.AutoCreate();
            charactor.AddController(staticController);
            #endregion

            #region 目标控制器
            NPCTargetController targetController = NPCTargetController.AutoCreate(true);
            charactor.AddController(targetController);
            #endregion

            #region 视线控制器
            // A sight controller goes only on player-team characters, and only when fog of war is
            // off. When fog is on, the fog controller below goes on characters of every team
            // instead.
            if (charactor.TeamID == TSingleton<LevelInfoManager>.GetInstance().PlayerTeamID && !TSingleton<LevelInfoManager>.GetInstance().FogOfWar)
            {
                RoleSightController sightController = TPoolClass<RoleSightController>.AutoCreate();
                charactor.AddController(sightController);
            }
            #endregion

            #region 动作控制器
            BattleStateController actionstate = BattleStateController.AutoCreate(true);
            charactor.AddController(actionstate, false);
            #endregion

            #region 战争迷雾控制器
            if (TSingleton<LevelInfoManager>.GetInstance().FogOfWar)
            {
                CharactorFogController fogController = TPoolClass<CharactorFogController>.AutoCreate();
                charactor.AddController(fogController);
            }
            #endregion

            #region 角色渲染控制器
            CharactorRendererController rendererController = TPoolClass<CharactorRendererController>.AutoCreate();
            charactor.AddController(rendererController);
            #endregion

            #region 网络数据代理控制器
            //只有是PVP战斗的时候
            if (TSingleton<CombatDataRemoteManager>.GetInstance().comBatModel == CombatModel.PVP)
            {
                // The network controller is added only when RoleType equals ShowRoleType, so
                // characters that copy their owner's look get no network controller of their own.
                if (charactor.staticData.RoleType == charactor.staticData.ShowRoleType)
                {
                    CharactorNetController netController = CharactorNetControllerPool.AutoCreate(true);
                    charactor.AddController(netController);
                }

                // Only the first entry of Paramters is checked. If it is a SkillParam with a
                // raiser, that raiser's InstanceID becomes this character's OwnerID.
                if (Paramters != null && Paramters.Length >= 1)
                {
                    SkillParam param = Paramters[0] as SkillParam;
                    if (param != null && param.raiser != null)
                        charactor.OwnerID = param.raiser.InstanceID;
                }
            }
            #endregion

            #region 小熊的动态数据传递控制器
            // In PVE any non-null Paramters array, even an empty one, creates this controller and
            // passes it the whole array.
            if (TSingleton<CombatDataRemoteManager>.GetInstance().comBatModel == CombatModel.PVE
                && Paramters != null)
            {
                AnniBearController anniBear = AnniBearController.AutoCreate(Paramters);
                charactor.AddController(anniBear);
            }
            #endregion

            #region 外观武器
            // _SetData runs before _InitWeapon, and both look up the owner through the same
            // OwnerID. If no owner is found, each one returns without changing anything.
            if (charactor.staticData.RoleType != charactor.staticData.ShowRoleType)
            {
                _SetData(charactor.OwnerID, charactor);
                _InitWeapon(charactor);
            }
            #endregion

            #region 集体状态机控制器
            LevelEventFSMController unFSMController = LevelEventFSMControllerPool.AutoCreate(true);
            // States, movement, skill release and skill states are added only when AddController
            // returns true. Otherwise the character keeps the controllers above with no states in
            // this machine.
            if (charactor.AddController(unFSMController))
            {
                string animName = string.Empty;

                #region 站立
                animName = CharactorAnimationDataMgr.GetInstance().GetAnimationName(charactor.staticData.RoleID, CharactorAnimType.AnimStand);
                CharactorIdleState idleState = CharactorIdleStatePool.AutoCreate(animName);
                unFSMController.AddState((int)FSMState.Idle, idleState);
                #endregion

                #region 移动
                animName = CharactorAnimationDataMgr.GetInstance().GetAnimationName(charactor.staticData.RoleID, CharactorAnimType.AnimRun);
                // Both combat modes create the same move controller from the run animation name,
                // with the arguments 1 and 0.
                if (TSingleton<CombatDataRemoteManager>.GetInstance().comBatModel == CombatModel.PVP)
                {
                    charactor.AddController(NPCMoveControllerPool.AutoCreate(animName, 1, 0));
                }
                else
                {
                    charactor.AddController(NPCMoveControllerPool.AutoCreate(animName, 1, 0));
                }
                #endregion

                #region 近战攻击状态
                HeroAttackState atkState = TPoolClass<HeroAttackState>.AutoCreate();
                unFSMController.AddState((int)FSMState.Attack, atkState);
                #endregion

                #region 死亡状态
                animName = CharactorAnimationDataMgr.GetInstance().GetAnimationName(charactor.staticData.RoleID, CharactorAnimType.AnimDeath);
                CharactorDeadState deadState = CharactorDeadStatePool.AutoCreate(animName);
                unFSMController.AddState((int)FSMState.Dead, deadState);
                #endregion

                #region 异常状态
                // The abnormal state is created with an empty animation name, unlike the idle and
                // dead states, which look up their animation by RoleID.
                CharactorAbnormalState abnormalState = CharactorAbnormalStatePool.AutoCreate(string.Empty);
                unFSMController.AddState((int)FSMState.Abnormal, abnormalState);
                #endregion

                #region 特殊状态
                DefaultCharactorExtraPerformenceState extraState = TPoolClass<DefaultCharactorExtraPerformenceState>.AutoCreate();
                unFSMController.AddState((int)FSMState.ExtraPerformence, extraState);
                #endregion

                #region 施放技能控制器
                ReleaseSkillController skillController = ReleaseSkillControllerPool.AutoCreate((int)AttackType.General);
                charactor.AddController(skillController);
                // The skill controller is also stored on the character, so other code can reach it
                // directly instead of searching the controller list.
                charactor.SkillController = skillController;
                #endregion

                #region 技能状态
                // The predicate always returns true, so list gets every key of the static extra
                // data. Only its Count is used. Index i is checked as key 1+i in the character's
                // ExtraData. For example, with three entries, keys 1, 2 and 3 are checked. If only
                // key 2 is missing, states are added at (int)FSMState.Skill01 + 0 and + 2, built
                // with indices 0 and 2.
                List<int> list = new List<int>();
                charactor.staticData.GetKeyExtraDataByFun(value => true, list);
                for (int i = 0; i < list.Count; ++i)
                {
                    int key = 1 + i;
                    int value = 0;
                    // A null ExtraData skips every skill state without throwing.
                    if (charactor.ExtraData == null || !charactor.ExtraData.GetValue(key, out value))
                        continue;

                    CharactorStateBase skillState = HeroSkillStatePool.AutoCreate(i);
                    unFSMController.AddState((int)FSMState.Skill01 + i, skillState);
                }
                #endregion
            }
            #endregion

            #region 角色类型作用类
            CharactorEffectController charactorEffectController = CharactorEffectControllerPool.AutoCreate(false);
            charactor.AddController(charactorEffectController);
            #endregion

            #region 角色输入控制器
            // Only player-team characters get an input controller, which matches the AI condition
            // in _InitRole.
            if (charactor.TeamID == TSingleton<LevelInfoManager>.GetInstance().PlayerTeamID)
            {
                NPCInputController player = TPoolClass<NPCInputController>.AutoCreate();
                charactor.AddController(player);
            }
            #endregion

            #region 角色UI状态控制器
            // The UI controller is attached last, after every other controller.
            CharactorUIController uiController = TPoolClass<CharactorUIController>.AutoCreate();
            charactor.AddController(uiController);
            #endregion
        }

        /// <summary>
        /// Finds the owner by OwnerID and then looks up the owner's combat record by team and
        /// RoleID to choose a weapon ID. Without a record or hero entry, the level weapon for the
        /// owner's RoleID is used.
        /// </summary>
        private void _InitWeapon(DynamicCharactor charactor)
        {
            if (null == charactor)
            {
                return;
            }
            DynamicCharactor master = DynamicCharactorMgr.GetInstance().FindCharactor(charactor.OwnerID);
            if (null == master || null == master.staticData)
            {
                return;
            }
            CombatCharInfo curCharactor = TSingleton<CombatDataRemoteManager>.GetInstance().GetComBatCharByHero(master.TeamID,
                master.staticData.RoleID);
            
            int wpID = 0;
            if (curCharactor == null || curCharactor.combatHero == null)
                wpID = WeaponHelper.GetHeroLevelWeaponID(master.staticData.RoleID);
            else
            {
                // A useWeaponID of zero or below is replaced with the level weapon for hero_id.
                // The new value is written back into the shared combat record, so later lookups of
                // that record see it.
                if (curCharactor.combatHero.useWeaponID <= 0)
                    curCharactor.combatHero.useWeaponID = WeaponHelper.GetHeroLevelWeaponID(curCharactor.combatHero.hero_id);

                wpID = curCharactor.combatHero.useWeaponID;
            }

            WeaponData curWeapon = TSingleton<WeaponeDataManager>.GetInstance().GetDataByID(wpID);
            if (curWeapon != null)
            {
                // Each of the three model slots is handled the same way. A slot equal to
                // string.Empty is skipped, so a weapon may have one, two or three models.
                if (curWeapon.Model1 != string.Empty)
                {
					GameObject weaponObj1 = GameObjectCacheMgr.GetInstance().GetObject(curWeapon.Model1, Vector3.zero) as GameObject;
                    Transform bindTrans = charactor.findUserTransform(curWeapon.Dummy1);
                    if (null != bindTrans && null != weaponObj1)
                    {
                        weaponObj1.transform.parent = bindTrans;
                        weaponObj1.transform.localPosition = Vector3.zero;
                        weaponObj1.transform.rotation = new Quaternion(0, 0, 0, 0);
                        weaponObj1.transform.localScale = Vector3.one;
                    }
                    // The object is stored even when the bind transform is missing. In that case
                    // it stays unparented at the world origin where GetObject placed it.
                    charactor.m_Weapon1 = weaponObj1;                    
                }
                if (curWeapon.Model2 != string.Empty)
                {
					GameObject weaponObj2 = GameObjectCacheMgr.GetInstance().GetObject(curWeapon.Model2, Vector3.zero) as GameObject;
                    Transform bindTrans2 = charactor.findUserTransform(curWeapon.Dummy2);
                    if (null != bindTrans2 && null != weaponObj2)
                    {
                        weaponObj2.transform.parent = bindTrans2;
                        weaponObj2.transform.localPosition = Vector3.zero;
                        weaponObj2.transform.rotation = new Quaternion(0, 0, 0, 0);
                        weaponObj2.transform.localScale = Vector3.one;
                    }
                    charactor.m_Weapon2 = weaponObj2;         
                }
                if (curWeapon.Model3 != string.Empty)
                {                 
					GameObject weaponObj3 = GameObjectCacheMgr.GetInstance().GetObject(curWeapon.Model3, Vector3.zero) as GameObject;
                    Transform bindTrans3 = charactor.findUserTransform(curWeapon.Dummy3);
                    if (null != bindTrans3 && null != weaponObj3)
                    {
                        weaponObj3.transform.parent = bindTrans3;
                        weaponObj3.transform.localPosition = Vector3.zero;
                        weaponObj3.transform.rotation = new Quaternion(0, 0, 0, 0);
                        weaponObj3.transform.localScale = Vector3.one;
                    }
                    charactor.m_Weapon3 = weaponObj3;    
                }
            }
        }

        /// <summary>
        /// Copies the owner's values for six DynamicData keys onto Context. The six values are read
        /// into locals first, and if any key is missing on the owner the method returns before
        /// writing anything. A partial copy never happens.
        /// </summary>
        protected void _SetData(int ownerid, DynamicCharactor Context)
        {
            DynamicCharactor owner = DynamicCharactorMgr.GetInstance().FindCharactor(ownerid);
            if (null == owner)
            {
                return;
            }

            int HpValue = 0;
            if (!owner.DynamicData.GetValue(2101, out HpValue))
            {
                return;
            }
            int HpLimit = 0;
            if (!owner.DynamicData.GetValue(2105, out HpLimit))
            {
                return;
            }
            int MpValue = 0;
            if (!owner.DynamicData.GetValue(2201, out MpValue))
            {
                return;
            }
            int MpLimit = 0;
            if (!owner.DynamicData.GetValue(2205, out MpLimit))
            {
                return;
            }
            int level = 0;
            if (!owner.DynamicData.GetValue(2004, out level))
            {
                return;
            }
            int speed = 0;
            if (!owner.DynamicData.GetValue(2451, out speed))
            {
                return;
            }
            // ModifyCurrentValue receives delegates that ignore their argument and return the
            // captured owner value, so each key is overwritten outright. Each limit key is written
            // just before its matching current-value key.
            Context.DynamicData.ModifyCurrentValue(2004, delegate(int lv)
            {
                return level;
            });
            Context.DynamicData.ModifyCurrentValue(2105, delegate(int hp)
            {
                return HpLimit;
            });
            Context.DynamicData.ModifyCurrentValue(2101, delegate(int hp)
            {
                return HpValue;
            });
            Context.DynamicData.ModifyCurrentValue(2205, delegate(int mp)
            {
                return MpLimit;
            });
            Context.DynamicData.ModifyCurrentValue(2201, delegate(int mp)
            {
                return MpValue;
            });
            Context.DynamicData.ModifyCurrentValue(2451, delegate(int mp)
            {
                return speed;
            });
            Context.SetState(3001, false);
            Context.SetState(3022, false);
            // Walks the owner's buff list. A null enumerator ends the loop at once, and entries
            // that are not DynamicActorBuff or have no Data are skipped.
            IEnumerator buffenum = TSingleton<CharactorBuffActionMgr>.GetInstance().GetHeroListBuff(ownerid);
            while (null != buffenum && buffenum.MoveNext())
            {
                DynamicActorBuff buff = buffenum.Current as DynamicActorBuff;
                if (null == buff || null == buff.Data)
                {
                    continue;
                }
                for (int i = 0; i < buff.Data.BuffEffects.Count; ++i)
                {
                    // One pooled FXParam is made for each effect of each buff and filled from
                    // Context, not from the owner. The owner's buff visuals are therefore played
                    // on this character. Only the effects are played; no buff is added to Context
                    // here.
                    FXParam param = TPoolClass<FXParam>.AutoCreate();
                    param.targetTrans = Context.transform;
                    param.iPlayerInstID = Context.InstanceID;
                    param.audioSource = Context.audio;
                    param.iScale = Context.staticData.EffectScale;
                    param.TargetType = (int)Context.staticData.RoleType;
                    param.iQuality = (int)TSingleton<QualityManager>.GetInstance().QualitySetter;
                    param.teamId = Context.TeamID;
                    param.skinId = Context.SkinID; 

                    Context.PlayFX(buff.Data.BuffEffects[i],param);
                }
            }
        }
        #endregion
    }
}
