/*
 * Drives a character along a waypoint path toward a destination. Context must be set first,
 * because it caches the Pathfinding and PathCollision components and the FSM controller that every
 * other call relies on. SetDestPos accepts a position only when CanMove passes. It then asks
 * Pathfinder for a path into the component's Path list and starts following it. Each Update drops
 * waypoints already reached, turns toward the next one and keeps MoveControl raised. StopMove runs
 * once the list is empty.
 */
using selneRo.Project.Assets.Scripts.DataManager;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteController.FSMController;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteController.PathController;
using selneRo.Project.Assets.Scripts.GameLogic.Helper;
using selneRo.Project.Assets.Scripts.LevelScript.Actor.ActionFSM;
using selneRo.Project.Assets.Scripts.LevelScript.LevelUtility;
using UnityEngine;
using xGameUtility;

namespace selneRo.Project.Assets.Scripts.GameLogic.ConcreteController.MoveController
{
    public class AutoMoveController : IClear
    {
		/// <summary>
		/// 技能控制
		/// </summary>
		protected TCharactorFSMController<DynamicCharactor> m_fsmcontroller;
        DynamicCharactor m_context;
        Pathfinding m_pathController;
        PathCollision m_pathCollision;
        Vector3 m_destPos = Vector3.zero;

        float m_fReFindingIv = 0;
        int m_iPathOpIter = 2;
        /// <summary>
        /// Compared with the squared horizontal distance, so 0.2 means a waypoint counts as reached
        /// within about 0.45 units.
        /// </summary>
        float m_fReachThred = 0.2f;

        /// <summary>
        /// True means idle. It starts true and is cleared only by a successful SetDestPos.
        /// </summary>
        bool m_StopMove = true;

        public AutoMoveController()
        {

        }

        public DynamicCharactor Context
        {
            get { return m_context; }
            set
            {
                m_context = value;
                if (m_context != null)
                {
                    m_pathController = m_context.GetGameObjectCompoent<Pathfinding>();
                    m_pathCollision = m_context.GetGameObjectCompoent<PathCollision>();
					m_fsmcontroller = m_context.GetController<TCharactorFSMController<DynamicCharactor>>();
                }
            }
        }

        public Vector3 DestPos
        {
            get { return m_destPos; }
            set { m_destPos = value; }
        }

        public void SetDestPos(Vector3 pos)
        {
            if (null == m_pathController || null == m_pathCollision)
            {
                return;
            }
            if (!CanMove())
            {
                return;
            }
            m_destPos = pos;
            MoveTo(DestPos);
            m_StopMove = false;
        }
        public void StopMove()
        {
            // Besides halting, this clears the remaining waypoints and drops MoveControl, so a
            // later SetDestPos starts from a fresh path.
            m_StopMove = true;
            m_pathController.Path.Clear();
            m_context.MoveControl.Value = false;

        }
		public bool CanMove()
		{
			// States are compared by order, so any state at or beyond ACTOR_FSMSTATE_ATTACK blocks
			// movement. The three FSM variables read below must all be true as well.
			if (null == m_pathController || null == m_pathCollision)
			{
				return false;
			}
			if (!CharactorHelper.IsValid(m_context))
			{
				return false;
			}
			if (m_fsmcontroller == null || m_fsmcontroller.CurrentState >= ActorStateEnum.ACTOR_FSMSTATE_ATTACK)
			{
				return false;
			}
			bool bcanmovestate = false;
			m_context.GetState((FSMType)FSMStateType.FSMVariable_ActorCanMoveState, out bcanmovestate);
			bool bcanphysicalstate = false;
			m_context.GetState((FSMType)FSMStateType.FSMVariable_IsCanPhysicalState, out bcanphysicalstate);
			bool bcanafterstiffstate = false;
			m_context.GetState((FSMType)FSMStateType.FSMVariable_ActorCanSkillInterruptState, out bcanafterstiffstate);
			return bcanmovestate && bcanphysicalstate && bcanafterstiffstate;
		}

        public bool IsAutoPathing()
        {
            // Returns true while stopped and false while a path is being followed.
            return m_StopMove;
        }

        public int Update(float fElpaseTime)
        {
            if (null == m_pathController || null == m_pathCollision)
            {
                return 0;
            }

            if (m_StopMove)
            {
                return 0;
            }

            // An empty list at this point, after SetDestPos, triggers a fresh path request toward
            // DestPos.
            if(m_pathController.Path.Count == 0)
            {
                MoveTo(DestPos);
            }

           Quaternion endRotation = m_context.transform.rotation;

            // The height difference is ignored. Reached waypoints are removed from the front, and
            // the first unreached one sets the facing.
            while(m_pathController.Path.Count > 0)
            {
                Vector3 delta = m_pathController.Path[0] - m_context.transform.position;
                delta.y = 0;
                if(delta.sqrMagnitude < m_fReachThred)
                {
                    m_pathController.Path.RemoveAt(0);
                }
                else
                {
                    endRotation = Quaternion.LookRotation(delta);
                    break;
                }
            }
            

            if(m_pathController.Path.Count > 0)
            {
                if (!m_context.MoveControl.Value)
                {
                    m_context.MoveControl.Value = true;
                }
                Quaternion crot = m_context.transform.rotation;
                // With t = Time.deltaTime*40, a 0.016 s frame gives t ≈ 0.64. Quaternion.Lerp
                // clamps t at 1, so frames over 0.025 s snap to the target facing.
                m_context.transform.rotation = Quaternion.Lerp(crot, endRotation, Time.deltaTime * 40);
            }
            else
            {
                StopMove();
            }

            if(m_fReFindingIv > 0)
            {
                m_fReFindingIv -= fElpaseTime;
            }

            return 0;
        }

        public int FixedUpdate(float fElpaseTime)
        {
            
            return 0;
        }

        public bool Enable { get; set; }

        public void onCVisible(bool bCVisible)
        {
        }

        public void Reset()
        {
        }

        public void Dispose(bool bShouldRecycle)
        {
            m_pathController = null;
            m_pathCollision = null;
            m_context = null;
        }

        public void Clear()
        {
        }

        void MoveTo(Vector3 vpos)
        {
            if(m_pathController != null)
            {
                if(m_pathCollision.enabled)
                {
                    m_pathCollision.enabled = false;
                }
                if (m_pathController)
                {
                    // Passes the component's Path list, which Update then consumes front to back.
                    Pathfinder.Instance.FindPath(m_context.transform.position, vpos, m_pathController.Path);
                    Vector3 fdelta = m_context.transform.position - vpos;
                }
                m_fReFindingIv = 0.2f;
            }
        }
    }
}
