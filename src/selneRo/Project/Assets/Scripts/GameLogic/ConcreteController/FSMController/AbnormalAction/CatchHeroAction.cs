/*
 * Moves the character in a straight line toward a target location for a timed abnormal effect, and
 * stops the movement early once it has covered that distance or comes near a live enemy. Enter
 * accepts only a TargetLocMove effect on an actor that is already in the hold state and for which
 * IsPhysics is true. It then sets a velocity and a time budget and picks the animation. Update
 * translates the transform each frame and counts abm down to zero. Turning Enable off marks the
 * actor invincible and asks AbnormalManager to remove this action. Exit also notifies the server
 * when the actor is, or belongs to, the main hero.
 */
using UnityEngine;
using System.Collections.Generic;
using xGameUtility;
using xGameData.Charactor;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
using selneRo.Project.Assets.Scripts.LevelScript.LevelConfig;
using selneRo.Project.Assets.Scripts.LevelScript.LevelUtility;
using selneRo.Project.Assets.Scripts.RemoteScript;
using LevelUtility = selneRo.Project.Assets.Scripts.LevelScript.LevelUtility;
namespace selneRo.Project.Assets.Scripts.GameLogic.ConcreteController.FSMController.AbnormalAction
{
    /// <summary>
    /// 目标移动动作
    /// </summary>
    class CatchHeroAction : AbnormalActionBase
    {
        /// <summary>
        /// Distance actually travelled since Enter, summed from per-frame position deltas and
        /// compared with m_fMaxMoveDist.
        /// </summary>
        protected float m_fTotalMoveDist = 0f;
        protected float m_fMaxMoveDist;
        protected Vector3 m_vSpeed = new Vector3();
        protected Vector3 m_lastPos = new Vector3();
        protected Vector3 m_vMoveDest = new Vector3();
        /// <summary>
        /// Radius around the mover inside which a live enemy actor halts the movement.
        /// </summary>
        protected float m_fMinDis = 2.0f;
        /// <summary>
        /// Fallback animation that Update restores, and that Enter plays when no animation name is
        /// supplied and the current skill is interruptible.
        /// </summary>
        private string m_strAnimName = "stand";
        /// <summary>
        /// Scratch list filled by the actor query in Update; it is cleared before and after each
        /// query so no actor carries over between frames.
        /// </summary>
        List<DynamicCharactor> targeList = new List<DynamicCharactor>();

        /// <summary>
        ///     /构造
        /// </summary>
        public CatchHeroAction()
        {
        }

        /// <summary>
        ///     设置行为的控制器
        /// </summary>
        public override void SetContext(DynamicCharactor context)
        {
            if (Context != null)
            {
            }
            base.SetContext(context);
            if (Context != null)
            {
            }
        }

        public override void Dispose()
        {
            base.Dispose();
        }

        /// <summary>
        ///     更新
        /// </summary>
        public override EBehaviourState Update(float fElpaseTime)
        {
            if (Enable&&Context!=null)
            {
                // abm holds the remaining time in seconds, since Enter divides fMaxTime by 1000.
                abm -= fElpaseTime;

                // The translation is applied directly to the transform in world space rather than
                // through a physics velocity, which Enter zeroes.
                Context.transform.Translate(m_vSpeed * fElpaseTime, Space.World);
                // Measured from the real positions rather than from m_vSpeed, so a zeroed speed
                // adds nothing to the total.
                m_fTotalMoveDist += Vector3.Distance(m_lastPos, Context.transform.position);
                m_lastPos = Context.transform.position;
                #region 停止移动条件
                // Running out of time ends the action even if the target was never reached; this
                // frame's translation has already been applied.
                if (abm <= 0f)
                {
                    Enable = false;
                    return EBehaviourState.Finished;
                }

                // The check follows the translation, so the mover can overshoot by up to one
                // frame's step before the speed is zeroed; once zero it stays zero for the rest of
                // the action.
                if (m_fTotalMoveDist > m_fMaxMoveDist)
                {
                    m_vSpeed = UnityEngine.Vector3.zero;
                }

                if (Context.animation != null && m_strAnimName != string.Empty)
                {
                    // The stand clip is restarted only while the state machine's current state is
                    // below 6 and the clip is not already playing, so it is not restarted every
                    // frame.
                    if (!Context.animation.IsPlaying(m_strAnimName) && Context.GetController<TCharactorFSMController<DynamicCharactor>>().CurrentState < 6)
                    {
                        Context.animation.CrossFade(m_strAnimName);
                    }
                }
                targeList.Clear();
                
                // The filter keeps actors that are not this one, are on another team, are of the
                // OBJECTOR_ENEMY role type, are alive, and lie within m_fMinDis of the mover.
                DynamicCharactorMgr.GetInstance().GetActorByFilterFun((ac) =>
                {
                    if (ac.InstanceID == Context.InstanceID)
                        return false;
                    if (ac.TeamID == Context.TeamID)
                        return false;
                    if (ac.staticData.RoleType != xGameData.Charactor.CharactorDataDefine.EACTORROLETYPE.OBJECTOR_ENEMY)
                        return false;
                    if (!ac.Alive.Value)
                        return false;
                    if(Vector3.Distance(ac.transform.position,Context.transform.position)>m_fMinDis)
                        return false;
                  
                    return true;
                }, targeList);
                // Any match stops the movement for good, since nothing in Update sets a non-zero
                // speed again.
                if (targeList.Count > 0)
                {
                    m_vSpeed = UnityEngine.Vector3.zero;
                }
                targeList.Clear();
                #endregion
                return EBehaviourState.Running;
            }
            // A disabled action, or one without a context, reports Break instead of Running.
            return EBehaviourState.Break;
        }

        protected override bool Enable
        {
            get { return base.Enable; }
            set
            {
                base.Enable = value;
                // Disabling always sets invincibility and requests removal; both Exit and the
                // timeout in Update reach this path.
                if (!Enable)
                {
                    Context.SetState(CharactorStateDefine.STATE_INVINCIBLE, true);
                    AbnormalManager.GetInstance().RequestDelAbnormal(Context, this);
                }
            }
        }

        public override void Exit()
        {
            base.Exit();
            // The guard skips the disable when Update already ended the action, so the server
            // message is sent only when Exit cuts short an action that is still running.
            if (Enable)
            {
                Enable = false;
                if (Context != null)
                {
                    // The notification goes out when the actor is the main hero or is owned by it,
                    // and carries the actor's team and AI type.
                    if (Context.InstanceID == xGameUtility.TSingleton<LevelInfoManager>.GetInstance().GetMainHeroID()
                        || Context.OwnerID == xGameUtility.TSingleton<LevelInfoManager>.GetInstance().GetMainHeroID())
                    {
                        xGameUtility.TSingleton<NetManager>.GetInstance().SendToServerCombatProtcol(CProtcolDefine.GAME_EVEN_NSTR_LEVEL_GiddyHero, null, Context.TeamID, (int)Context.AIType);
                    }
                }
            }
        }

        public override bool Enter(LevelUtility.AddAbnormalArgs e)
        {
            if (!base.Enter(e))
            {
                return false;
            }

            bool bGiddyState = true;
            // GetState must assign its out parameter, so the initial true is always overwritten;
            // the effect is refused unless the actor is already in the hold state.
            Context.GetState(CharactorStateDefine.STATE_HOLD, out bGiddyState);
            if (!bGiddyState)
            {
                return false;
            }
            var args = e;
            if (args == null)
            {
                return false;
            }
            if (args.instEffect != xGameData.SkillEffect.SkillEffectDataDefine.EInstEffectType.TargetLocMove)
            {
                return false;
            }

            if (!Context.IsPhysics())
            {
                return false;
            }
            // The reset must come first because it zeroes abm and m_vSpeed, which the following
            // lines set again.
            _ResetMove();
            m_lastPos = Context.transform.position;
           
            // The speed is applied to the full displacement, so a farther target gives a
            // proportionally faster velocity.
            m_vSpeed = _ComputeArrivalVelocity(args.Speed, args.targetLoc, Context.transform.position);
            
            // fMaxTime arrives in milliseconds, so 1500 becomes a budget of 1.5 s.
            abm = args.fMaxTime/1000f;
            
            // Straight-line distance from the start point; Update compares the travelled distance
            // against this cap.
            m_fMaxMoveDist = Vector3.Distance(args.targetLoc, Context.transform.position);

            if (args.animName != string.Empty)
            {
                if (Context.animation != null)
                {
                
                    Context.animation.CrossFade(args.animName);
                }
            }
            else if (xGameUtility.TSingleton<AbnormalManager>.GetInstance().GetAbnormalSkillIsInterrupt(Context.staticData.RoleID, Context.GetController<TCharactorFSMController<DynamicCharactor>>().CurrentState, (int)args.instEffect))
            {
                // This branch runs only when no animation name is given and AbnormalManager
                // reports the role's current state as interruptible for this effect. It asks the
                // level to switch the actor to the normal stand action, plays the fallback clip
                // and clears invincibility.
                LevelUtility.ChangeActionArgs changeActionEvetn = TEventArgs<LevelUtility.ChangeActionArgs>.AutoCreate();
                changeActionEvetn.actionStatus = (int)EActionState.ACTION_NORAML_STAND;
                xGameUtility.TSingleton<LevelEventManager>.GetInstance().RaiseEvent(LevelEventDefine.ELE_ACTOR_EVENT_REQ_CHANGE_ACTION, Context, changeActionEvetn);
                if (m_strAnimName != string.Empty)
                {
                    if (null != Context.animation)
                    {
                        Context.animation.CrossFade(m_strAnimName);
                    }
                }

                Context.SetState(CharactorStateDefine.STATE_INVINCIBLE, false);
            }
            Enable = true;
            return true;
        }

        public override void SetParam()
        {

        }

        #region Helper
        //计算到达速度
        private Vector3 _ComputeArrivalVelocity(float speed, Vector3 target, Vector3 position)
        {

            // The direction keeps its full length, so the result scales with distance: a target 4
            // units away with speed 2 gives 8 units per second and is reached after 0.5 s, that
            // is, 1/speed seconds if nothing stops the mover.
            Vector3 newDir = target - position;
            Vector3 resultSpeed = newDir * speed;
            return resultSpeed;
        }

        private void _ResetMove()
        {
            // Clears any physics velocity so only the transform translation in Update moves the
            // actor during the effect.
            Context.SetVelocity(Vector3.zero);
            m_vSpeed = UnityEngine.Vector3.zero;
            m_fTotalMoveDist = 0f;
            abm = 0f;
        }
        #endregion
    }
}
