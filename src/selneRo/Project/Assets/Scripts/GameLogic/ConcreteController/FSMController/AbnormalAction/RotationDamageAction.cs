/*
 * Drives the rotation-damage abnormal state, in which the actor plays the three-part attack3
 * animation for fMaxTime seconds with gravity off and on the "Ignore_Physics" layer. Update counts
 * the remaining time down and steps the clip from attack3_1 through attack3_2 to attack3_3 by
 * elapsed and remaining time. FixUpdate raises a collision event whenever an enemy hero or monster
 * is in close range. Damage is requested from animation key events: a Common key with action 1
 * hits living enemies within MaxDistance, and Effect keys start an effect whose looping instances
 * are kept for removal. Disabling restores layer and gravity, removes those effects and asks
 * AbnormalManager to drop the action.
 */
namespace selneRo.Project.Assets.Scripts.GameLogic.ConcreteController.FSMController.AbnormalAction
{
    using ConcreteCharactor;
    using DataManager;
    using xGameUtility;
    using xGameUtility.Helper;
    using GameLogic.GameStrategy.Combat;
    using LevelScript;
    using LevelScript.LevelUtility;
    using UnityEngine;
    using xGameEngine.Charactor;
    using xGameEngine.FX;
    using xGameData;
    using xGameData.Animation;
    using xGameData.SkillEffect;
    using xGameData.Charactor;
    using LevelScript.LevelConfig;
    using System.Collections.Generic;


    internal class RotationDamageAction : AbnormalActionBase
    {


        /// <summary>
        /// Speed from the args; Enter copies it to m_CurSpeed only when the actor already has a
        /// non-zero velocity.
        /// </summary>
        protected float m_vSpeed;
        protected float m_CurSpeed;
        /// <summary>
        /// Remaining time, counted down by Update from fMaxTime; the action is finished once it is
        /// zero or less.
        /// </summary>
        protected float m_fTotalTimer;
        protected float m_angle;
        /// <summary>
        /// MaxDistance from the args, used as the range when a key event deals damage.
        /// </summary>
        protected float m_Distance;
        /// <summary>
        /// Animation phase: 1 for attack3_1 (started by SetContext), 2 and 3 requested through
        /// _cross; Update keeps incrementing it during the last phase, so values above 3 mean no
        /// further clip change.
        /// </summary>
        protected int m_Anim = 1;
        protected int m_damage;

        /// <summary>
        /// Effects that PlayEffect reported with leftTime -1; they are removed on disable and on
        /// Dispose.
        /// </summary>
        protected List<FXActor> m_listLoopEffect = new List<FXActor>();
        /// <summary>
        /// Scratch list shared by FixUpdate and _OnCDTime; each clears it before filling it.
        /// </summary>
        private List<DynamicCharactor> m_targetList = new List<DynamicCharactor>();

        protected int m_Layer;

        /// <summary>
        /// Value1 from the args, reported as iSourceID on each damage request.
        /// </summary>
        protected int m_iSourceID;
        /// <summary>
        /// Lets only the first Effect key play an effect; it is reset only in SetContext.
        /// </summary>
        private bool Isplay = false;
        /// <summary>
        /// Last phase _cross cross-faded, so each clip is requested once instead of every frame.
        /// </summary>
        private int anims = 0;
        private FXActor actorfx = null;

        /// <summary>
        /// Key-event handlers are moved from the old context to the new one for attack3_1 to
        /// attack3_3, skipping clips the animation does not have.
        /// </summary>
        public override void SetContext(DynamicCharactor context)
        {
            if (Context != null)
            {
                string actioname = "attack3";
                if (Context.animation != null)
                {
                    for (int i = 1; i < 4; i++)
                    {
                        string clipName = actioname + "_" + i;
                        if(Context.animation.HasAnimation(clipName))
                        {
                            Context.animation.UnregisterKeyEvent(clipName, _OnAnimKeyEvent);
                        }
                       
                    }
                }

            }

            base.SetContext(context);
            if (Context != null)
            {
                string actioname = "attack3";
                if (Context.animation != null)
                {
                    for (int i = 1; i < 4; i++)
                    {
                        string clipName = actioname + "_" + i;
                        if (Context.animation.HasAnimation(clipName))
                        {
                            Context.animation.RegisterKeyEvent(clipName, _OnAnimKeyEvent);
                        }
                    }
                    // Starts the first clip here, because Update only ever requests phases 2 and
                    // 3.
                    Context.animation.CrossFade("attack3_1");
                }
                Isplay = false;
            }
        }

        public override void Dispose()
        {
            m_targetList.Clear();

            _ClearLoopEffect();

            base.Dispose();
        }

        public override void FixUpdate(float fElapseTime)
        {
            if (!Enable || Context == null)
            {
                return;
            }

            // Scanning happens only for physics actors while time remains.
            if (Context.IsPhysics() && !_CheckFinished())
            {
                m_targetList.Clear();

                // 循环攻击敌人
                DynamicCharactorMgr.GetInstance().GetActorByFilterFun((DynamicCharactor actor) =>
                                                                      {
                                                                          if (!actor.Alive.Value)
                                                                          {
                                                                              return false;
                                                                          }
                                                                          if (actor.staticData.RoleType != CharactorDataDefine.EACTORROLETYPE.HERO &&
                                                                              actor.staticData.RoleType != CharactorDataDefine.EACTORROLETYPE.MONSTER)
                                                                          {
                                                                              return false;
                                                                          }
                                                                          if (actor.TeamID == Context.TeamID)
                                                                          {
                                                                              return false;
                                                                          }
                                                                          if (!xGameObjectUtility.DistanceInScopeWithBound(Context.transform.position,
                                                                                                                       Context.colliderRaidus,
                                                                                                                       actor.transform.position,
                                                                                                                       actor.colliderRaidus, 1.2f))
                                                                          {
                                                                              return false;
                                                                          }
                                                                          return true;
                                                                      }, m_targetList);
                // One collision-enter event with null args is raised per fixed step, however many
                // enemies matched.
                if (m_targetList.Count > 0)
                {
                    xGameUtility.TSingleton<LevelEventManager>.GetInstance().RaiseEvent(LevelEventDefine.ELE_ACTOR_EVENT_COLLSION_ENTER,
                                                                                        Context,
                                                                                        null);

                }
                m_targetList.Clear();
            }
        }

        public override EBehaviourState Update(float fElpaseTime)
        {
            if (!Enable || Context == null)
            {
                // A disabled or context-less action reports Running rather than Break.
                return EBehaviourState.Running;
            }
            m_fTotalTimer -= fElpaseTime;

            // Ends on timeout, or as soon as the actor dies.
            if (_CheckFinished() || !Context.Alive.Value)
            {
                Enable = false;
                return EBehaviourState.Finished;
            }
            if (null == Context.animation)
            {
                return EBehaviourState.Running;
            }
            // abm keeps the fMaxTime set in Enter, so abm - m_fTotalTimer is the elapsed time;
            // e.g. fMaxTime 3 with clips of 0.5, 1 and 0.5 s gives phase 2 from 0.5 s elapsed
            // until 0.5 s remain.
            if (((abm - m_fTotalTimer) >= Context.animation.GetAnimationLength("attack3_1")) && (m_fTotalTimer > Context.animation.GetAnimationLength("attack3_3")))
            {
                m_Anim = 2;
            }
            // Runs every frame in the last stretch, so the first such frame moves phase 2 to 3; if
            // the phase-2 window was skipped, 1 becomes 2 and then 3 over two frames.
            if (m_fTotalTimer <= Context.animation.GetAnimationLength("attack3_3"))
            {
                m_Anim++;
            }
            if (m_Anim <= 3 && m_Anim > 1)
            {
                _cross(m_Anim);
            }
            return EBehaviourState.Running;
        }

        /// <summary>
        /// Dispatches key events from the attack3 clips registered in SetContext.
        /// </summary>
        protected virtual void _OnAnimKeyEvent(AnimationKeyInfo keyInfo)
        {
            // 区分事件
            if (keyInfo.KeyType == AnimationKeyDefine.KeyType.AnimKeyType_Common)
            {
                // KeyAction 1 on a Common key triggers one damage pass.
                if (keyInfo.KeyAction == 1)
                {
                    _OnCDTime();
                }
            }
            else if (keyInfo.KeyType == AnimationKeyDefine.KeyType.AnimKeyType_Audio)
            {
                Context.PlayAudio(keyInfo.KeyAction);
            }
            else if (keyInfo.KeyType == AnimationKeyDefine.KeyType.AnimKeyType_Effect)
            {
                if (Context == null || Context.transform == null)
                {
                    return;
                }
                else
                {
                    if (Isplay == false)
                    {
                        Isplay = true;
                        // 播放动画音效
                        FXParam param = TPoolClass<FXParam>.AutoCreate();
                        param.targetTrans = Context.transform;
                        param.audioSource = Context.audio;
                        param.iQuality = (int)TSingleton<QualityManager>.GetInstance().QualitySetter;
                        //onAttachToParent must init to notify actor to fix parent to effect.
                        param.onAttachToParent = Context.GetAttachSfxHandler();
                        param.TargetType = (int)Context.staticData.RoleType;
                        param.teamId = Context.TeamID;
                        param.skinId = Context.SkinID;
                        // Overwritten by PlayEffect through the out parameter; -1 marks a looping
                        // effect.
                        float leftTime = 1f;
                        param.IsMian = TSingleton<LevelInfoManager>.GetInstance().GetMainHeroMasterID() == Context.OwnerID;
                        FXActor actorfx = TSingleton<FXController>.GetInstance().PlayEffect(keyInfo.KeyAction, param, out leftTime);
                        if (actorfx != null && leftTime == -1)
                        {
                            m_listLoopEffect.Add(actorfx);
                        }
                    }

                }                

            }
        }

        /// <summary>
        /// Values outside 1 to 3 still update anims but start no clip.
        /// </summary>
        private void _cross(int value)
        {
            if (anims == value)
            {
                return;
            }
            if (null == Context.animation)
            {
                return;
            }
            anims = value;
            if (value == 1)
            {
                Context.animation.CrossFade("attack3_1");
            }
            else if (value == 2)
            {
                Context.animation.CrossFade("attack3_2");
            }
            else if (value == 3)
            {
                Context.animation.CrossFade("attack3_3");
            }
            else
            {
                return;
            }
        }

        protected override bool Enable
        {
            get
            {
                return base.Enable;
            }
            set
            {
                // On false: effects are removed, layer and gravity restored, and removal
                // requested. On true: an input-control event with Enable set is raised for this
                // actor.
                base.Enable = value;
                if (!Enable)
                {
                    _ClearLoopEffect();

                    if (actorfx != null)
                    {
                        TSingleton<FXController>.GetInstance().RemoveLoopEffect(actorfx);
                    }

                    Context.ImplGameObjectFunction(gameObject => { gameObject.layer = m_Layer; });
                    Context.EnableGravity(true);

                    xGameUtility.TSingleton<AbnormalManager>.GetInstance().RequestDelAbnormal(Context, this);
                }
                else
                {
                    //UpadteByAIAction 跳过摇杆 控制
                    InputControllEvent arg = TEventArgs<InputControllEvent>.AutoCreate();
                    arg.Enable = true;
                    TSingleton<LevelEventManager>.GetInstance().RaiseEvent(LevelEventDefine.ELE_ACTOR_INPUT_CONTEOLL, Context, arg);

                }
            }
        }

        private void _ClearLoopEffect()
        {
            for (int i = 0; i < m_listLoopEffect.Count; i++)
            {
                TSingleton<FXController>.GetInstance().RemoveLoopEffect(m_listLoopEffect[i]);
            }
            m_listLoopEffect.Clear();
        }

        /// <summary>
        /// Unlike FixUpdate, dead actors pass the filter and are skipped in the loop, and the range
        /// is m_Distance rather than 1.2.
        /// </summary>
        private void _OnCDTime()
        {
            if (Context == null)
            {
                return;
            }

            m_targetList.Clear();

            // 循环攻击敌人
            DynamicCharactorMgr.GetInstance().GetActorByFilterFun((DynamicCharactor actor) =>
            {
                if (actor.staticData.RoleType != CharactorDataDefine.EACTORROLETYPE.HERO &&
                    actor.staticData.RoleType != CharactorDataDefine.EACTORROLETYPE.MONSTER)
                {
                    return false;
                }
                if (actor.TeamID == Context.TeamID)
                {
                    return false;
                }
                if (!xGameObjectUtility.DistanceInScopeWithBound(Context.transform.position,
                                                                             Context.colliderRaidus,
                                                                             actor.transform.position,
                                                                             actor.colliderRaidus, m_Distance))
                {
                    return false;
                }
                return true;
            }, m_targetList);

            for (int i = 0; i < m_targetList.Count; i++)
            {
                DynamicCharactor target = m_targetList[i];

                if (!target.Alive.Value)
                {
                    continue;
                }

                DamageInfo damagEvent = TEventArgs<DamageInfo>.AutoCreate();
                damagEvent.eAttackerType = (int)Context.staticData.RoleType;
                damagEvent.iAttackID = Context.InstanceID;
                damagEvent.iAttackTeamID = Context.TeamID;
                damagEvent.eDefencerType = (int)target.staticData.RoleType;
                damagEvent.eSourceType = EDamageSourceType.EDST_SKILL;
                damagEvent.iSourceID = m_iSourceID;
                damagEvent.iDefencerTeamID = target.TeamID;
                damagEvent.iDefencerID = target.InstanceID;
                // Each request carries zero as iDamage; the other fields identify attacker,
                // defender, their teams, the skill source and AP_DAMAGE.
                damagEvent.iDamage = 0;
                damagEvent.eSourceIDType = EDamageType.AP_DAMAGE;

                TSingleton<CombatStrategy>.GetInstance().RequestDamage(damagEvent);
            }
        }


        private Vector3 _ComputeArrivalVelocity(float speed, Vector3 target, Vector3 position)
        {
            Vector3 desired = target - position;
            Vector3 result = desired * speed;
            return result;
        }

        public override void Exit()
        {
            base.Exit();

            if (Enable)
            {
                Enable = false;
            }
        }
        /// <summary>
        /// Unlike the other actions, no Invincible check is made here.
        /// </summary>
        public override bool Enter(AddAbnormalArgs e)
        {
            if (!base.Enter(e))
            {
                return false;
            }

            AddAbnormalArgs buffEffectArgs = e;
            if (buffEffectArgs == null)
            {
                return false;
            }

            if (buffEffectArgs.instEffect != SkillEffectDataDefine.EInstEffectType.InstEffect_RotationDamage)
            {
                return false;
            }

            _ResetMove();

            m_fTotalTimer = buffEffectArgs.fMaxTime;
            // Kept unchanged afterwards so Update can derive elapsed time from it.
            abm = buffEffectArgs.fMaxTime;
            m_Distance = buffEffectArgs.MaxDistance;
            m_vSpeed = buffEffectArgs.Speed;
            m_iSourceID = buffEffectArgs.Value1;

            if (Context.GetVelocity() != Vector3.zero)
            {
                m_CurSpeed = m_vSpeed;
            }
            if (null != Context.animation)
            {
                // e.g. clips of 0.5, 1 and 0.5 s with fMaxTime 1.6 give AnimLength 2 and scale
                // 1.25, which is passed for attack3_1 only.
                float AnimLength = Context.animation.GetAnimationLength("attack3_1") + 
                    Context.animation.GetAnimationLength("attack3_2") + Context.animation.GetAnimationLength("attack3_3");
                if (AnimLength > buffEffectArgs.fMaxTime)
                {
                    float scale = AnimLength / buffEffectArgs.fMaxTime;
                    Context.animation.SetAnimationSpeed("attack3_1", scale);
                }
            }
            // Must run before the next line, which overwrites the layer being saved.
            Context.ImplGameObjectFunction(gameObject => { m_Layer = gameObject.layer; });
            Context.ImplGameObjectFunction(gameObject => { gameObject.layer = LayerMask.NameToLayer("Ignore_Physics"); });
            Context.EnableGravity(false);
            // Set last, so the input-control event is raised only after timers, layer and gravity
            // are set up.
            Enable = true;
            return true;
        }

        /// <summary>
        /// Puts the phase back to 1 so Update's clip stepping starts from the first clip.
        /// </summary>
        private void _ResetMove()
        {
            m_fTotalTimer = 0;
            m_vSpeed = 0;
            m_Anim = 1;
        }

        private bool _CheckFinished()
        {
            if (m_fTotalTimer > 0)
            {
                return false;
            }
            return true;
        }
    }
}
