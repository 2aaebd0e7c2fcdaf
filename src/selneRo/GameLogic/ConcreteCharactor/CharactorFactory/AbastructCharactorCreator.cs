/*
 * Builds in-game characters from a role ID and a create parameter block. CreateCharactor first
 * calls _PrepareData. That method reads the role's static data, picks a skin model, applies skin
 * and weapon skill overrides, takes a pooled GameObject, fills its animation clips if it has none,
 * and builds the data and state groups. Subclasses then supply the actor through NewCharactorPtr.
 * This class decides the AI type, parents and names the object, and registers the dummy mount
 * points. Last come the subclass's _InitRole and resource precaching. All creators share one
 * static Lua state and a static cache for the rank-adjust result. Subclasses can call the
 * protected helpers for AI names and rank-based attribute scaling.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using React;
using xGameData.Charactor;
using static xGameData.Charactor.CharactorDataDefine;
using xGameData.Charactor.ConcreteCharactor.DynamicCharactor;
using xGameEngine.DataComponet;
using xGameEngine.MemCache.GameObjectCachePool;
using xGameUtility;
using xGameUtility.Generic.DataComponet;
using xGameUtility.Helper;
using xGameUtility.Unilua;
using xGameUtility.UniluaManager;
using ReactableLib = selneRo.Project.Assets.Scripts.GameEngine.ReactBehaviour.ReactableLib;
using selneRo.Project.Assets.Scripts.GameLogic.GameStrategy;
using selneRo.Project.Assets.Scripts.GameLogic;
using selneRo.Project.Assets.Scripts.DataManager;
using selneRo.DataManager.WeaponData;
using selneRo.Project.Assets.Scripts.DataManager.Combat;
using selneRo.Project.Assets.Scripts.LevelScript.LevelConfig;
using selneRo.Project.Assets.Scripts.DataManager.CharactorData;
using selneRo.RemoteScript.DataMgr;
using selneRo.GameLogic.Others.Precache;
using xGameEngine.FX;
using selneRo.DataManager.HeroSkins;
using selneRo.Project.Assets.Scripts.DataManager.Combat;
using selneRo.DataManager.FXConfig;
using selneRo.Project.Assets.Scripts.GameLogic.Helper;
using selneRo.Project.Assets.Scripts.LevelScript.LevelUtility;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
using selneRo.Project.Assets.Scripts.GameEngine.ReactBehaviour;
using selneRo.GameLogic.Setter;

namespace selneRo.GameLogic.ConcreteCharactor.CharactorFactory
{
    /// <summary>
    /// Abstract creator: derived classes implement NewCharactorPtr and _InitRole, and this base
    /// class drives the rest of creation. Every instance shares the static Lua state and the
    /// rank-adjust cache.
    /// </summary>
    abstract class AbastructCharactorCreator
    {
        /// <summary>
        /// Shared by every creator. The first constructor that finds it null loads it from the
        /// package named by m_sStrLuaFileName. _GetAIBehaviourName and _GetRankAdjustEnable read
        /// it.
        /// </summary>
        private static xGameLuaMgr m_sLuaState = null;
        /// <summary>
        /// Key of the one-entry cache used by _GetRankAdjustEnable. It holds the combat mode and
        /// map mode of the last query as ints, and m_bEnable holds the result for that pair.
        /// </summary>
        private static int m_icurCombatMode = -1;
        private static int m_icurRealCombatMode = -1;
        /// <summary>
        /// Cached result for the pair in m_icurCombatMode and m_icurRealCombatMode. It is set to
        /// false when the Lua call throws.
        /// </summary>
        private static bool m_bEnable = false;

        /// <summary>
        /// Package name passed to GetStateFromPackage in the constructor.
        /// </summary>
        static private string m_sStrLuaFileName = "GetHeroAI";
        /// <summary>
        /// Lua global fetched by _GetAIBehaviourName before it pushes the role and mode arguments.
        /// </summary>
        static private string m_sStrLuaFuncName = "GetHeroAI";
        /// <summary>
        /// Lua global fetched by _GetRankAdjustEnable.
        /// </summary>
        static private string m_sStrRandAdjustFuncName = "GetRankAdjustEnable";

        /// <summary>
        /// create parm
        /// </summary>
        public struct CharactorCreateParam
        {
            /// <summary>
            /// RoleID selects the static data through DynamicCharactorDataMgr.GetData.
            /// CreateCharactor returns null if no data exists for it. Skin lookup also matches it
            /// against team entries.
            /// </summary>
            public int RoleID;
            /// <summary>
            /// Becomes the actor's InstanceID and part of the GameObject name. The remote-mode AI
            /// check and the PVP ThinkLevel rule compare it.
            /// </summary>
            public int InstanceID;
            /// <summary>
            /// Compared with PlayerTeamID to decide the AI type. It also selects team info and
            /// skins in _SelectCharModel: in local PVE, team 1 and team 2 take different skin
            /// paths.
            /// </summary>
            public int TeamID;
            public float attrParam;
            /// <summary>
            /// Position at which the pooled object is fetched. It is also copied into the init
            /// info.
            /// </summary>
            public Vector3 spawnPos;
            public Vector3 destPos;
            public Vector3 spawnRot;
            public string strAIName;
            /// <summary>
            /// When the first element is a SkillParam, its raiser's role can match a team entry for
            /// skin selection, and the raiser is used for skin index mapping. A null value for a
            /// hero role flips the last argument of GetPoolObject.
            /// </summary>
            public object[] Paramters;
            public int way;//海岛突击夺旗 读取路线配置
        };

        /// <summary>
        /// Role type this creator is for, exposed through CreateType. The protected parameterless
        /// constructor leaves it as soldier.
        /// </summary>
        private EACTORROLETYPE m_eCreateType = EACTORROLETYPE.EACTORROLETYPE_SOLDIER;

        /// <summary>
        /// Loads the shared Lua state only when it is still null, so later creators reuse the same
        /// state.
        /// </summary>
        protected AbastructCharactorCreator()
        {
            if (null == m_sLuaState)
            {
                m_sLuaState = TSingleton<UniluaManager>.GetInstance().GetStateFromPackage(m_sStrLuaFileName);
            }
        }

        /// <summary>
        /// Chains to the protected constructor so the Lua state is loaded before the role type is
        /// stored.
        /// </summary>
        public AbastructCharactorCreator(EACTORROLETYPE type)
            : this()
        {
            m_eCreateType = type;
        }

        /// <summary>
        /// Returns null when _PrepareData fails or when the subclass returns no actor. In the
        /// second case the pooled object is recycled here, because _PrepareData has already taken
        /// it from the pool. On success the actor is returned disabled, with its dummies registered
        /// and _InitRole already applied.
        /// </summary>
        public DynamicCharactor CreateCharactor(ref CharactorCreateParam createParam)
        {
            DynamicCharactorInitInfo initInfo = _PrepareData(ref createParam);
            if (null == initInfo)
            {
                return null;
            }

            DynamicCharactor _actor = NewCharactorPtr(initInfo);
            if (null == _actor)
            {
                //actor释放机制统一化
                TSingleton<GameObjectCacheMgr>.GetInstance().RecycleObject(initInfo.gameObject);
                return null;
            }

            // AI type defaults to NPC and is raised to PLAYER only for hero or player role types.
            // A hero on the player's team becomes PLAYER in every case except remote map mode
            // outside the "Tutorial" level, where only the instance equal to ActiveHeroInstanceId
            // does. An enemy-team hero becomes PLAYER only when the combat model is PVP.
            EACTORAITYPE _AiType = EACTORAITYPE.EACTORAITYPE_NPC;
            if (initInfo.staticData.RoleType == EACTORROLETYPE.EACTORROLETYPE_HERO || initInfo.staticData.RoleType == EACTORROLETYPE.EACTORROLETYPE_PLAYER)
            {
                if (createParam.TeamID == TSingleton<LevelInfoManager>.GetInstance().PlayerTeamID)
                {
                    // remote mode
                    if ((TSingleton<CombatDataRemoteManager>.GetInstance().MapMode == CombatMapMode.COMBATMAP_MODE_REMOTE) && Application.loadedLevelName != "Tutorial")
                    {
                        // Creating role 224 or 223 first makes this instance the active hero, so
                        // the check just below gives it PLAYER AI. This replaces any earlier
                        // active hero ID.
                        if (createParam.RoleID == 224 || createParam.RoleID == 223)
                        {
                            TSingleton<RemoteDataMgr>.GetInstance().ActiveHeroInstanceId = createParam.InstanceID;
                        }
                        if (createParam.InstanceID == TSingleton<RemoteDataMgr>.GetInstance().ActiveHeroInstanceId)
                        {
                            _AiType = EACTORAITYPE.EACTORAITYPE_PLAYER;
                        }
                    }
                    else
                    {
                        _AiType = EACTORAITYPE.EACTORAITYPE_PLAYER;
                    }
                }
                else
                {
                    if (TSingleton<CombatDataRemoteManager>.GetInstance().comBatModel == CombatModel.PVP)
                    {
                        _AiType = EACTORAITYPE.EACTORAITYPE_PLAYER;
                    }
                }
            }

            // Enable is set to false here, and nothing in this method turns it back on.
            _actor.InstanceID = createParam.InstanceID;
            _actor.TeamID = createParam.TeamID;
            _actor.Enable = false;
            _actor.AIType = _AiType;
            _actor.Way = createParam.way;

            // Initializes the crete param (bind resource, which must success create actor)
            initInfo.gameObject.tag = "Player";
            // The name is built from instance and team. Every actor created here also gets the
            // "Player" tag, whatever its role type.
            initInfo.gameObject.name = CharactorHelper.AssemblyActorName(createParam.InstanceID, createParam.TeamID);

            // spawn at enviroment
            GameObject _GameCtl = GameLogicMain.m_gameCtrl;
            // Parenting happens only when GameLogicMain.m_gameCtrl exists. Heroes, soldiers, the
            // two tower types and all other roles each go under their own group transform.
            if (null != _GameCtl)
            {
                if (initInfo.staticData.RoleType == EACTORROLETYPE.EACTORROLETYPE_HERO)
                {
                    initInfo.gameObject.transform.parent = GameLogicMain.m_herolist;
                }
                else if (initInfo.staticData.RoleType == EACTORROLETYPE.EACTORROLETYPE_SOLDIER)
                {
                    initInfo.gameObject.transform.parent = GameLogicMain.m_soldierist;
                }
                else if (initInfo.staticData.RoleType == EACTORROLETYPE.EACTORROLETYPE_TOWER || initInfo.staticData.RoleType == EACTORROLETYPE.EACTORROLETYPE_SCENETOWER)
                {
                    initInfo.gameObject.transform.parent = GameLogicMain.m_buildlist;
                }
                else
                {
                    initInfo.gameObject.transform.parent = GameLogicMain.m_otherlist;
                }

                // If the chosen group transform is null, the assignment leaves the parent null,
                // and the object falls back under the game controller's transform.
                if (initInfo.gameObject.transform.parent == null)
                {
                    initInfo.gameObject.transform.parent = _GameCtl.transform;
                }
            }

            // Dummies are registered before _InitRole runs, so the subclass sees the actor's user
            // transforms already filled for this model.
            if (null != initInfo.gameObject)
                _InitDummy(_actor, initInfo.gameObject);

            // This can be null when the combat data has no entry for this team and role. It is
            // passed on to _InitRole unchanged.
            CombatCharInfo combatCharInfo = TSingleton<CombatDataRemoteManager>.GetInstance().GetComBatCharByHero(createParam.TeamID, createParam.RoleID);

            _InitRole(_actor,
                createParam.strAIName,
                createParam.Paramters,
                combatCharInfo,
                TSingleton<CombatDataRemoteManager>.GetInstance().comBatModel,
                TSingleton<CombatDataRemoteManager>.GetInstance().MapMode,
                initInfo.gameObject);
            // The precache group is keyed by the skin ID as text. When no skin was found the ID is
            // -1, so "-1" is requested.
            TSingleton<PrecacheManager>.GetInstance().PrecachResourceGroup(initInfo.skinId.ToString());
            return _actor;
        }

        public EACTORROLETYPE CreateType
        {
            get { return m_eCreateType; }
        }

        /// <summary>
        /// Registers the dummy mount points again for a replacement model. _InitDummy clears the
        /// previous user transforms and default particle list first.
        /// </summary>
        public virtual void OnMdlChanged(DynamicCharactor actor, GameObject newobj)
        {
            _InitDummy(actor, newobj);
        }

        /// <summary>
        /// Returns false for an empty name, a null object or actor, or a name ReactableLib does not
        /// know. In those cases no Reactor is touched. Once a Reactor has been set up, a false
        /// return can come only from the behaviour script step.
        /// </summary>
        protected virtual bool _InitAIBehaviour(DynamicCharactor actor, GameObject gameObject, string strAIName)
        {
            if (strAIName == string.Empty)
            {
                return false;
            }

            if (null == gameObject)
            {
                return false;
            }

            if (null == actor)
            {
                return false;
            }

            //A Ways: Behaviour tree
            Reactable _Reactable = TSingleton<ReactableLib>.GetInstance().GetObject(strAIName);
            if (null == _Reactable)
            {
                return false;
            }
            // Reuses the first Reactor of behaviour type already on the object, such as one left
            // on a pooled instance. It adds a new one only when none exists. isReset records the
            // reuse case.
            Reactor[] tReactors = gameObject.GetComponents<Reactor>();
            Boolean isReset = false;
            Reactor _reactor = null;
            for (int i = 0; i < tReactors.Length; i++)
            {
                if (tReactors[i].type == Reactor.ReactorType.Reactor_Behaviour)
                {
                    _reactor = tReactors[i];
                    isReset = true;
                    break;
                }
            }
            if (_reactor == null)
            {
                _reactor = gameObject.AddComponent<Reactor>();
                _reactor.type = Reactor.ReactorType.Reactor_Behaviour;
            }
	
		    // The new reactable and tick duration are assigned before the reset, so a reused
		    // Reactor restarts with the new behaviour tree.
		    _reactor.reactable = _Reactable;
		    _reactor.tickDuration = 0;
		    if (isReset)
		    {
			    _reactor.RestBehaviour(true);
		    }		
		    // The Reactor is enabled before the behaviour script is looked up. It stays enabled
		    // even if the method then returns false.
		    _reactor.enabled = true;

		    //B ways:  do reaction script
            ReatSampleBehaviour tRealBehavior = _GetBehaviourDefaultScript(gameObject);

            // ReatSampleBehaviour gets the actor as its Context. _GetBehaviourDefaultScript adds
            // the component when it is missing.
            if (null == tRealBehavior)
            {
                return false;
            }

            tRealBehavior.Context = actor;

            return true;
        }

        /// <summary>
        /// Returns the existing ReatSampleBehaviour or adds one, so each object carries at most one
        /// added by this path. Subclasses may override this to supply a different component.
        /// </summary>
        virtual protected ReatSampleBehaviour _GetBehaviourDefaultScript(GameObject gameObject)
        {
            ReatSampleBehaviour ret = gameObject.GetComponent<ReatSampleBehaviour>();
            if (null == ret)
            {
                ret = gameObject.AddComponent<ReatSampleBehaviour>();
            }

            return ret;
        }

        /// <summary>
        /// Builds the concrete actor from the prepared init info. Returning null makes
        /// CreateCharactor recycle the pooled object and return null.
        /// </summary>
        protected abstract DynamicCharactor NewCharactorPtr(DynamicCharactorInitInfo initInfo);

        /// <summary>
        /// Subclass-specific setup, called after AI type, team, parenting and dummies are set.
        /// combatinfo may be null.
        /// </summary>
        protected abstract void _InitRole(DynamicCharactor charactor, string strAIName, object[] Paramters, CombatCharInfo combatinfo, CombatModel combatModel, CombatMapMode mapMode, GameObject gameObject);

        /// <summary>
        /// Gathers everything needed to build an actor and returns null on any failure. A missing
        /// static data entry fails before anything is taken from the pool. A missing pooled object
        /// returns null directly. A failed data group, state group or extra data group recycles the
        /// pooled object first.
        /// </summary>
        private DynamicCharactorInitInfo _PrepareData(ref CharactorCreateParam createParam)
        {
            DynamicCharactorData _StaticData = TSingleton<DynamicCharactorDataMgr>.GetInstance().GetData(createParam.RoleID);
            if (null == _StaticData)
            {
                return null;
            }

            GameObjectCachPool m_Pool = null;
            string strLoadResource;

            GameObject loadGameObj = null;
            HeroSkinsData heroskins;
            // The skin is chosen first because _ModifyStaticData needs it to apply skin skills.
            // The skin's model name, when a skin is found, replaces the static model.
            string modelname = _SelectCharModel(createParam.RoleID, createParam.TeamID, _StaticData.Model, createParam.Paramters, out heroskins);

            // Skin and weapon skill overrides are written into _StaticData before CreateDataGroup
            // and CreateExtraDataGroup read it below.
            _ModifyStaticData(ref _StaticData, heroskins, createParam.TeamID, createParam.RoleID);

            // The LOD path normally follows the current quality setting. In the "Teaching" level,
            // role 224 is forced to High. In "3v3Teach", every role is forced to Medium.
            strLoadResource = TSingleton<LodResManager>.GetInstance().GetLodPath(modelname, TSingleton<QualityManager>.GetInstance().QualityModel);
            if (Application.loadedLevelName == "Teaching")
            {
                if (createParam.RoleID == 224)
                {
                    strLoadResource = TSingleton<LodResManager>.GetInstance().GetLodPath(modelname, EffectQuality.High);
                }
            }
            else if (Application.loadedLevelName == "3v3Teach")
            {
                strLoadResource = TSingleton<LodResManager>.GetInstance().GetLodPath(modelname, EffectQuality.Medium);
            }

            // Fetches an instance for this resource at the spawn position and reports its pool
            // through m_Pool. The last argument is false only for a hero created with null
            // Paramters.
            loadGameObj = (GameObject)TSingleton<GameObjectCacheMgr>.GetInstance().GetPoolObject(strLoadResource, createParam.spawnPos, out m_Pool, !((_StaticData.RoleType == EACTORROLETYPE.EACTORROLETYPE_HERO) && (null == createParam.Paramters)));
            // Animation clips are filled only when the instance has an Animation component with no
            // clips. loadFromPool is true when the pool template is also empty, so it receives the
            // same clips in this pass.
            if (null != loadGameObj && null != loadGameObj.animation)
            {
                var ac = loadGameObj.GetComponent<AnimationCfg>();
                if (loadGameObj.animation.GetClipCount() <= 0)
                {
                    var poolTemple = (GameObject)TSingleton<GameObjectCacheMgr>.GetInstance().GetPoolTemplate(strLoadResource);
                    var loadFromPool = poolTemple != null && poolTemple.animation.GetClipCount() == 0;
                    // In this mode the "new_" variants in AnimationsEx are loaded first. Any base
                    // clip whose path contains an EX name with "new_" stripped is then skipped, so
                    // the EX variant replaces it. EX clips are also added to the template when it
                    // is being filled.
                    if (DefaultSettingDefine.AttackStateType == 1)
                    {
                        // Example: an EX path ending in "new_run" adds a clip named "new_run" and
                        // records "run". The base loop then skips every base path that contains
                        // "run" anywhere, because the test is a substring match, not an exact
                        // name.
                        var animList = new List<string>();
                        for (int i = 0; i < ac.AnimationsEx.Length; i++)
                        {
                            AnimationClip _Clip = FS.Load<AnimationClip>(ac.AnimationsEx[i]);
                            // Each clip is registered under the last '/'-separated segment of its
                            // path, so "a/b/attack" is added as "attack".
                            string[] sArray = ac.AnimationsEx[i].Split('/');
                            loadGameObj.animation.AddClip(_Clip, sArray[sArray.Length - 1]);
                            if (loadFromPool)
                            {
                                poolTemple.animation.AddClip(_Clip, sArray[sArray.Length - 1]);
                            }
                            animList.Add(sArray[sArray.Length - 1].Replace("new_",""));
                        }
                        for (int i = 0; i < ac.Animations.Length; i++)
                        {
                            bool res = true;
                            for (int j = 0; j < animList.Count; j++)
						    {
                                if (ac.Animations[i].Contains(animList[j]))
                                {                                    
                                    res = false;
                                    break;
                                }
						    }                            
                            if (!res)
                                continue;
                            AnimationClip _Clip = FS.Load<AnimationClip>(ac.Animations[i]);
                            string[] sArray = ac.Animations[i].Split('/');
                            loadGameObj.animation.AddClip(_Clip, sArray[sArray.Length - 1]);
                            if (loadFromPool)
                            {
                                poolTemple.animation.AddClip(_Clip, sArray[sArray.Length - 1]);
                            }
                        }
                    }
                    else
                    {
                        // Default mode loads every base clip. A clip that fails to load is logged,
                        // but AddClip is still called with it.
                        for (int i = 0; i < ac.Animations.Length; i++)
                        {
                            AnimationClip _Clip = FS.Load<AnimationClip>(ac.Animations[i]);
                            if (_Clip == null)
                            {
                                DevDebug.LogError(string.Format(" AnimationClip  animCfg.Animations{0} name {1} is null == ",i, ac.Animations[i]));
                            }
                            string[] sArray = ac.Animations[i].Split('/');
                            loadGameObj.animation.AddClip(_Clip, sArray[sArray.Length - 1]);
                            if (loadFromPool)
                            {
                                poolTemple.animation.AddClip(_Clip, sArray[sArray.Length - 1]);
                            }
                        }
                    }
                }
            }
            // The animation step above already skips a null object, so this is where a failed pool
            // fetch ends preparation.
            if (null == loadGameObj)
            {
                return null;
            }

            // Built from the skin- and weapon-modified static data. On failure the pooled object
            // goes back to the pool before returning null.
            DecorateDataGroup dynamicData = DynamicCharactorDataHelper.CreateDataGroup(_StaticData);
            if (null == dynamicData)
            {
                TSingleton<GameObjectCacheMgr>.GetInstance().RecycleObject(loadGameObj);
                return null;
            }

            List<TSimpleNotifier<bool>> pStateList = DynamicCharactorDataHelper.CreatStateGroup();
            if (null == pStateList)
            {
                TSingleton<GameObjectCacheMgr>.GetInstance().RecycleObject(loadGameObj);
                return null;
            }

            // Twelve fixed paths under Dummy_root, including capitalised variants of the head and
            // middle names. Any path that does not exist yields null and is skipped below.
            Transform[] dummyObjs = new Transform[]
            {
                loadGameObj.transform.FindChild("Dummy_root/Dummy_foot/Dummy_foot_0"),
                loadGameObj.transform.FindChild("Dummy_root/Dummy_foot/Dummy_foot_1"),
                loadGameObj.transform.FindChild("Dummy_root/Dummy_head/Dummy_head_0"),
                loadGameObj.transform.FindChild("Dummy_root/Dummy_head/Dummy_head_1"),
                loadGameObj.transform.FindChild("Dummy_root/Dummy_head/Dummy_Head_0"),
                loadGameObj.transform.FindChild("Dummy_root/Dummy_head/Dummy_Head_1"),
                loadGameObj.transform.FindChild("Dummy_root/Dummy_middle/Dummy_middle_0"),
                loadGameObj.transform.FindChild("Dummy_root/Dummy_middle/Dummy_middle_1"),
                loadGameObj.transform.FindChild("Dummy_root/Dummy_middle/Dummy_Middle_0"),
                loadGameObj.transform.FindChild("Dummy_root/Dummy_middle/Dummy_Middle_1"),
                loadGameObj.transform.FindChild("Dummy_root/Dummy_middle/Dummy_HeadM_0"),
                loadGameObj.transform.FindChild("Dummy_root/Dummy_middle/Dummy_HeadM_1")
            };

            for (int i = 0; i < dummyObjs.Length; i++)
            {
                if (null == dummyObjs[i])
                {
                    continue;
                }
                // Each dummy that exists is forced active, whatever state the pooled instance was
                // left in.
                if (!dummyObjs[i].gameObject.activeSelf)
                {
                    dummyObjs[i].gameObject.SetActive(true);
                }

                // For every role except hero, each dummy's children are detached and returned to
                // the cache. Hero dummies keep their children.
                if (_StaticData.RoleType != EACTORROLETYPE.EACTORROLETYPE_HERO)
                {
                    //destory effect
                    for (int j = dummyObjs[i].transform.childCount - 1; j >= 0; j--)
                    {
                        // The loop runs from the last child to the first, so detaching a child
                        // does not shift the indices still to be visited.
                        Transform child = dummyObjs[i].GetChild(j);
                        if (child)
                        {
                            child.parent = null;
                            TSingleton<GameObjectCacheMgr>.GetInstance().RecycleObject(child.gameObject);
                        }
                    }
                }
            }

            // Only rotation is frozen on the Rigidbody, when one exists. Existing constraints are
            // replaced, not combined.
            if (null != loadGameObj.rigidbody)
            {
                loadGameObj.rigidbody.constraints = RigidbodyConstraints.FreezeRotation;
            }

            DynamicCharactorInitInfo _initInfo = new DynamicCharactorInitInfo();
            _initInfo.InstanceID = createParam.InstanceID;
            _initInfo.staticData = _StaticData;
            _initInfo.gameObject = loadGameObj;
            _initInfo.gameObjectPool = m_Pool;
            _initInfo.dynamicData = dynamicData;
            _initInfo.dicState = pStateList;
            _initInfo.initRotate = createParam.spawnRot;
            _initInfo.spawnPos = createParam.spawnPos;
            _initInfo.destPos = createParam.destPos;
            _initInfo.TeamId = createParam.TeamID;
            // skinId is -1 when no skin was found. CreateCharactor then precaches the group "-1".
            if (heroskins != null)
            {
                _initInfo.skinId = heroskins.ID;
            }
            else
            {
                _initInfo.skinId = -1;
            }
            
            // In PVP every instance other than the main hero gets ThinkLevel 1. Otherwise
            // ThinkLevel keeps the value DynamicCharactorInitInfo is constructed with.
            if (TSingleton<CombatDataRemoteManager>.GetInstance().comBatModel == CombatModel.PVP && _initInfo.InstanceID != TSingleton<LevelInfoManager>.GetInstance().GetMainHeroID())
            {
                _initInfo.ThinkLevel = 1;
            }

            // Only hero, player, effect and NPC roles get an extra data group, and failing to
            // build it fails preparation. Every other role gets null extraData.
            if (_StaticData.RoleType == EACTORROLETYPE.EACTORROLETYPE_HERO || _StaticData.RoleType == EACTORROLETYPE.EACTORROLETYPE_PLAYER || _StaticData.RoleType == EACTORROLETYPE.EACTORROLETYPE_EFFECT || _StaticData.RoleType == EACTORROLETYPE.EACTORROLETYPE_NPC)
            {
                DecorateDataGroup _ExtendData = DynamicCharactorDataHelper.CreateExtraDataGroup(_StaticData);
                if (null == _ExtendData)
                {
                    TSingleton<GameObjectCacheMgr>.GetInstance().RecycleObject(loadGameObj);
                    return null;
                }
                _initInfo.extraData = _ExtendData;
            }
            else
            {
                _initInfo.extraData = null;
            }
            
            return _initInfo;
        }

        /// <summary>
        /// Registers a numbered mount point under parent. If no child of that name is found, an
        /// empty GameObject is created with identity local transform and unit scale. If one exists,
        /// it is registered, then each of its children is deactivated and detached, so the mount
        /// point starts empty.
        /// </summary>
        private void _InitDummy_Child(DynamicCharactor actor, Transform parent, string name)
        {
            Transform transInfo = xGameObjectUtility.FindTransform(parent,name);
            if (null == transInfo)
            {
                GameObject gameobj = new GameObject(name);
                gameobj.transform.parent = parent;
                gameobj.transform.localScale = Vector3.one;
                gameobj.transform.localPosition = Vector3.zero;
                gameobj.transform.localRotation = Quaternion.identity;
                actor.addUserTransform(name,gameobj.transform);
            }
            else
            {
                actor.addUserTransform(name,transInfo);
                for (int i = 0; i < transInfo.childCount; i++)
                {
                    transInfo.GetChild(i).gameObject.SetActive(false);
                }
                // Children are detached only after all of them are deactivated. Detaching inside
                // the loop would change childCount and skip children.
                transInfo.DetachChildren();
            }
        }

        /// <summary>
        /// Clears the actor's user transforms, then registers foot, head and middle group
        /// transforms under Dummy_root, each with its _0 and _1 children. Groups that are missing
        /// are skipped. Unlike the list in _PrepareData, only the lowercase child names are used
        /// here.
        /// </summary>
        protected void _InitDummy(DynamicCharactor actor, GameObject gameObject)
        {
            actor.cleaUserTransform();

            Transform tfModelTransform = gameObject.transform;

            Transform foot = tfModelTransform.FindChild("Dummy_root/Dummy_foot");
            if (foot != null)
            {
                actor.addUserTransform("Dummy_foot", foot);

                _InitDummy_Child(actor, foot, "Dummy_foot_0");
                _InitDummy_Child(actor, foot, "Dummy_foot_1");
            }

            Transform head = tfModelTransform.FindChild("Dummy_root/Dummy_head");
            if (head != null)
            {
                actor.addUserTransform("Dummy_head", head);

                _InitDummy_Child(actor, head, "Dummy_head_0");
                _InitDummy_Child(actor, head, "Dummy_head_1");
            }

            Transform middle = tfModelTransform.FindChild("Dummy_root/Dummy_middle");
            if (middle != null)
            {
                actor.addUserTransform("Dummy_middle", middle);

                _InitDummy_Child(actor, middle, "Dummy_middle_0");
                _InitDummy_Child(actor, middle, "Dummy_middle_1");
            }

            // The attack dummies are found with xGameObjectUtility.FindTransform from the model
            // root, not by a fixed Dummy_root path. Each also gets _0 and _1 children.
            Transform attack1 = xGameObjectUtility.FindTransform(tfModelTransform, "Dummy_attack1");
            if (attack1 != null)
            {
                actor.addUserTransform("Dummy_attack1", attack1);
                _InitDummy_Child(actor, attack1, "Dummy_attack1_0");
                _InitDummy_Child(actor, attack1, "Dummy_attack1_1");
            }


            Transform attack2 = xGameObjectUtility.FindTransform(tfModelTransform, "Dummy_attack2");
            if (attack2 != null)
            {
                actor.addUserTransform("Dummy_attack2", attack2);
                _InitDummy_Child(actor, attack2, "Dummy_attack2_0");
                _InitDummy_Child(actor, attack2, "Dummy_attack2_1");
            }

            // The default particle list is emptied on every call. Towers return right after this,
            // so their list stays empty, or null if it was never created.
            if (actor.m_lstDefParticle != null)
            {
                actor.m_lstDefParticle.Clear();
            }
            if (actor.staticData.RoleType == EACTORROLETYPE.EACTORROLETYPE_TOWER)
            {
                return;
            }
            // The search includes inactive objects, so particle systems switched off earlier are
            // collected too.
            var res = gameObject.GetComponentsInChildren(typeof(ParticleSystem), true);
            if (res!=null)
            {
                if (actor.m_lstDefParticle == null)
                {
                    actor.m_lstDefParticle = new List<GameObject>();
                }
                // Particles are hidden only when the unit-default FX flag is disabled and the
                // actor is not the player team's active hero. Example: with the flag disabled, the
                // active hero keeps its particles on, and every other unit's particles are turned
                // off.
                var _FXCfg = TSingleton<FXConfig>.GetInstance();
                var CloseActionFX = _FXCfg.IsDisable(FXDisableInfo.eDisableFlag.eDisableFlag_UNITDEF);
                int teamid = TSingleton<LevelInfoManager>.GetInstance().PlayerTeamID;
                int activeIns = TSingleton<LevelInfoManager>.GetInstance().GetTeamActiveHeroID(teamid);
                CloseActionFX &= (activeIns != actor.InstanceID);
                for (int i = 0; i < res.Length; i++)
                {
                    actor.m_lstDefParticle.Add(res[i].gameObject);
                    res[i].gameObject.SetActive(!CloseActionFX);
                }
            }
        }

        /// <summary>
        /// Returns an empty string when the role has no data or an empty model name. For heroes it
        /// applies the same skin selection as creation, with no skill parameters. teamid defaults
        /// to -1.
        /// </summary>
        public static string GetCharModel(int heroid, int teamid = -1)
        {
            string model = string.Empty;
            DynamicCharactorData _StaticData = TSingleton<DynamicCharactorDataMgr>.GetInstance().GetData(heroid);
            if (_StaticData != null)
            {
                if (_StaticData.Model != string.Empty)
                {
                    model = _StaticData.Model;
                    if (_StaticData.RoleType == EACTORROLETYPE.EACTORROLETYPE_HERO)
                    {
                        HeroSkinsData heroskins;
                        model = _SelectCharModel(heroid, teamid, model, null, out heroskins);
                    }
                }
            }
            return model;
        }

        /// <summary>
        /// Extra skill data is reset on every call. With no skin, the method stops there and
        /// applies no weapon overrides. With a skin, its skills are applied first and then the
        /// weapon's, so the weapon's values are set last.
        /// </summary>
        private static void _ModifyStaticData(ref DynamicCharactorData srcstaticdata, HeroSkinsData skin, int teamid, int roleid)
        {
            if (null == srcstaticdata)
            {
                return;
            }

            srcstaticdata.ResetExtraSkillData();
            if (skin == null)
            {
                return;
            }
            srcstaticdata.ModifyAttackSkill(skin.AttackSkill);
            srcstaticdata.ModifyDeadSkill(skin.DeadSkill);
            srcstaticdata.ModifyHeroskill(skin.HeroSkill);
            srcstaticdata.ModifyPositiveSkill(skin.PositiveSkill);

            
            CombatCharInfo combatCharInfo = TSingleton<CombatDataRemoteManager>.GetInstance().GetComBatCharByHero(teamid,roleid);
            int weaponid = 0;
            // Without combat info the hero's level weapon is used. With combat info, a useWeaponID
            // of zero or less is replaced by the level weapon ID, and that value is stored back
            // into the combat info.
            if (combatCharInfo == null)
            {
                weaponid = WeaponHelper.GetHeroLevelWeaponID(roleid);
            }
            else
            {
                if (combatCharInfo.combatHero.useWeaponID <= 0)
                {
                    combatCharInfo.combatHero.useWeaponID = WeaponHelper.GetHeroLevelWeaponID(roleid);
                }
                weaponid = combatCharInfo.combatHero.useWeaponID;
            }

            var weapon = TSingleton<WeaponeDataManager>.GetInstance().GetDataByID(weaponid);
            if (weapon != null)
            {
                srcstaticdata.ModifyAttackSkill(weapon.AttackSkill);
                srcstaticdata.ModifyDeadSkill(weapon.DeadSkill);
                srcstaticdata.ModifyHeroskill(weapon.HeroSkill);
                srcstaticdata.ModifyPositiveSkill(weapon.PositiveSkill);
            }
        }

        /// <summary>
        /// Chooses the skin and returns its model name. Every return path also sets skindata. When
        /// no skin is found, the static model is returned and skindata is null. raiserID lets a
        /// character created with a SkillParam match its raiser's team entry.
        /// </summary>
        private static string _SelectCharModel(int heroid, int teamid, string model, object[] param, out HeroSkinsData skindata)
        {
            HeroSkinsData curdata = null;
            //remote battle
            int raiserID = 0;
            //skill param
            if (null != param && param.Length > 0)
            {
                SkillParam _Param = param[0] as SkillParam;
                if (null != _Param && null != _Param.raiser && null != _Param.raiser.staticData)
                {
                    raiserID = _Param.raiser.staticData.RoleID;
                }
            }

            // Local PVE only, meaning PVE with a map mode other than remote. For team 1 with team
            // info, the skin ID comes from the player's selected skin list at the same index k as
            // the matching team entry. If team 1 has team info but no entry yields a skin, the
            // later team-1 branch is not tried.
            if ((TSingleton<CombatDataRemoteManager>.GetInstance().comBatModel == CombatModel.PVE) && (TSingleton<CombatDataRemoteManager>.GetInstance().MapMode != CombatMapMode.COMBATMAP_MODE_REMOTE))
            {
                CombatTeamInfo teamInfo;
                if (TSingleton<CombatDataRemoteManager>.GetInstance().GetTeamInfo(teamid, out teamInfo) && (teamid == 1))
                {
                    for (int k = 0; k < teamInfo.teamCharList.Count; k++)
                    {
                        if (null != teamInfo.teamCharList[k].combatHero)
                        {
                            if (heroid == teamInfo.teamCharList[k].combatHero.hero_id || raiserID == teamInfo.teamCharList[k].combatHero.hero_id)
                            {
                                curdata = _GetSkinDataByMaster(heroid, TSingleton<UserData>.GetInstance().selectedheroListskin[k], param);
                                if (null == curdata)
                                {
                                    continue;
                                }
                                else
                                {
                                    skindata = curdata;
                                    return curdata.HeroModel;
                                }
                            }
                        }
                    }
                }
                else if (teamid == 2)
                {
                    // An enemy skin ID above zero is mapped to its index and looked up for this
                    // hero. Otherwise the hero's default skin data is used. A null result falls
                    // through to the final default lookup.
                    if (TSingleton<UserData>.GetInstance().selectedEnemyListSkin[0] > 0)
                    {
                        int index = TSingleton<HeroSkinsDataManager>.GetInstance().GetIndexByID(TSingleton<UserData>.GetInstance().selectedEnemyListSkin[0]);
                        curdata = TSingleton<HeroSkinsDataManager>.GetInstance().GetDataByIndex(index, heroid);
                    }
                    else
                    {
                        curdata = TSingleton<HeroSkinsDataManager>.GetInstance().GetDefaultDataByHeroID(heroid);
                    }                    

                    if (null == curdata)
                    {
                    }
                    else
                    {
                        skindata = curdata;
                        return curdata.HeroModel;
                    }
                }
                else if (teamid == 1 && (TSingleton<UserData>.GetInstance().selectedheroListskin[0] > 0) && heroid == TSingleton<UserData>.GetInstance().selectedheroList[0])
                {
                    int index = TSingleton<HeroSkinsDataManager>.GetInstance().GetIndexByID(TSingleton<UserData>.GetInstance().selectedheroListskin[0]);
                    curdata = TSingleton<HeroSkinsDataManager>.GetInstance().GetDataByIndex(index, heroid);

                    if (null == curdata)
                    {
                    }
                    else
                    {
                        skindata = curdata;
                        return curdata.HeroModel;
                    }
                }
            }
            else
            {
                // All other modes take the skin ID from each matching team entry's heroSkin_id. A
                // team entry that gives no skin data is skipped, and the search goes on to the
                // next entry.
                CombatTeamInfo teamInfo;
                if (TSingleton<CombatDataRemoteManager>.GetInstance().GetTeamInfo(teamid, out teamInfo))
                {
                    for (int k = 0; k < teamInfo.teamCharList.Count; k++)
                    {
                        if (null != teamInfo.teamCharList[k].combatHero)
                        {
                            if (heroid == teamInfo.teamCharList[k].combatHero.hero_id || raiserID == teamInfo.teamCharList[k].combatHero.hero_id)
                            {
                                curdata = _GetSkinDataByMaster(heroid, teamInfo.teamCharList[k].combatHero.heroSkin_id, param);
                                if (null == curdata)
                                {
                                    continue;
                                }
                                else
                                {
                                    skindata = curdata;
                                    return curdata.HeroModel;
                                }

                            }
                        }
                    }
                }
            }

            // Final fallback to the hero's default skin for every path that found no skin above.
            int defaultskinid = TSingleton<HeroSkinsDataManager>.GetInstance().GetHeroDefaultSkinID(heroid);
            curdata = TSingleton<HeroSkinsDataManager>.GetInstance().GetDataByID(defaultskinid);
            if (null == curdata)
            {
                skindata = null;
                return model;
            }
            else
            {
                skindata = curdata;
                return curdata.HeroModel;
            }
        }

        /// <summary>
        /// First tries an exact match of skin ID and hero. If that fails and param carries a
        /// SkillParam whose raiser is a different role, the skin ID is turned into an index and the
        /// same index is looked up for heroID. Example: a raiser wearing its skin at index 2 gives
        /// the created hero that hero's skin at index 2.
        /// </summary>
        protected static HeroSkinsData _GetSkinDataByMaster(int heroID, int skinID, object[] param)
        {
            DynamicCharactor _master = null;
            HeroSkinsData skinsData = TSingleton<HeroSkinsDataManager>.GetInstance().GetDataByHeroAndID(skinID, heroID);

            if (skinsData == null && null != param)
            {
                if (param.Length > 0)
                {
                    SkillParam _Param = param[0] as SkillParam;
                    if (null != _Param && null != _Param.raiser)
                    {
                        _master = _Param.raiser;
                    }
                }

                if (_master != null && _master.staticData != null && _master.staticData.RoleID != heroID)
                {
                    int index = TSingleton<HeroSkinsDataManager>.GetInstance().GetIndexByID(skinID);
                    skinsData = TSingleton<HeroSkinsDataManager>.GetInstance().GetDataByIndex(index, heroID);
                    if (skinsData != null)
                    {
                        return skinsData;
                    }
                }
            }
            return skinsData;
        }

        /// <summary>
        /// Returns an empty string when no Lua state was loaded. A non-empty strAIName skips Lua
        /// entirely. A null name also skips Lua, and the empty check below turns it into an empty
        /// result.
        /// </summary>
        protected static string _GetAIBehaviourName(int iRoleID, string strAIName)
        {
            if (null == m_sLuaState)
            {
                return string.Empty;
            }

            if (strAIName == string.Empty)
            {
                // This default is kept if the Lua step throws, so a failure still yields a name
                // built from the role ID.
                strAIName = iRoleID.ToString();
                try
                {
                    m_sLuaState.GetGlobal(m_sStrLuaFuncName);
                    m_sLuaState.PushInteger(iRoleID);
                    m_sLuaState.PushInteger((int)(TSingleton<CombatDataRemoteManager>.GetInstance().comBatModel));   // push CombatModel
                    m_sLuaState.PushInteger((int)(TSingleton<CombatDataRemoteManager>.GetInstance().RemoteMode));    // push CombatRemoteMode
                    CombatTeamInfo _TeamInfo;
						// The fourth argument is the rank of the first character in the player's
						// team, or 1 when that team has no info. An empty character list throws
						// here and is handled by the catch.
						if (TSingleton<CombatDataRemoteManager>.GetInstance().GetTeamInfo(TSingleton<LevelInfoManager>.GetInstance().PlayerTeamID, out _TeamInfo))
	                    {
	                        m_sLuaState.PushInteger(_TeamInfo.teamCharList[0].CharRank);
	                    }
	                    else
	                    {
	                        m_sLuaState.PushInteger(1);
	                    }

                    // Reads the value at stack index 1 as the AI name and then pops one value.
                    strAIName = m_sLuaState.ToString(1);

                    m_sLuaState.Pop(1);
                }
                catch (Exception e)
                {
                    DevDebug.LogError(string.Format("Get role {0} AI name failed {1}", iRoleID, e));
                }
            }

            if (string.IsNullOrEmpty(strAIName))
            {
                return string.Empty;
            }

            // An empty or null name yields an empty string rather than "hero/hero_", so callers
            // can treat empty as "no AI". For example, role 105 with no script result becomes
            // "hero/hero_105".
            return string.Format(@"hero/hero_{0}",strAIName);
        }

        /// <summary>
        /// Returns the cached result when both modes match the last query. The key is updated
        /// before the Lua call, so a pair whose call throws is cached as false and not queried
        /// again. A Lua state that was never loaded throws and is handled the same way.
        /// </summary>
        protected static bool _GetRankAdjustEnable(CombatModel combatMode, CombatMapMode mapMode)
        {
            if ((m_icurCombatMode == (int)combatMode) && (m_icurRealCombatMode == (int)mapMode))
            {
                return m_bEnable;
            }

            m_icurCombatMode = (int)combatMode;
            m_icurRealCombatMode = (int)mapMode;
            try
            {
                m_sLuaState.GetGlobal(m_sStrRandAdjustFuncName);
                m_sLuaState.PushInteger(m_icurCombatMode);   // push CombatModel
                m_sLuaState.PushInteger(m_icurRealCombatMode);    // push CombatRemoteMode

                m_bEnable = m_sLuaState.ToBoolean(1);

                m_sLuaState.Pop(1);
                
            }
            catch (Exception e)
            {
                DevDebug.LogError(string.Format("Invoke lua {0} failed {1}", m_sStrRandAdjustFuncName, e));
                m_bEnable = false;
            }

            return m_bEnable;
        }

        /// <summary>
        /// Adds one decorate component built from the same modifier to each of twenty-six attribute
        /// slots, and a component of type 1 to restoreChange. Each call adds new components, and
        /// nothing here removes earlier ones.
        /// </summary>
        protected static void _AdjustAttributeWithRank(DynamicCharactor actor, int modifier)
        {

            int currentHpLimit;

            DataValueComponet m_Decorate_Attr01 = DataCompentHelper.CreatDataComponet(EDataComponetType.DataComponetType_Decorate, modifier);
            actor.DynamicData.AddDataDecorate((int)EDynamicCharactorDataIndex.eDynamicCharactorDataIndex_PhySicAttackModifier, m_Decorate_Attr01);

            DataValueComponet m_Decorate_Attr02 = DataCompentHelper.CreatDataComponet(EDataComponetType.DataComponetType_Decorate, modifier);
            actor.DynamicData.AddDataDecorate((int)EDynamicCharactorDataIndex.eDynamicCharactorDataIndex_PhysicDefenseModifier, m_Decorate_Attr02);

            DataValueComponet m_Decorate_Attr03 = DataCompentHelper.CreatDataComponet(EDataComponetType.DataComponetType_Decorate, modifier);
            actor.DynamicData.AddDataDecorate((int)EDynamicCharactorDataIndex.eDynamicCharactorDataIndex_HpLimit, m_Decorate_Attr03);

            DataValueComponet m_Decorate_Attr04 = DataCompentHelper.CreatDataComponet(EDataComponetType.DataComponetType_Decorate, modifier);
            actor.DynamicData.AddDataDecorate((int)EDynamicCharactorDataIndex.eDynamicCharactorDataIndex_HpRecovery, m_Decorate_Attr04);

            DataValueComponet m_Decorate_Attr05 = DataCompentHelper.CreatDataComponet(EDataComponetType.DataComponetType_Decorate, modifier);
            actor.DynamicData.AddDataDecorate((int)EDynamicCharactorDataIndex.eDynamicCharactorDataIndex_PhyResistModifier, m_Decorate_Attr05);

            DataValueComponet m_Decorate_Attr06 = DataCompentHelper.CreatDataComponet(EDataComponetType.DataComponetType_Decorate, modifier);
            actor.DynamicData.AddDataDecorate((int)EDynamicCharactorDataIndex.eDynamicCharactorDataIndex_SkillAttackModifier, m_Decorate_Attr06);

            DataValueComponet m_Decorate_Attr07 = DataCompentHelper.CreatDataComponet(EDataComponetType.DataComponetType_Decorate, modifier);
            actor.DynamicData.AddDataDecorate((int)EDynamicCharactorDataIndex.eDynamicCharactorDataIndex_SkillDefenseModifier, m_Decorate_Attr07);

            DataValueComponet m_Decorate_Attr08 = DataCompentHelper.CreatDataComponet(EDataComponetType.DataComponetType_Decorate, modifier);
            actor.DynamicData.AddDataDecorate((int)EDynamicCharactorDataIndex.eDynamicCharactorDataIndex_CritSkillAttackRate, m_Decorate_Attr08);

            DataValueComponet m_Decorate_Attr09 = DataCompentHelper.CreatDataComponet(EDataComponetType.DataComponetType_Decorate, modifier);
            actor.DynamicData.AddDataDecorate((int)EDynamicCharactorDataIndex.eDynamicCharactorDataIndex_CritSkillAttackModifier, m_Decorate_Attr09);

            DataValueComponet m_Decorate_Attr10 = DataCompentHelper.CreatDataComponet(EDataComponetType.DataComponetType_Decorate, modifier);
            actor.DynamicData.AddDataDecorate((int)EDynamicCharactorDataIndex.eDynamicCharactorDataIndex_SkillSlowModifier, m_Decorate_Attr10);

            DataValueComponet m_Decorate_Attr11 = DataCompentHelper.CreatDataComponet(EDataComponetType.DataComponetType_Decorate, modifier);
            actor.DynamicData.AddDataDecorate((int)EDynamicCharactorDataIndex.eDynamicCharactorDataIndex_SkillStunModifier, m_Decorate_Attr11);

            DataValueComponet m_Decorate_Attr12 = DataCompentHelper.CreatDataComponet(EDataComponetType.DataComponetType_Decorate, modifier);
            actor.DynamicData.AddDataDecorate((int)EDynamicCharactorDataIndex.eDynamicCharactorDataIndex_SkillFearModifier, m_Decorate_Attr12);

            DataValueComponet m_Decorate_Attr13 = DataCompentHelper.CreatDataComponet(EDataComponetType.DataComponetType_Decorate, modifier);
            actor.DynamicData.AddDataDecorate((int)EDynamicCharactorDataIndex.eDynamicCharactorDataIndex_SkillSilentModifier, m_Decorate_Attr13);

            DataValueComponet m_Decorate_Attr14 = DataCompentHelper.CreatDataComponet(EDataComponetType.DataComponetType_Decorate, modifier);
            actor.DynamicData.AddDataDecorate((int)EDynamicCharactorDataIndex.eDynamicCharactorDataIndex_SkillBlindModifier, m_Decorate_Attr14);

            DataValueComponet m_Decorate_Attr15 = DataCompentHelper.CreatDataComponet(EDataComponetType.DataComponetType_Decorate, modifier);
            actor.DynamicData.AddDataDecorate((int)EDynamicCharactorDataIndex.eDynamicCharactorDataIndex_SkillWeakModifier, m_Decorate_Attr15);

            DataValueComponet m_Decorate_Attr16 = DataCompentHelper.CreatDataComponet(EDataComponetType.DataComponetType_Decorate, modifier);
            actor.DynamicData.AddDataDecorate((int)EDynamicCharactorDataIndex.eDynamicCharactorDataIndex_SkillDizzyModifier, m_Decorate_Attr16);

            DataValueComponet m_Decorate_Attr17 = DataCompentHelper.CreatDataComponet(EDataComponetType.DataComponetType_Decorate, modifier);
            actor.DynamicData.AddDataDecorate((int)EDynamicCharactorDataIndex.eDynamicCharactorDataIndex_SkillPoisonModifier, m_Decorate_Attr17);

            DataValueComponet m_Decorate_Attr18 = DataCompentHelper.CreatDataComponet(EDataComponetType.DataComponetType_Decorate, modifier);
            actor.DynamicData.AddDataDecorate((int)EDynamicCharactorDataIndex.eDynamicCharactorDataIndex_SkillSickModifier, m_Decorate_Attr18);

            DataValueComponet m_Decorate_Attr19 = DataCompentHelper.CreatDataComponet(EDataComponetType.DataComponetType_Decorate, modifier);
            actor.DynamicData.AddDataDecorate((int)EDynamicCharactorDataIndex.eDynamicCharactorDataIndex_SkillMagicOutputModifier, m_Decorate_Attr19);

            DataValueComponet m_Decorate_Attr20 = DataCompentHelper.CreatDataComponet(EDataComponetType.DataComponetType_Decorate, modifier);
            actor.DynamicData.AddDataDecorate((int)EDynamicCharactorDataIndex.eDynamicCharactorDataIndex_SkillMagicResistModifier, m_Decorate_Attr20);

            DataValueComponet m_Decorate_Attr21 = DataCompentHelper.CreatDataComponet(EDataComponetType.DataComponetType_Decorate, modifier);
            actor.DynamicData.AddDataDecorate((int)EDynamicCharactorDataIndex.eDynamicCharactorDataIndex_PhyPenetrateModifier, m_Decorate_Attr21);

            DataValueComponet m_Decorate_Attr22 = DataCompentHelper.CreatDataComponet(EDataComponetType.DataComponetType_Decorate, modifier);
            actor.DynamicData.AddDataDecorate((int)EDynamicCharactorDataIndex.eDynamicCharactorDataIndex_reactance_phyDefAdder, m_Decorate_Attr22);

            DataValueComponet m_Decorate_Attr23 = DataCompentHelper.CreatDataComponet(EDataComponetType.DataComponetType_Decorate, modifier);
            actor.DynamicData.AddDataDecorate((int)EDynamicCharactorDataIndex.eDynamicCharactorDataIndex_reactance_phyDefDecr, m_Decorate_Attr23);

            DataValueComponet m_Decorate_Attr24 = DataCompentHelper.CreatDataComponet(EDataComponetType.DataComponetType_Decorate, modifier);
            actor.DynamicData.AddDataDecorate((int)EDynamicCharactorDataIndex.eDynamicCharactorDataIndex_reactance_phyMulAdder, m_Decorate_Attr24);

            DataValueComponet m_Decorate_Attr25 = DataCompentHelper.CreatDataComponet(EDataComponetType.DataComponetType_Decorate, modifier);
            actor.DynamicData.AddDataDecorate((int)EDynamicCharactorDataIndex.eDynamicCharactorDataIndex_reactance_phyMulDecr, m_Decorate_Attr25);

            DataValueComponet m_Decorate_Attr26 = DataCompentHelper.CreatDataComponet(EDataComponetType.DataComponetType_Decorate, modifier);
            actor.DynamicData.AddDataDecorate((int)EDynamicCharactorDataIndex.eDynamicCharactorDataIndex_reactance_magDefAdder, m_Decorate_Attr26);

            DataValueComponet m_Decorate_Attr01_restore = DataCompentHelper.CreatDataComponet(1, modifier);
            actor.DynamicData.AddDataDecorate((int)EDynamicCharactorDataIndex.eDynamicCharactorDataIndex_restoreChange, m_Decorate_Attr01_restore);

            // HP limit is read after the decorators are added, so it includes the rank adjustment.
            actor.DynamicData.GetValue((int)EDynamicCharactorDataIndex.eDynamicCharactorDataIndex_HpLimit, out currentHpLimit);
            // Current HP's base value is set to that limit whatever it was before, so the actor
            // starts at full HP under the adjusted limit.
            actor.DynamicData.ModifyBaseValue((int)EDynamicCharactorDataIndex.eDynamicCharactorDataIndex_HpCurrent, (int iCurrent) => { return currentHpLimit; });
        }
    }
}
