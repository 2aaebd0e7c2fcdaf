/*
 * Move state driven by destinations that arrive as ELE_SET_MOVE_TARGET events, extending the idle
 * state and taken from a pool. While a context is attached, it tracks MoveSpeed changes into
 * m_fSpeed and accepts destination events for its own InstanceID. Those events store the target
 * and the MoveControl value. Update turns the character toward each new destination, and
 * FixedUpdate drives velocity along its facing. OnEnter sets the animation speed, faces the
 * destination and moves the object to a team walk layer; OnExit stops the character and restores
 * the layer saved when the context was attached.
 */
using UnityEngine;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteController.ActionController;
using selneRo.Project.Assets.Scripts.LevelScript.LevelUtility;
using xGameUtility;
using System;
using xGameEngine.FX;
using xGameEngine.Audio;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteController.FSMController.AbnormalAction;
using selneRo.Project.Assets.Scripts.DataManager.CharactorData;
using selneRo.Project.Assets.Scripts.LevelScript.LevelConfig;
using xGameData.Charactor;

namespace selneRo.Project.Assets.Scripts.GameLogic.ConcreteController.FSMController.CharactorStates
{
    public class NetMoveStatePool : TPoolClass<NetMoveState>
    {
        public static NetMoveState AutoCreate(string strAnimName)
        {
            NetMoveState state = TPoolClass<NetMoveState>.AutoCreate();
            state.Init(strAnimName);
            return state;
        }
    }

    public class NetMoveState : CharactorIdleState
    {
        /// <summary>
        /// Layer of the character's object, captured when the context is attached and put back in
        /// OnExit.
        /// </summary>
        protected int m_iContextLayer = 0;
        /// <summary>
        /// Multiplier on the move speed; 1.0 or less picks walk animations and above 1.0 picks run
        /// animations.
        /// </summary>
        protected float m_fSpeedRate = 1.0f;
        /// <summary>
        /// Stays 1.0 until the first MoveSpeed change notification arrives and then holds MoveSpeed
        /// / 100 × m_fSpeedRate.
        /// </summary>
        protected float m_fSpeed = 1.0f;

        protected Vector3 m_curDest = Vector3.zero;
        /// <summary>
        /// Last destination turned toward; Update compares it with m_curDest so rotation happens
        /// once per new destination.
        /// </summary>
        protected Vector3 m_lastDest = Vector3.zero;

        public override void Dispose(bool bShouldRecycle)
        {
            base.Dispose(false);
            m_fSpeedRate = 1.0f;
            m_fSpeed = 1.0f;

            m_curDest = Vector3.zero;
            m_lastDest = Vector3.zero;
            m_iContextLayer = 0;

            if (bShouldRecycle)
            {
                TPoolClass<NetMoveState>.Recycle(this);
            }
        }

        public override bool OnEnter()
        {
            if (!base.OnEnter())
            {
                return false;
            }
            // The speed is only applied when the animation name is non-empty and the animation
            // exists; it scales the move speed by the character's MoveAnimRate.
            if (m_context.animation != null && m_context.animation.HasAnimation(m_strAnimName) && m_strAnimName != string.Empty)
            {
                if (m_context.animation != null)
                {
                    m_context.animation.SetAnimationSpeed(m_strAnimName, m_fSpeed * m_context.staticData.MoveAnimRate);
                }
            }

            // _SelectDest is an empty hook here, so the character faces whatever m_curDest the
            // last event stored.
            _SelectDest();
            m_context.RotateToPosistion(m_curDest);

            m_context.ImplGameObjectFunction((gameObject) =>
                {
                    // Team 1 uses Walk_1 and every other team uses Walk_2.
                    if (m_context.TeamID == 1)
                    {
                        gameObject.layer =  LayerMask.NameToLayer("Walk_1");
                    }
                    else
                    {
                        gameObject.layer =  LayerMask.NameToLayer("Walk_2");
                    }
                }
            );

            return true;
        }

        public override bool OnExit()
        {
            // Velocity is zeroed before the base exit so the character does not keep drifting
            // after leaving the state.
            m_context.SetVelocity(Vector3.zero);
            m_context.ImplGameObjectFunction((gameObject) =>
                {
                    gameObject.layer = m_iContextLayer;
                }
            );
            return base.OnExit();
        }

        public override void FixedUpdate(float fElapseTime)
        {
            bool bCanMove = true;
            // When the normal-move state is off, velocity is zeroed instead; base.FixedUpdate runs
            // after either case.
            m_context.GetState((int)exActorAbstractState.States.StatesNormalMove, out bCanMove);
            if (bCanMove)
            {
                m_context.SetVelocity(m_context.transform.forward * m_fSpeed);
            }
            else
            {
                m_context.SetVelocity(Vector3.zero);
            }

            base.FixedUpdate(fElapseTime);
        }

        public override int Update(float fElapseTime)
        {
            // Turning happens in Update rather than in the event handler, once per change of
            // destination.
            if (m_lastDest != m_curDest)
            {
                m_context.RotateToPosistion(m_curDest);
                m_lastDest = m_curDest;
            }

            return 0;
        }

        protected override void OnSetContextCallback(DynamicCharactor context)
        {
            base.OnSetContextCallback(context);
            if (context != null)
            {
                context.DynamicData.AddDataChangeListener((int)exActorDynamicData.Property.MoveSpeed, _OnMasterMoveSpeedChanged);
                TSingleton<LevelEventManager>.GetInstance().AddEventListener(LevelEventDefine.ELE_SET_MOVE_TARGET, _OnSetDestEvent);
                
                context.ImplGameObjectFunction((gameObject) =>
                {
                    m_iContextLayer = gameObject.layer;
                }
                );
            }
        }
        protected override void OnRemoveContextCallback(DynamicCharactor context)
        {
            if (context != null)
            {
                context.DynamicData.RemoveDataChangeListener((int)exActorDynamicData.Property.MoveSpeed, _OnMasterMoveSpeedChanged);
                TSingleton<LevelEventManager>.GetInstance().RemoveEventListener(LevelEventDefine.ELE_SET_MOVE_TARGET, _OnSetDestEvent);
            }
            base.OnRemoveContextCallback(context);
        }

        /// <summary>
        /// Speeds arrive as integers scaled by 100, e.g. 350 with rate 1.0 gives 3.5, which is also
        /// pushed to the animation speed when a name is set.
        /// </summary>
        protected void _OnMasterMoveSpeedChanged(int curSpeed, int lastSpeed)
        {
            m_fSpeed = (float)curSpeed / 100f * m_fSpeedRate;
            if (m_strAnimName != string.Empty && m_context.animation != null)
            {
                m_context.animation.SetAnimationSpeed(m_strAnimName, m_fSpeed * m_context.staticData.MoveAnimRate);
            }
        }

        protected virtual void _SelectDest()
        {

        }
        /// <summary>
        /// The run or walk choice depends only on m_fSpeedRate; the battle variant is picked when
        /// the battle controller is in BattleFight. The name is then looked up by role, animation
        /// type and AnimationIndex.
        /// </summary>
        protected override void _SelectAnimation()
        {
            CharactorAnimType animType = CharactorAnimType.AnimReWalk;

            if (m_fSpeedRate <= 1.0f)
            {
                if (m_BattleState != null && m_BattleState.CurrentState == BattleStateController.BattleState.BattleFight)
                {
					animType = CharactorAnimType.AnimBattleReWalk;
                }
            }
            else
            {
                animType = CharactorAnimType.AnimReRun;
                if (m_BattleState != null && m_BattleState.CurrentState == BattleStateController.BattleState.BattleFight)
                {
				   	animType = CharactorAnimType.AnimBattleReRun;
                }
            }

			m_strAnimName = TSingleton<CharactorAnimationDataMgr>.GetInstance().GetAnimationName(((xGameData.Charactor.CharactorData)this.m_context.staticData).RoleID, animType, m_context.AnimationIndex.Value);
        }
        /// <summary>
        /// Ignores arguments of any other type and events for other instances; the accepted event
        /// also sets MoveControl from EnableMove.
        /// </summary>
        private void _OnSetDestEvent(object raiser, EventArgs arg)
        {
            SetMoveTargetEvent setEvent = arg as SetMoveTargetEvent;
            if (setEvent == null)
            {
                return;
            }

            if (setEvent.InstanceID != m_context.InstanceID)
            {
                return;
            }
            m_curDest = setEvent.pos;
            m_context.MoveControl.Value = setEvent.EnableMove;
        }
    }
}
