/*
 * Runs the hit-fly abnormal state on a physics-driven actor. Enter validates the AddAbnormalArgs,
 * derives a velocity toward targetLoc, switches the actor to the "Ignore_Physics" layer and
 * subscribes to action-change events. Update then moves the actor out along that velocity until
 * half of MaxDistance is covered, holds it for Value1 milliseconds and moves it back, or instead
 * pins its height at 2 when Value2 is positive. Travelled distance and the abm countdown both end
 * the action. Setting Enable to false, from Update or Exit, restores the layer, drops the actor to
 * height 0, unsubscribes and asks AbnormalManager to remove the action. The stand clip is
 * cross-faded only when AbnormalManager reports that the current FSM state can be interrupted by
 * hit-fly.
 */
namespace selneRo.Project.Assets.Scripts.GameLogic.ConcreteController.FSMController.AbnormalAction
{
    using System;
    using ConcreteCharactor;
    using DataManager;
    using DataManager.CharactorData;
    using DataManager.Combat;
    using GameLogic.GameStrategy.Combat;
    using LevelScript;
    using LevelScript.LevelUtility;
    using UnityEngine;
    using xGameData.Animation;
    using xGameData.Charactor;
    using xGameData.SkillEffect;
    using xGameUtility;

    internal class HitflyAction : AbnormalActionBase
    {
        /// <summary>
        /// State id passed to Context.SetState as false in Enter and set back to true when the
        /// action is disabled.
        /// </summary>
        private const int c_iHitFlyMoveState = 3026;
        /// <summary>
        /// FSM state in which _OnActionStateChanged leaves the running animation alone.
        /// </summary>
        private const int c_iKeepAnimationState = 33;

        /// <summary>
        /// Unit direction from the start position toward targetLoc, times Speed; Update adds it on
        /// the outward leg and subtracts it on the way back.
        /// </summary>
        protected Vector3 m_vSpeed;
        protected Vector3 m_startPos;
        /// <summary>
        /// Position at the previous Update; the gap to the current position is added to
        /// m_fTotalMoveDist, so outward and return travel both count.
        /// </summary>
        protected Vector3 m_lastPos;
        protected Vector3 m_vMoveDest;
        protected float m_fTotalMoveDist;
        /// <summary>
        /// MaxDistance from the args; the outward leg turns once the total passes half of it, and
        /// the action ends once the total exceeds it.
        /// </summary>
        protected float m_fMaxMoveDist;
        protected float m_fMinDis = 1.2f;
        /// <summary>
        /// Value2 from the args: any positive value pins the actor at height 2 instead of moving
        /// it, and 1 also stops the animation in Enter.
        /// </summary>
        private int m_fPosType;
        /// <summary>
        /// Hover time in seconds (Value1 / 1000), counted down only after the turning point has
        /// been passed.
        /// </summary>
        private float m_keepflytime;
        /// <summary>
        /// Once set, outward movement stops for the rest of the action; Enter clears it after
        /// enabling.
        /// </summary>
        private bool m_Ishighest;
        /// <summary>
        /// Layer read in Enter before the switch to "Ignore_Physics", and written back when the
        /// action is disabled.
        /// </summary>
        private int m_Layer;
        private string m_strAnimName = "stand";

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

        public override EBehaviourState Update(float fElpaseTime)
        {
            if (Enable && Context != null)
            {
                abm -= fElpaseTime;

                // Height is forced to 2 every frame and m_fTotalMoveDist never grows, so for a
                // non-negative MaxDistance only abm running below zero ends the action.
                if (m_fPosType > 0)
                {
                    Context.transform.position = new Vector3(Context.transform.position.x, 2f, Context.transform.position.z);
                }
                else
                {
                    // The test reads the total from earlier frames, e.g. MaxDistance 4, speed 8,
                    // 0.1 s frames: outward steps of 0.8 reach 2.4 before it trips, then after the
                    // hover each return step adds 0.8 until the total passes 4.
                    if (m_fTotalMoveDist > m_fMaxMoveDist / 2)
                    {
                        m_Ishighest = true;
                        m_keepflytime -= fElpaseTime;
                        // Position does not change while hovering, so the total stays put until
                        // the hover time is used up.
                        if (m_keepflytime <= float.Epsilon)
                        {
                            Context.transform.position -= m_vSpeed * fElpaseTime;
                        }
                    }
                    else if (!m_Ishighest)
                    {
                        Context.transform.position += m_vSpeed * fElpaseTime;
                    }

                    m_fTotalMoveDist += Vector3.Distance(m_lastPos, Context.transform.position);
                    m_lastPos = Context.transform.position;
                }

                // This runs on every frame once the distance is reached, until _CheckFinished ends
                // the action, so the stand clip keeps being requested.
                if (m_fMaxMoveDist <= m_fTotalMoveDist)
                {
                    if (Context.animation != null && !Context.animation.IsPlaying(m_strAnimName))
                    {
                        if (xGameUtility.TSingleton<AbnormalManager>.GetInstance().GetAbnormalSkillIsInterrupt(Context.staticData.RoleID,
                                                                                               Context.GetController<TCharactorFSMController<DynamicCharactor>>().CurrentState,
                                                                                               (int) EActorState.ACTORSTATE_ABNORMAL_HIT_FLY))
                        {
                            Context.animation.CrossFade(m_strAnimName);
                        }
                    }
                    _TimeSet();
                }

                // Ends when abm drops below zero or the total strictly exceeds MaxDistance; a
                // total exactly equal to it still runs another frame.
                if (_CheckFinished())
                {
                    Enable = false;
                    return EBehaviourState.Finished;
                }
                else
                {
                    return EBehaviourState.Running;
                }
            }

            return EBehaviourState.Break;
        }

        protected override bool Enable
        {
            get
            {
                return base.Enable;
            }

            // Side effects happen only on a false value; Exit checks Enable first, so cleanup runs
            // once even after Update has already finished the action.
            set
            {
                base.Enable = value;
                if (!Enable)
                {
                    Context.ImplGameObjectFunction(gameObject => { gameObject.layer = m_Layer; });

                    //fix位置
                    Context.transform.position = _GetPostion(Context.transform.position);
                    Context.SetState(c_iHitFlyMoveState, true);

                    // Undoes the single listener that each successful Enter adds.
                    xGameUtility.TSingleton<LevelEventManager>.GetInstance().RemoveEventListener(LevelEventDefine.ELE_ACTOR_EVENT_CHANGE_ACTION, _OnActionStateChanged);
                    xGameUtility.TSingleton<AbnormalManager>.GetInstance().RequestDelAbnormal(Context, this);
                }
            }
        }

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
            // Every failing check returns before any state, layer or listener is touched.
            if (!base.Enter(e))
            {
                return false;
            }

            bool b = true;
            // Enter is refused when the Invincible state flag reads false.
            Context.GetState((int) _EActorState.Invincible, out b);
            if (!b)
            {
                return false;
            }

            AddAbnormalArgs buffEffectArgs = e;
            if (buffEffectArgs == null)
            {
                return false;
            }
            // Only the hit-fly instant effect is handled; other args are rejected.
            if (buffEffectArgs.instEffect != SkillEffectDataDefine.EInstEffectType.InstEffect_HitFly)
            {
                return false;
            }
            if (!Context.IsPhysics())
            {
                //非物理移动对象不处理击飞
                return false;
            }
            m_strAnimName = xGameUtility.TSingleton<CharactorAnimationDataMgr>.GetInstance().GetAnimationName(Context.staticData.RoleID, CharactorAnimType.AnimStand, Context.AnimationIndex.Value);

            _ResetMove();

            m_fMaxMoveDist = buffEffectArgs.MaxDistance;

            m_lastPos = Context.transform.position;
            m_startPos = m_lastPos;

            // 计算击飞速度
            m_vSpeed = _ComputeArrivalVelocity(buffEffectArgs.Speed, buffEffectArgs.targetLoc, Context.transform.position);
            // e.g. fMaxTime 0.5, MaxDistance 6, Speed 4 gives max(0.5, 1.5) = 1.5 s, at least the
            // time needed to cover the whole distance at that speed.
            abm = Mathf.Max(buffEffectArgs.fMaxTime, m_fMaxMoveDist/buffEffectArgs.Speed);

            //保持空中时间
            m_keepflytime = buffEffectArgs.Value1/1000f;
            m_fPosType = buffEffectArgs.Value2;

            // Must run before the next line, which overwrites the layer being saved.
            Context.ImplGameObjectFunction(gameObject => { m_Layer = gameObject.layer; });

            Context.ImplGameObjectFunction(gameObject => { gameObject.layer = LayerMask.NameToLayer("Ignore_Physics"); });
            if (Context.animation != null)
            {
                if (xGameUtility.TSingleton<AbnormalManager>.GetInstance().GetAbnormalSkillIsInterrupt(Context.staticData.RoleID,
                                                                                                        Context.GetController<TCharactorFSMController<DynamicCharactor>>().CurrentState,
                                                                                                        (int) EActorState.ACTORSTATE_ABNORMAL_HIT_FLY))
                {
                    // Heroes, or any actor in PVE combat, get an Idle change-action request raised
                    // before the stand clip starts.
                    if (Context.staticData.RoleType == CharactorDataDefine.EACTORROLETYPE.HERO ||
                        xGameUtility.TSingleton<CombatDataRemoteManager>.GetInstance().comBatModel == CombatModel.PVE)
                    {
                        ChangeActionArgs args = TEventArgs<ChangeActionArgs>.AutoCreate();
                        args.actionStatus = ChangeActionArgs.EActionStatus.Idle;
                        xGameUtility.TSingleton<LevelEventManager>.GetInstance().RaiseEvent(LevelEventDefine.ELE_ACTOR_EVENT_REQ_CHANGE_ACTION,
                                                                                        Context,
                                                                                        args);
                    }
                    Context.animation.CrossFade(m_strAnimName);

                    if (m_fPosType == 1)
                    {
                        Context.animation.Stop();
                    }

                    Context.SetState(c_iHitFlyMoveState, false);
                }
            }

            xGameUtility.TSingleton<LevelEventManager>.GetInstance().AddEventListener(LevelEventDefine.ELE_ACTOR_EVENT_CHANGE_ACTION, _OnActionStateChanged);

            Enable = true;
            m_Ishighest = false;
            return true;
        }

        /// <summary>
        /// Normalizing discards the distance to the target, so only the direction and Speed matter;
        /// Unity returns a zero vector when target equals position, giving no movement.
        /// </summary>
        private Vector3 _ComputeArrivalVelocity(float speed, Vector3 target, Vector3 position)
        {
            Vector3 desired = target - position;
            Vector3 result = desired.normalized*speed;
            return result;
        }

        /// <summary>
        /// Keeps x and z and sets the height to 0.
        /// </summary>
        private Vector3 _GetPostion(Vector3 Pos)
        {
            return new Vector3(Pos.x, 0, Pos.z);
        }

        private void _ResetMove()
        {
            m_vSpeed = Vector3.zero;
            m_fTotalMoveDist = 0;
            abm = 0;
            m_fPosType = 0;
        }

        private void _TimeSet()
        {
            if (Context.animation != null)
            {
                if (xGameUtility.TSingleton<AbnormalManager>.GetInstance().GetAbnormalSkillIsInterrupt(Context.staticData.RoleID,
                                                                                                        Context.GetController<TCharactorFSMController<DynamicCharactor>>().CurrentState,
                                                                                                        (int) EActorState.ACTORSTATE_ABNORMAL_HIT_FLY))
                {
                    Context.animation.CrossFade(m_strAnimName);
                }
            }
        }

        /// <summary>
        /// Re-applies the stand clip after an action change on this actor, unless its state is at
        /// or below ACTORSTATE_ABNORMAL_HIT, the args are not ChangeActionArgs, or it is in
        /// c_iKeepAnimationState.
        /// </summary>
        protected void _OnActionStateChanged(object sender, EventArgs e)
        {
            DynamicCharactor charactor = sender as DynamicCharactor;
            if (charactor == null || charactor != Context)
            {
                return;
            }

            if (Context.GetController<TCharactorFSMController<DynamicCharactor>>().CurrentState <=
                (byte) EActorState.ACTORSTATE_ABNORMAL_HIT)
            {
                return;
            }

            ChangeActionArgs args = e as ChangeActionArgs;
            if (args == null)
            {
                return;
            }

            if (Context.animation != null && Context.GetController<TCharactorFSMController<DynamicCharactor>>().CurrentState != c_iKeepAnimationState)
            {
                Context.animation.CrossFade(m_strAnimName);
            }
        }

        private bool _CheckFinished()
        {
            if (abm < 0)
            {
                return true;
            }
            if (m_fTotalMoveDist > m_fMaxMoveDist)
            {
                return true;
            }
            return false;
        }
    }
}
