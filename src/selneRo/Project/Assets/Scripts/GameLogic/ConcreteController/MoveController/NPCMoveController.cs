/*
 * Moves a pooled NPC charactor forward at a speed derived from its move-speed property, but only
 * while it is under move control and stays close enough to the holder charactor chosen by
 * sourceid. Callers are expected to get an instance from the pool's AutoCreate, which runs Init so
 * the holder is known. Setting Context then fetches the FSM, battle-state and path-collision parts
 * of the charactor and registers listeners. After that, _OnSetContext reads the range from level
 * parameters and, for a player holder, hangs a ring effect under the holder sized to that range.
 * Each Update switches layers, animation, path collision, velocity and the ring's tint between the
 * moving and stopped cases. Dispose undoes all of this and can return the instance to its pool.
 */
using UnityEngine;
using System.Collections.Generic;

using selneRo.Project.Assets.Scripts.DataManager;
using selneRo.Project.Assets.Scripts.DataManager.CharactorData;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteController.FSMController;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteController.ActionController;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteController.PathController;
using selneRo.Project.Assets.Scripts.GameLogic.Helper;
using selneRo.Project.Assets.Scripts.LevelScript.LevelConfig;
using selneRo.Project.Assets.Scripts.LevelScript.LevelUtility;
using xGameData.Charactor;
using xGameEngine.MemCache.GameObjectCachePool;
using xGameUtility;
using xGameUtility.Helper;

namespace selneRo.Project.Assets.Scripts.GameLogic.ConcreteController.MoveController
{
    /// <summary>
    /// Fetches a pooled instance and runs Init on it before handing it out, so the controller knows
    /// its walk animation, speed rate and holder before Context is set.
    /// </summary>
    class NPCMoveControllerPool : TPoolClass<NPCMoveController>
    {
        public static NPCMoveController AutoCreate(string animName, float fRate, int sourceid = 0)
        {
            NPCMoveController ret = TPoolClass<NPCMoveController>.AutoCreate();
            ret.Init(animName, fRate, sourceid);
            return ret;
        }
    }

    public class NPCMoveController : IClear, IDisposable2, IController<DynamicCharactor>
    {
        /// <summary>
        /// Ring effect taken from GameObjectCacheMgr in _OnSetContext; Dispose hands it back to the
        /// cache.
        /// </summary>
        protected GameObject m_skillSelEffect = null;
        protected DynamicCharactor m_context;
        /// <summary>
        /// Last tint passed to SetColor. It starts as true, so a first call with true changes no
        /// materials.
        /// </summary>
        private bool m_Lastcolor = true;
        protected TCharactorFSMController<DynamicCharactor> m_fsmcontroller;
        protected BattleStateController m_BattleState;
        protected PathCollision m_pathCollision;
        /// <summary>
        /// Layer the object had before Update moved it onto Walk_1 or Walk_2. A value of 0 is
        /// treated as "nothing saved", and the idle branch restores only a nonzero value.
        /// </summary>
        protected int m_LastLayer = 0;
        /// <summary>
        /// Charactor found by sourceid in Init. Distance to it gates movement, and the ring effect
        /// is attached to it. It stays null when the lookup finds nothing.
        /// </summary>
        private DynamicCharactor m_hloder;

        protected float m_fSpeedRate = 1.0f;
        /// <summary>
        /// Stays at 1.0 until the first PD_MOVE_SPEED change reaches _OnMasterMoveSpeedChanged.
        /// </summary>
        protected float m_fSpeed = 1.0f;
        protected string m_strAnimName = string.Empty;       // 行走动画名称

        private Material[] m_skillSelEffectmaterials = null;
        /// <summary>
        /// Allowed distance to the holder. The default of 10 is replaced in _OnSetContext when the
        /// level defines the bear-controller parameter.
        /// </summary>
        private float AroundDistance = 10.0f;
        /// <summary>
        /// One MeshRenderer array per direct child of the ring effect. It is filled in
        /// _OnSetContext, recoloured by SetColor and emptied in Dispose.
        /// </summary>
        List<Renderer[]> renders = new List<Renderer[]>();

        public NPCMoveController()
        {

        }

        /// <summary>
        /// Nothing is persisted, and Load accepts any stream without reading from it.
        /// </summary>
        public void Save(System.IO.BinaryWriter bw)
        {

        }

        public bool Load(System.IO.BinaryReader br)
        {
            return true;
        }

        public void Init(string animName, float fRate, int sourceid)
        {
            m_strAnimName = animName;
            m_fSpeedRate = fRate;

            // The holder is looked up once here, so Init must run before Context is set for the
            // range check and the ring to work.
            m_hloder = DynamicCharactorMgr.GetInstance().FindCharactor(sourceid);
        }
        /// <summary>
        /// 关联角色
        /// </summary>
        public DynamicCharactor Context
        {
            get { return m_context; }
            // The old charactor is detached first: its hooks are removed and its cached
            // controllers dropped. The new one is then wired, and _OnSetContext runs last so
            // overrides see every field already filled.
            set
            {
                // 防止多次设置。
                if (m_context != null)
                {
                    _OnRemoveContext(m_context);

                    m_fsmcontroller = null;
                    if (m_BattleState != null)
                    {
                        m_BattleState.RemoveStateChangeListener(_OnBattleStateChanged);
                    }

                    m_context.DynamicData.RemoveDataChangeListener((int)CharactorPropertyDefine.PD_MOVE_SPEED, _OnMasterMoveSpeedChanged);


                    m_BattleState = null;
                    m_pathCollision = null;
                }

                m_context = value;
                if (m_context != null)
                {
                    m_fsmcontroller = m_context.GetController<TCharactorFSMController<DynamicCharactor>>();
                    m_BattleState = m_context.GetController<BattleStateController>();
                    if (m_BattleState != null)
                    {
                        m_BattleState.AddStateChangeListener(_OnBattleStateChanged);
                    }

                    m_pathCollision = m_context.GetGameObjectCompoent<PathCollision>();

                    // A charactor that starts outside move control gets its PathCollision turned
                    // on, the same state Update leaves a stopped charactor in.
                    if (!m_context.MoveControl.Value)
                    {
                        if (m_pathCollision)
                        {
                            m_pathCollision.enabled = true;
                        }                        
                    }

                    // This listener is the only place m_fSpeed is recalculated.
                    m_context.DynamicData.AddDataChangeListener((int)CharactorPropertyDefine.PD_MOVE_SPEED, _OnMasterMoveSpeedChanged);

                    m_context.MoveControl.AddListener(_OnMoveChange);

                    _OnSetContext(m_context);
                }
            }
        }
        /// <summary>
        /// 更新控制器，主要是控制量实际化。
		/// </summary>
		public virtual int Update(float fElpaseTime)
        {
			// A disabled controller returns at once and does not even zero the velocity.
			if(!Enable)return 0;
			bool bMoveControl = true;
			// Moving needs both the FUNCTION_MOVE state and MoveControl to be true; anything else
			// takes the stopped branch.
			m_context.GetState((int)CharactorDataDefine.EACTORFUNCTIONSTATE.FUNCTION_MOVE, out bMoveControl);
			if (bMoveControl && m_context.MoveControl.Value)
			{
				// Saves any non-walk layer and then puts team 1 on Walk_1 and team 2 on Walk_2.
				// Other team IDs keep their layer.
				m_context.ImplGameObjectFunction(gameObject =>
				{
					if (gameObject.layer != LayerMask.NameToLayer("Walk_1") && gameObject.layer != LayerMask.NameToLayer("Walk_2"))
						m_LastLayer = gameObject.layer;
					if(m_context.TeamID==1 && gameObject.layer != LayerMask.NameToLayer("Walk_1"))
						gameObject.layer = LayerMask.NameToLayer("Walk_1");
					else if(m_context.TeamID==2 && gameObject.layer != LayerMask.NameToLayer("Walk_2"))
						gameObject.layer = LayerMask.NameToLayer("Walk_2");
				});

				// The walk animation is forced only while the FSM state is below Patrol, leaving
				// higher states to drive their own animation.
				if (m_fsmcontroller != null
					&& m_fsmcontroller.CurrentState < (int)EActorBaseState.Patrol
					&& m_context.animation != null)
				{
					if (m_strAnimName != string.Empty
						&& !m_context.animation.IsPlaying(m_strAnimName))
					{
						m_context.animation.CrossFade(m_strAnimName);
					}
					
				}
				// Path collision is off while moving and turned back on in the stopped branch.
				if (null != m_pathCollision && m_pathCollision.enabled)
				{
					m_pathCollision.enabled = false;
				}
				// CheckDistance returns false when there is no holder, so such an NPC stands still
				// even under move control. The ring tint follows the result.
				if(CheckDistance())
				{
					SetColor(true);
					m_context.SetVelocity(m_context.transform.forward * m_fSpeed);
				}
				else
				{
					SetColor(false);
					m_context.SetVelocity(Vector3.zero);
				}
			}
			else
			{
				// Only the Idle FSM state gets its layer and idle animation restored, but the
				// velocity is zeroed in every stopped case.
				if (m_fsmcontroller != null && m_fsmcontroller.CurrentState == (int)EActorBaseState.Idle)
				{
					m_context.ImplGameObjectFunction(gameObject =>
					{
						if (m_LastLayer != 0)
							gameObject.layer = m_LastLayer;
					});

					string strAnimName = _SelectIdleAnimation();
					if (m_context.animation != null && strAnimName != string.Empty
						&& !m_context.animation.IsPlaying(strAnimName))
					{
						m_context.animation.CrossFade(strAnimName);
					}
				}
				m_context.SetVelocity(Vector3.zero);
				if (null != m_pathCollision && !m_pathCollision.enabled)
				{
					m_pathCollision.enabled = true;
				}
			}
            return 0;
        }
        /// <summary>
        /// 更新控制器，主要是控制量逻辑化。
        /// </summary>
        /// <param name="fElpaseTime">本次逻辑距离上次逻辑的流失时间。</param>
        public virtual int FixedUpdate(float fElpaseTime)
        {
            return 0;
        }

        public bool Enable { get; set; }

        /// <summary>
        /// 当角色可见性发生改变的时候，此类将被调用。
        /// </summary>
        /// <param name="bCVisible"></param>
        public void onCVisible(bool bCVisible)
        {

        }

        public void Reset()
        {
            
        }

        /// <summary>
        /// Listeners are removed while m_context is still set. Setting Context to null then runs
        /// the setter's detach path and _OnRemoveContext. Passing false lets a subclass recycle
        /// into its own pool instead.
        /// </summary>
        public void Dispose(bool bShouldRecycle)
        {
            m_context.DynamicData.RemoveDataChangeListener((int)CharactorPropertyDefine.PD_MOVE_SPEED, _OnMasterMoveSpeedChanged);
            m_context.MoveControl.RemoveListener(_OnMoveChange);
            // 只清除本身连接的，公共特效在直接上级清除。
            if (null != m_skillSelEffect)
            {
                TSingleton<GameObjectCacheMgr>.GetInstance().RecycleObject(m_skillSelEffect);
            }

            m_skillSelEffect = null;
            renders.Clear();
            m_skillSelEffectmaterials = null;
            Context = null;

            if (bShouldRecycle)
            {
                TPoolClass<NPCMoveController>.Recycle(this);
            }
        }

        public void Clear()
        {
            
        }
        private bool CheckOverDistance()
        {
            if (null == Context)
                return false;
            if (null == m_hloder)
                return false;
            Vector3 srcPos;
            Vector3 scrPos = Context.transform.position;
            srcPos = new Vector3(scrPos.x, 0, Context.transform.position.z);

            float dis = xGameObjectUtility.DistanceWithBound(m_hloder.transform.position, m_hloder.colliderRaidus, srcPos, Context.colliderRaidus);
            return false;
        }

        /// <summary>
        /// Tests a point 0.5 units in front of the charactor, using both collider radii and
        /// AroundDistance. It returns false without a context or a holder.
        /// </summary>
        private bool CheckDistance()
        {
            if (null == Context)
				return false;
			if (null == m_hloder)
				return false;
			Vector3 vecForward = Context.transform.position + 0.5f * Context.transform.forward;
			Vector3 srcPos = new Vector3(vecForward.x, 0, vecForward.z);
			if (xGameObjectUtility.DistanceInScopeWithOutHigh(m_hloder.transform.position, m_hloder.colliderRaidus, vecForward, Context.colliderRaidus, AroundDistance))
			{
				return true;
			}
			return false;
        }

        protected void _OnMasterMoveSpeedChanged(int curSpeed, int lastSpeed)
        {
            // The property is scaled by 1/100 and then by the rate. For example, curSpeed 350 with
            // a rate of 0.8 gives 3.5 × 0.8 = 2.8.
            m_fSpeed = (curSpeed / 100f) * m_fSpeedRate;

            if (m_strAnimName != string.Empty
                && m_context.animation != null)
            {
                // The walk animation plays faster in step with the move speed, scaled further by
                // the role's MoveAnimRate.
                m_context.animation.SetAnimationSpeed(m_strAnimName, m_fSpeed * m_context.staticData.MoveAnimRate);
            }
        }

        protected string _SelectIdleAnimation()
        {
            CharactorAnimType animType = CharactorAnimType.AnimStand;
            // Picks the battle stand animation while fighting and the plain stand otherwise, using
            // the role ID and the charactor's animation index.
            if (m_BattleState != null && m_BattleState.CurrentState == BattleStateController.BattleState.BattleFight)
            {
                animType = CharactorAnimType.AnimBattleStand;
            }

            return CharactorAnimationDataMgr.GetInstance().GetAnimationName(m_context.staticData.RoleID, animType, m_context.AnimationIndex.Value);
        }

        protected string _SelectMoveAnimation()
        {
            CharactorAnimType animType = CharactorAnimType.AnimWalk;
            // The result is AnimRun outside battle and AnimBattleRun in BattleFight.
            animType = CharactorAnimType.AnimRun;
            if (m_BattleState != null && m_BattleState.CurrentState == BattleStateController.BattleState.BattleFight)
            {
                animType = CharactorAnimType.AnimBattleRun;
            }

            return CharactorAnimationDataMgr.GetInstance().GetAnimationName(m_context.staticData.RoleID, animType, m_context.AnimationIndex.Value);
        }

        /// <summary>
        /// While moving, only the stored walk name is refreshed, and Update plays it next frame.
        /// When stopped below Patrol, the new idle animation is cross-faded right away if it exists
        /// and is not already playing.
        /// </summary>
        protected void _OnBattleStateChanged(BattleStateController.BattleState cur, BattleStateController.BattleState last)
        {
            if (m_context.MoveControl.Value)
            {
                m_strAnimName = _SelectMoveAnimation();
            }
            else if (m_fsmcontroller != null && m_fsmcontroller.CurrentState < (int)EActorBaseState.Patrol)
            {
                string strAnimName = _SelectIdleAnimation();

                if (m_context.animation != null && strAnimName != string.Empty
                    && m_context.animation.HasAnimation(strAnimName) && !m_context.animation.IsPlaying(strAnimName))
                {
                    m_context.animation.CrossFade(strAnimName);
                }
            }
            
        }

        protected virtual void _OnSetContext(DynamicCharactor context)
        {
			int distance = 0;
			// The range is taken from the level's combat parameters when present; it is an integer
			// converted to float.
			if (LevelInfoManager.GetInstance().GetCombatGloableParam(GlobalDefine.LUA_PARAM_BEAR_CONTROLLER_DIS, out distance))
			{
				AroundDistance = (float)distance;
			}
			if (CharactorHelper.IsValid(m_hloder))
			{
				// Only a holder whose role type is PLAYER gets the ring effect.
				if (m_hloder.staticData.RoleType == CharactorDataDefine.EACTORROLETYPE.PLAYER)
				{
					string skillSelEffectName = "Effect/SkillSelectEffect/skillplane_c1";
					m_skillSelEffect = (GameObject)TSingleton<GameObjectCacheMgr>.GetInstance().GetObject(skillSelEffectName, Vector3.zero, true);
					if (null != m_skillSelEffect)
					{
						// The ring is placed at the holder's foot transform when one is found,
						// with its local transform reset. Otherwise it goes directly under the
						// holder.
						Transform FootTransform = m_hloder.findUserTransform(GlobalDefine.PLAYER_FOOT_NAME);
						if (FootTransform != null)
						{
							m_skillSelEffect.transform.parent = FootTransform;
							m_skillSelEffect.transform.localPosition = Vector3.zero;
							m_skillSelEffect.transform.localRotation = Quaternion.identity;
							m_skillSelEffect.transform.localScale = Vector3.one;
						}
						else
						{
							m_skillSelEffect.transform.parent = m_hloder.transform;
						}
						Vector3 parentScale = m_skillSelEffect.transform.parent != null ? m_skillSelEffect.transform.parent.lossyScale : Vector3.one;
						// Inverts the parent's world scale so the child's size ends up in world
						// units; a zero axis uses 100 instead.
						parentScale.x = (parentScale.x != 0 ? 1.0f / parentScale.x : 100.0f);
						parentScale.y = (parentScale.y != 0 ? 1.0f / parentScale.y : 100.0f);
						parentScale.z = (parentScale.z != 0 ? 1.0f / parentScale.z : 100.0f);
						// The diameter is twice the range plus both radii. For example, range 10
						// with radii 0.5 and 0.5 gives 22, and under a parent with lossyScale 2
						// the local scale becomes 11.
						m_skillSelEffect.transform.GetChild(0).localScale = Vector3.Scale(new Vector3((AroundDistance + m_hloder.colliderRaidus + context.colliderRaidus) * 2, (AroundDistance + m_hloder.colliderRaidus + context.colliderRaidus) * 2, 1), parentScale);
						m_skillSelEffect.transform.GetChild(0).localPosition = new Vector3(0, 0.2f, 0);
						// The rotation is set in world space, so the ring's orientation does not
						// depend on how the parent is rotated.
						m_skillSelEffect.transform.GetChild(0).rotation = Quaternion.Euler(270, 0, 0);
						for (int i = 0; i < m_skillSelEffect.transform.childCount; i++)
						{
							// Records every MeshRenderer below each child so SetColor can retint
							// the whole ring.
							renders.Add(m_skillSelEffect.transform.GetChild(i).GetComponentsInChildren<MeshRenderer>());
						}
					}
				}
			}
        }
        /// <summary>
        /// Retints only when the in-range state changes. Each material gets the same shader and a
        /// new _TintColor.
        /// </summary>
        public void SetColor(bool key)
        {
            if (m_Lastcolor == key)
                return;
            if (renders == null)
                return;
            if (!key)
            {
                for (int i = 0; i < renders.Count; i++)
                {
                    for (int j = 0; j < renders[i].Length; j++)
                    {
                        m_skillSelEffectmaterials = renders[i][j].materials;
                        for (int k = 0; k < m_skillSelEffectmaterials.Length; k++)
                        {
                            // The shader comes from FS.LoadShader when FS.IS_AB is set, and from
                            // Shader.Find otherwise.
                            if (FS.IS_AB)
                            {
                                m_skillSelEffectmaterials[k].shader = FS.LoadShader("ParticleCombinedBlend_ZAlways", typeof(Shader)) as Shader;
                            }
                            else
                            {
                                m_skillSelEffectmaterials[k].shader = Shader.Find("Custom/OffScreenParticle/ParticleCombinedBlend-ZAlways");
                            }
                            // Red marks the holder as out of range.
                            m_skillSelEffectmaterials[k].SetColor("_TintColor", Color.red);

                        }
                    }
                }
            }
            else
            {
                for (int i = 0; i < renders.Count; i++)
                {
                    for (int j = 0; j < renders[i].Length; j++)
                    {
                        m_skillSelEffectmaterials = renders[i][j].materials;
                        for (int k = 0; k < m_skillSelEffectmaterials.Length; k++)
                        {
                            if (FS.IS_AB)
                            {
                                m_skillSelEffectmaterials[k].shader = FS.LoadShader("ParticleCombinedBlend_ZAlways", typeof(Shader)) as Shader;
                            }
                            else
                            {
                                m_skillSelEffectmaterials[k].shader = Shader.Find("Custom/OffScreenParticle/ParticleCombinedBlend-ZAlways");
                            }
                            // The in-range tint is (160, 110, 50) / 255.
                            m_skillSelEffectmaterials[k].SetColor("_TintColor", new Color(160f / 255f, 110f / 255f, 50f / 255f));

                        }
                    }
                }
            }
            m_Lastcolor = key;
            m_skillSelEffectmaterials = null;

        }

        protected virtual void _OnRemoveContext(DynamicCharactor context)
        {
            // Only the reference is dropped here; returning the effect to the cache happens in
            // Dispose.
            m_skillSelEffect = null;
        }

        protected virtual void _OnMoveChange(bool bCur, bool bLast)
        {
            if (bCur)
            {
                // Raises ELE_CAMERA_ENEMY_ROOT whenever move control turns on; turning it off
                // raises nothing.
                TSingleton<LevelEventManager>.GetInstance().RaiseEvent(LevelEventDefine.ELE_CAMERA_ENEMY_ROOT, null, null);
            }
        }
    }

    class PathFindingMoveControllerPool : TPoolClass<PathFindingMoveController>
    {
        /// <summary>
        /// Same pattern for PathFindingMoveController, with the rate defaulting to 1.
        /// </summary>
        public static PathFindingMoveController AutoCreate(string animName, float fRate = 1f)
        {
            PathFindingMoveController ret = TPoolClass<PathFindingMoveController>.AutoCreate();
            ret.Init(animName, fRate);
            return ret;
        }
    }
}
