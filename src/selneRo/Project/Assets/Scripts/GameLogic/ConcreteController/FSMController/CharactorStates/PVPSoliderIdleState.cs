/*
 * Pooled FSM states for PVP soldier units: an idle state and a walk state, both built on
 * CharactorIdleState. Each pool's AutoCreate takes an instance from TPoolClass and calls Init with
 * the animation name. Each Dispose runs the base cleanup without recycling, then returns the
 * object to the pool for its own type. The idle state clears the MoveControl flag on entry. For
 * CART units only, it also eases the unit back to the rotation it had when the context was
 * attached and hooks sound key events. The walk state sets MoveControl while it is active and
 * clears it again on exit.
 */
using UnityEngine;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
using xGameUtility;
using xGameData.Charactor;
using xGameData.Animation;

namespace selneRo.Project.Assets.Scripts.GameLogic.ConcreteController.FSMController.CharactorStates
{
    public class PVPSoliderIdleStatePool : TPoolClass<PVPSoliderIdleState>
    {
        public static PVPSoliderIdleState AutoCreate(string strAnimName)
        {
            PVPSoliderIdleState pState = TPoolClass<PVPSoliderIdleState>.AutoCreate();
            pState.Init(strAnimName);
            return pState;
        }
    }
    public class PVPSoliderIdleState : CharactorIdleState
    {
        /// <summary>
        /// Rotation read in OnSetContextCallback; while a CART is idle, Update steers it back
        /// toward this value every frame.
        /// </summary>
        private Quaternion initQ;

        public PVPSoliderIdleState()
            : base()
        {
            
        }

        public override void Dispose(bool bShouldRecycle)
        {
            // False keeps the base to cleanup only, so the Recycle below is the single place this
            // object goes back, into the PVPSoliderIdleState pool.
            base.Dispose(false);
            if (bShouldRecycle)
            {
                TPoolClass<PVPSoliderIdleState>.Recycle(this);
            }
        }

        protected override void OnSetContextCallback(DynamicCharactor context)
        {
            base.OnSetContextCallback(context);
            if (context != null)
            {
                // Read once, when the context is attached, so later turns of the unit do not move
                // the rest rotation.
                initQ = context.transform.rotation;
                _InitAnimations();
            }
        }

        public override bool OnEnter()
        {
            if (!base.OnEnter())
                return false;
            // Only reached after the base entry succeeds; a false return from the base leaves
            // MoveControl as it was.
            m_context.MoveControl.Value = false;
            
            
            return true;
        }

        public override int Update(float fElapseTime)
        {
            if (m_context != null && m_context.staticData.RoleType == CharactorDataDefine.EACTORROLETYPE.CART)
            {
                // Quaternion.Lerp clamps its factor to 0..1. With fElapseTime 0.016 the factor is
                // 0.032, so each frame closes about 3% of the remaining angle, and a frame of 0.5
                // s or longer snaps straight to initQ.
                m_context.RotateMove(Quaternion.Lerp(m_context.transform.rotation, initQ, fElapseTime * 2), true);
            }
            return base.Update(fElapseTime);
        }

        public override bool OnExit()
        {
            if (!base.OnExit())
                return false;

            return true;
        }

        protected void _InitAnimations()
        {
            // Returns early when there is no animation component, and for every role other than
            // CART, so only carts get sound key handling.
            if (null == m_context.curanimation)
            {
                return;
            }
            if (m_context.staticData.RoleType != CharactorDataDefine.EACTORROLETYPE.CART)
            {
                return;
            }
            // Clips the unit lacks are skipped; for each clip present, the handler is unregistered
            // before it is registered.
            if (m_context.curanimation.HasAnimation("birth"))
            {
                m_context.curanimation.UnregisterKeyEvent("birth", _OnAnimKeyEvent);
                m_context.curanimation.UnregisterKeyEvent("birth", _OnAnimKeyEvent);
                m_context.curanimation.RegisterKeyEvent("birth", _OnAnimKeyEvent);
            }
            if (m_context.curanimation.HasAnimation("enterbattle"))
            {
                m_context.curanimation.UnregisterKeyEvent("enterbattle", _OnAnimKeyEvent);
                m_context.curanimation.UnregisterKeyEvent("enterbattle", _OnAnimKeyEvent);
                m_context.curanimation.RegisterKeyEvent("enterbattle", _OnAnimKeyEvent);
            }
            if (m_context.curanimation.HasAnimation("enterbattle"))
            {
                m_context.curanimation.UnregisterKeyEvent("enterbattle", _OnAnimKeyEvent);
                m_context.curanimation.UnregisterKeyEvent("enterbattle", _OnAnimKeyEvent);
                m_context.curanimation.RegisterKeyEvent("enterbattle", _OnAnimKeyEvent);
            }

        }

        protected virtual void _OnAnimKeyEvent(AnimationKeyInfo keyInfo)
        {
            if (m_context == null || m_context.animation == null)
            {
                return;
            }

            // Only SOUND keys act, and their KeyAction goes to PlayAudio unchanged; every other
            // key type is ignored.
            if (keyInfo.KeyType == AnimationKeyDefine.KeyType.SOUND)
            {
                m_context.PlayAudio(keyInfo.KeyAction);
            }
        }
    }


    public class PVPSoliderWalkStatePool : TPoolClass<PVPSoliderWalkState>
    {
        public static PVPSoliderWalkState AutoCreate(string strAnimName)
        {
            PVPSoliderWalkState pState = TPoolClass<PVPSoliderWalkState>.AutoCreate();
            pState.Init(strAnimName);
            return pState;
        }
    }
    public class PVPSoliderWalkState : CharactorIdleState
    {
        public PVPSoliderWalkState()
            : base()
        {
            
        }

        public override void Dispose(bool bShouldRecycle)
        {
            base.Dispose(false);
            if (bShouldRecycle)
            {
                TPoolClass<PVPSoliderWalkState>.Recycle(this);
            }
        }

        public override bool OnEnter()
        {
            if (!base.OnEnter())
                return false;
            // Set only after a successful base entry, and cleared in OnExit, so the flag is on
            // only while this state is active.
            m_context.MoveControl.Value = true;
            
            return true;
        }

        public override bool OnExit()
        {
            if (!base.OnExit())
                return false;
            m_context.MoveControl.Value = false;
            
            return true;
        }
    }
}
