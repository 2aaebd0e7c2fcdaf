/*
 * Drives a timed rush of a character toward a target point as an abnormal action. Enter accepts
 * only GotoXYZ_Rush arguments. It derives a constant velocity from the allowed distance and time,
 * and arms the abm countdown. Update reapplies that velocity each frame and measures the distance
 * from the start point. The move ends at the first of three limits: the distance is reached, the
 * animation passes its end, or the countdown drops below zero. Switching Enable off is the single
 * cleanup path: it stops the character, snaps it onto the target point and asks AbnormalManager to
 * remove this action.
 */
using UnityEngine;
using xGameUtility;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
using selneRo.Project.Assets.Scripts.LevelScript.LevelUtility;
using static xGameData.SkillEffect.SkillEffectDataDefine;

namespace selneRo.Project.Assets.Scripts.GameLogic.ConcreteController.FSMController.AbnormalAction
{
    class TransAction : AbnormalActionBase
    {
       
        /// <summary>
        /// 当前移动所走的距离
        /// </summary>
        protected float m_fTotalMoveDist = 0.0f;
        /// <summary>
        /// 最大移动距离
        /// </summary>
        protected float m_fMaxMoveDist = 0.0f;
       
        /// <summary>
        /// Context cast to DynamicCharactor, set in Enter and used for its transform; Dispose
        /// clears it.
        /// </summary>
        private DynamicCharactor m_aCtor;
        /// <summary>
        /// 角色速度
        /// </summary>
        protected Vector3 m_vSpeed = new Vector3();
       
        /// <summary>
        /// 移动状态下的目标坐标
        /// </summary>
        protected Vector3 m_vMoveDest = new Vector3();
        /// <summary>
        /// 移动起始坐标
        /// </summary>
        private Vector3 m_vMoveStart = new Vector3();
        /// <summary>
        /// 播放动画
        /// </summary>
        protected AnimationState m_anim = null;

        /// <summary>
        /// 设置执行者
        /// </summary>
        /// <param name="context">执行者</param>
        public override void SetContext(DynamicCharactor context)
        {
            base.SetContext(context);
        }

        public override void Dispose()
        {
          
            m_aCtor = null;
            base.Dispose();
        }

        /// <summary>
        /// 每帧执行的时候
        /// </summary>
        /// <param name="fElpaseTime">当前帧到距离上一帧的时间，ms</param>
        /// <returns>当前行为的状态</returns>
        public override EBehaviourState Update(float fElpaseTime)
        {
            if (Enable && Context != null)
            {
                abm -= fElpaseTime;
                // Straight-line distance from the start point, recomputed each frame rather than
                // accumulated, so it is measured from where the rush began.
                m_fTotalMoveDist = Vector3.Distance(m_vMoveStart, m_aCtor.transform.position);

                // Reapplied every frame, so the rush keeps its speed for as long as the action
                // stays enabled.
                Context.SetVelocity(m_vSpeed);

                if (_CheckFinished())
                {
                    Enable = false;
                    return EBehaviourState.Finished;
                }
            }

            // A disabled action, or one without a Context, also reports Running; only the frame
            // that finishes returns Finished.
            return EBehaviourState.Running;
        }

        private bool _CheckFinished()
        {
            // 如果距离达到目标移动距离
            if (m_fTotalMoveDist >= m_fMaxMoveDist)
            {
                return true;
            }

            // 如果进行的动画已经结束了
            if (m_anim != null
                && m_anim.normalizedTime > 1.0f)
            {
                return true;
            }

            // abm starts at fMaxTime in Enter. A limit of zero ends the move on the first Update
            // with a positive elapsed time, and a negative limit ends it on the first Update.
            if (abm < 0)
            {
                return true;
            }

            return false;
        }


        protected override bool Enable
        {
            set
            {
                base.Enable = value;
                // Cleanup runs only on a false value. Velocity is zeroed, position is set to
                // m_vMoveDest whatever distance was covered, and then removal is requested from
                // AbnormalManager.
                if (!Enable)
                {
                    Context.SetVelocity(Vector3.zero);
                    m_anim = null;
                    // 这里修正下坐标 为固定坐标
                    m_aCtor.transform.position = m_vMoveDest;


                    TSingleton<AbnormalManager>.GetInstance().RequestDelAbnormal(Context, this);
                }
            }
            get
            {
                return base.Enable;
            }
        }

        /// <summary>
        /// Disables only while still enabled, so a move that already finished in Update is not
        /// cleaned up a second time.
        /// </summary>
        public override void Exit()
        {
            base.Exit();
            if (Enable)
            {
                Enable = false;
            }
        }

        public override bool Enter(AddAbnormalArgs e)
        {
            if(!base.Enter(e))
            {
                return false;
            }

            AddAbnormalArgs args = e;
            if (args == null)
            {
                return false;
            }

            // Any other effect type is refused after base.Enter has already run.
            if (args.instEffect != EInstEffectType.eEffecType_GotoXYZ_Rush)
            {
                return false;
            }

            // 重置移动变量
            _ResetMove();

            m_aCtor = Context as DynamicCharactor;
            m_fMaxMoveDist = args.MaxDistance;
            m_vSpeed = Vector3.zero;
            m_vMoveStart = m_aCtor.transform.position;
            // Example: start (0,0,0), target (10,0,0), MaxDistance 5 and fMaxTime 0.5 give
            // direction (1,0,0) times 10. The move stops after 5 units or 0.5 time, then snaps to
            // (10,0,0). With fMaxTime of zero or less the speed stays zero.
            if (args.fMaxTime > 0)
            {
                // fMaxTime is in the units of abm and fElpaseTime (seconds), velocity is per second
                m_vSpeed = (args.targetLoc - m_vMoveStart).normalized * (m_fMaxMoveDist / args.fMaxTime);
            }

            Context.SetVelocity(m_vSpeed);
            abm = args.fMaxTime;
            m_vMoveDest = args.targetLoc;


            // Cross-fades only when a name is given and the character has an animation component.
            if (args.animName!=string.Empty
                &&Context.animation!=null)
            {
                Context.animation.CrossFade(args.animName);
            }

            Enable = true;

            return true;
        }

        /// <summary>
        /// Clears velocity, distance and timer before Enter fills them from the new arguments.
        /// </summary>
        private void _ResetMove()
        {
            Context.SetVelocity(Vector3.zero);
            m_vSpeed = Vector3.zero;

            m_fTotalMoveDist = 0.0f;

            abm = 0;
        }
    }
}
