/*
 * Movement state for a player-driven character. While it is active, the character is pushed along
 * its forward axis at a speed derived from a dynamic data value, its GameObject is moved to a team
 * walking layer, and path collision is turned off. OnSetContextCallback records the original layer
 * and subscribes to changes of data key 2451. Each change recomputes m_fSpeed from that value and
 * the rate given to setParam, then rescales the move animation. OnExit undoes OnEnter: velocity
 * goes to zero, the layer is restored and path collision comes back on.
 */
using selneRo.Project.Assets.Scripts.DataManager.CharactorData;
using xGameUtility;
using xGameEngine;
using UnityEngine;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
using selneRo.Project.Assets.Scripts.LevelScript.LevelUtility;

namespace selneRo.Project.Assets.Scripts.GameLogic.ConcreteController.FSMController.CharactorStates
{
    public class PlayerMoveState : CharactorIdleState
    {
        public PlayerMoveState()
            : base()
        {

        }
        public override void Dispose(bool bShouldRecycle)
        {
            // The fields are reset to their declared initial values (rate 1, speed 1, layer 0), so
            // a recycled instance starts like a new one.
            base.Dispose(false);
            m_fSpeedRate = 1;
            m_fSpeed = 1;
            m_iContextLayer = 0;
            if (bShouldRecycle)
            {
                TPoolClass<PlayerMoveState>.Recycle(this);
            }
        }


        /// <summary>
        /// Only stores the rate. m_fSpeed picks it up at the next 2451 change, and the walk/run
        /// choice uses it when _SelectAnimation next runs.
        /// </summary>
        public void setParam(float fSpeedRate)
        {
            m_fSpeedRate = fSpeedRate;
        }

        public override bool OnEnter()
        {
            if (!base.OnEnter())
                return false;

            if (m_pathCollision != null)
            {
                m_pathCollision.enabled = false;
            }

            // Animation speed is move speed times the role's MoveAnimRate, so a faster unit plays
            // its walk or run clip faster.
            if (m_strAnimName != string.Empty && m_context.animation != null && m_context.animation.HasAnimation(m_strAnimName) && m_context.animation != null)
            {
                m_context.animation.SetAnimationSpeed(m_strAnimName, m_fSpeed * m_context.staticData.MoveAnimRate);
            }

            // Team 1 goes to the "Walk_1" layer and every other team ID to "Walk_2"; OnExit puts
            // back the layer saved when the context was attached.
            m_context.ImplGameObjectFunction(delegate(GameObject gameObject)
            {
                if (m_context.TeamID == 1)
                {
                    gameObject.layer = LayerMask.NameToLayer("Walk_1");
                }
                else
                {
                    gameObject.layer = LayerMask.NameToLayer("Walk_2");
                }
            });
             TSingleton<LevelEventManager>.GetInstance().RaiseEvent(LevelEventDefine.ELE_CAMERA_ENEMY_ROOT, null, null);
            return true;
        }

        public override bool OnExit()
        {
            // This cleanup runs before base.OnExit and the base result is returned afterwards, so
            // it happens even when the base refuses the exit.
            m_context.SetVelocity(Vector3.zero);
            m_context.ImplGameObjectFunction(delegate(GameObject gameObject)
            {
                gameObject.layer = m_iContextLayer;
            });

            if (m_pathCollision != null)
            {
                m_pathCollision.enabled = true;
            }

            return base.OnExit();
        }

        public override void FixedUpdate(float fElapseTime)
        {
            if (m_context.IsPhysics())
            {
                bool bCanMove = true;
                // The out parameter overwrites the initial true, so state 3001 alone decides
                // between moving forward and standing still; nothing is set unless IsPhysics is
                // true.
                m_context.GetState(3001, out bCanMove);
                if (bCanMove)
                {
                    m_context.SetVelocity(m_context.transform.forward * m_fSpeed);
                }
                else
                {
                    m_context.SetVelocity(Vector3.zero);
                }
            }
            base.FixedUpdate(fElapseTime);
        }

        protected override void OnSetContextCallback(DynamicCharactor context)
        {
            base.OnSetContextCallback(context);
            if (context != null)
            {
                context.DynamicData.AddDataChangeListener(2451, _OnMasterMoveSpeedChanged);
                context.ImplGameObjectFunction(delegate(GameObject gameObject)
                {
                    // Captured once, at attach time; this is the layer OnExit restores.
                    m_iContextLayer = gameObject.layer;
                });
            }
        }

        protected override void OnRemoveContextCallback(DynamicCharactor context)
        {
            if (context != null)
            {
                context.DynamicData.RemoveDataChangeListener(2451, _OnMasterMoveSpeedChanged);
            }
            base.OnRemoveContextCallback(context);
        }

        protected void _OnMasterMoveSpeedChanged(int curSpeed, int lastSpeed)
        {
            // The data value is in hundredths, scaled by the rate. Example: a value of 350 with
            // rate 1.5 gives 3.5 * 1.5 = 5.25 as the forward speed.
            m_fSpeed = ((float)curSpeed / 100f) * m_fSpeedRate;
            if (m_strAnimName != string.Empty && m_context.animation != null)
            {
                m_context.animation.SetAnimationSpeed(m_strAnimName, m_fSpeed * m_context.staticData.MoveAnimRate);
            }
        }

        protected override void _SelectAnimation()
        {
            CharactorAnimType eAnimType = CharactorAnimType.AnimReWalk;

            // A rate at or below 1 picks walk and a rate above 1 picks run; BattleFight swaps in
            // the battle version. For example, setParam(1.5) during BattleFight yields
            // AnimBattleReRun.
            if (m_fSpeedRate <= 1)
            {
                if (m_BattleState != null && m_BattleState.CurrentState == selneRo.Project.Assets.Scripts.GameLogic.ConcreteController.ActionController.BattleStateController.BattleState.BattleFight)
                {
                    eAnimType = CharactorAnimType.AnimBattleReWalk;
                }
            }
            else
            {
                eAnimType = CharactorAnimType.AnimReRun;
                if (m_BattleState != null && m_BattleState.CurrentState == selneRo.Project.Assets.Scripts.GameLogic.ConcreteController.ActionController.BattleStateController.BattleState.BattleFight)
                {
                    eAnimType = CharactorAnimType.AnimBattleReRun;
                }
            }
            m_strAnimName = TSingleton<CharactorAnimationDataMgr>.GetInstance().GetAnimationName(m_context.staticData.RoleID, eAnimType, m_context.AnimationIndex.Value);
        }

        protected int m_iContextLayer;
        protected float m_fSpeedRate = 1;
        protected float m_fSpeed = 1;
    }
}
