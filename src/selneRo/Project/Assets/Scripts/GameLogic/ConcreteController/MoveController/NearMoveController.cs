/*
 * NearMoveControllerPool hands out pooled NearMoveController objects already initialised with an
 * animation name and rate. NearMoveController extends PlayerMoveController. Its SetMoveTargetEvent
 * handler stores a destination and the move flag. Each Update turns the character toward a newly
 * set destination once, and clears MoveControl when the character is in a pre-attack state and the
 * attack check with 1f passes. It then defers to the base Update.
 */
using System;
using xGameUtility;
using UnityEngine;
using selneRo.Project.Assets.Scripts.DataManager;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
using selneRo.Project.Assets.Scripts.LevelScript;
using selneRo.Project.Assets.Scripts.LevelScript.Actor.ActionFSM;
using selneRo.Project.Assets.Scripts.LevelScript.Actor;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteController.ActionController;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteController.FSMController;
using selneRo.Project.Assets.Scripts.GameLogic.Helper;
using selneRo.Project.Assets.Scripts.LevelScript.LevelUtility;
using selneRo.Project.Assets.Scripts.GameLogic.Skill;
using selneRo.Project.Assets.Scripts.RemoteScript;

namespace selneRo.Project.Assets.Scripts.GameLogic.ConcreteController.MoveController
{
    class NearMoveControllerPool : TPoolClass<NearMoveController>
    {
        public static NearMoveController AutoCreate(string animName,float fRate)
        {
            NearMoveController instance = TPoolClass<NearMoveController>.AutoCreate();
            instance.Init(animName, fRate);
            return instance;
        }
    }

    public class NearMoveController : PlayerMoveController
    {
        protected Vector3 m_curDest = Vector3.zero;
        protected Vector3 m_lastDest = Vector3.zero;
        
        public NearMoveController()
        {

        }
        
        public override void Dispose(bool bShouldRecycle)
        {
            // Passes false so that the base resets without recycling, and this instance goes back
            // into the NearMoveController pool only when asked.
            base.Dispose(false);
            if (bShouldRecycle)
            {
                TPoolClass<NearMoveController>.Recycle(this);
            }
        }

        protected override void _OnSetContext(DynamicCharactor context)
        {
            if (context != null)
            {
            }
        }
        protected override void _OnRemoveContext(DynamicCharactor context)
        {
            if (context != null)
            {
            }
        }

        public override int Update(float fElpaseTime)
        {
            // Rotation happens once per distinct destination. m_lastDest is updated even when the
            // turn was skipped, so a blocked turn is not retried until the destination changes
            // again.
            if (m_lastDest != m_curDest)
            {
                bool bcanmovestate = true;
                m_context.GetState((FSMType)FSMStateType.FSMVariable_ActorCanMoveState, out bcanmovestate);
                if (bcanmovestate && m_context.MoveControl.Value)
                {
                    m_context.RotateToPosistion(m_curDest);
                }
                m_lastDest = m_curDest;
            }

            // This runs before the base Update, so the base sees MoveControl already false once
            // the character is in attack range.
            if (m_fsmcontroller != null && m_fsmcontroller.CurrentState < ActorStateEnum.ACTOR_FSMSTATE_ATTACK && CharactorHelper.ActorCanAttack(m_context, 1f))
            {
                m_context.MoveControl.Value = false;
            }
            return base.Update(fElpaseTime);
        }

        public void _OnSetDestEvent(object raiser, EventArgs arg)
        {
            SetMoveTargetEvent ma = arg as SetMoveTargetEvent;
            if (ma == null)
            {
                return;
            }

            // Events for other instances are ignored. m_context must be set before this handler
            // receives events.
            if (ma.InstanceID != m_context.InstanceID)
            {
                return;
            }

            m_context.MoveControl.Value = ma.EnableMove;
            m_curDest = ma.pos;
        }
    }
}
