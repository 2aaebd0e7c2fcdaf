/*
 * Applies a knockback to a character for a limited time and distance. Enter checks that STATE_HOLD
 * is true, that the effect is BackNodeMove and that the actor uses physics. It then fixes the
 * velocity, timer and distance limit, moves the actor to the Ignore_Physics layer with gravity
 * off, and subscribes to action changes. Each Update pushes the actor through Context.Move and
 * adds up the distance it really covered. Once the limit is reached, Update holds the actor in
 * battle-stand until the timer or the distance check ends the action. The Enable setter's disable
 * branch tears down this setup, and Exit also reports the end to the server.
 */
using xGameUtility;
using xGameData.SkillEffect;
using UnityEngine;
using selneRo.Project.Assets.Scripts.GameLogic.Helper;
using selneRo.Project.Assets.Scripts.LevelScript.LevelConfig;
using selneRo.Project.Assets.Scripts.LevelScript.LevelUtility;
using selneRo.Project.Assets.Scripts.RemoteScript;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
using selneRo.Project.Assets.Scripts.DataManager.CharactorData;
using xGameData.Charactor;
using LevelUtility = selneRo.Project.Assets.Scripts.LevelScript.LevelUtility;
namespace selneRo.Project.Assets.Scripts.GameLogic.ConcreteController.FSMController.AbnormalAction
{
    /// <summary>
    /// 击退动作
    /// </summary>
    class HitBackAction : AbnormalActionBase
    {
        /// <summary>
        /// Reset to 0 by _ResetMove on each Enter, so distance never carries over from an earlier
        /// knockback.
        /// </summary>
        protected float m_fTotalMoveDist = 0f;
        /// <summary>
        /// Compared with &gt;= in Update to start holding the actor, but with &gt; in
        /// _CheckFinished to finish, so exact equality only holds the actor.
        /// </summary>
        protected float m_fMaxMoveDist;
        protected Vector3 m_vSpeed = new Vector3();
        protected Vector3 m_lastPos = new Vector3();
        protected Vector3 m_vMoveDest = new Vector3();
        /// <summary>
        /// Not read in the code shown.
        /// </summary>
        protected float m_fMinDis = 1.2f;
        /// <summary>
        /// Holds the actor's layer from before Enter; it is 0 until the first Enter saves it.
        /// </summary>
        private int m_Layer = 0;
        /// <summary>
        /// Empty until Enter looks up the battle-stand clip; the animation calls in Update and the
        /// handler use it.
        /// </summary>
        private string m_strAnimName = string.Empty;
        /// <summary>
        ///     /构造
        /// </summary>
        public HitBackAction() { }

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
            // Breaks out at once when disabled or without a context, so Update never touches a
            // missing character.
            if (Enable && Context!=null)
            {
                // Remaining time in seconds; _CheckFinished ends the action only once this drops
                // below zero.
                abm -= fElpaseTime;

                // Unlike the pull, this goes through Context.Move, so the world can block it; then
                // distance builds more slowly and the timer ends the action.
                Context.Move(m_vSpeed * fElpaseTime);
                // Measured after Move from the real position, so a blocked push adds little or
                // nothing here.
                m_fTotalMoveDist += Vector3.Distance(m_lastPos, Context.transform.position);
                m_lastPos = Context.transform.position;
                
                // After the max distance is reached, the character is stopped and set to
                // battle-stand each frame until the action finishes.
                if(m_fMaxMoveDist<=m_fTotalMoveDist)
                {
                    // Crossfades only when battle-stand is not already playing and the manager
                    // allows an INTERVAL_HITBACK interrupt in the actor's current FSM state.
                    if (Context.animation != null && Context.animation.IsPlaying(m_strAnimName) == false&&
                        xGameUtility.TSingleton<AbnormalManager>.GetInstance().GetAbnormalSkillIsInterrupt(Context.staticData.RoleID, Context.GetController<TCharactorFSMController<DynamicCharactor>>().CurrentState,(int)EBehaviourState.INTERVAL_HITBACK))
                    {
                        Context.animation.CrossFade(m_strAnimName);
                    }
                    
                    // m_vSpeed itself is not cleared here, so Update keeps calling Move with it on
                    // each later frame.
                    _TimeSet();
                }
                #region 停止移动条件
                // Checked after the move and the hold step, so the last frame still moves the
                // actor before it finishes.
                if (_CheckFinished())
                {
                   
                    Enable = false;
                    return EBehaviourState.Finished;
                }
                #endregion
                return EBehaviourState.Running;
            }
            // Only reached when disabled or without a context.
            return EBehaviourState.Break;
        }

        protected override bool Enable
        {
            get { return base.Enable; }
            set
            {
                // The base value is set first, so the Enable getter below already reflects the new
                // value.
                base.Enable = value;
                if (!Enable)
                {
                    // Disabling undoes what Enter changed: velocity, the saved layer, gravity and
                    // the action-change listener.
                    Context.SetVelocity(Vector3.zero);
                    Context.ImplGameObjectFunction((gameObject) =>
                    {
                        gameObject.layer = m_Layer;
                    });
                    Context.EnableGravity(true);
                    xGameUtility.TSingleton<LevelEventManager>.GetInstance().RemoveEventListener(LevelEventDefine.ELE_ACTOR_EVENT_CHANGE_ACTION, _OnActionStateChanged);
                    AbnormalManager.GetInstance().RequestDelAbnormal(Context, this);
                }
            }
        }

        public override void Exit()
        {
            base.Exit();
            if (Enable)
            {
                // Setting Enable false runs the teardown before the report, and the Enable guard
                // makes a second Exit do nothing.
                Enable = false;
				if (Context != null)
				{
					if(Context.InstanceID == xGameUtility.TSingleton<LevelInfoManager>.GetInstance().GetMainHeroID()
						||Context.OwnerID == xGameUtility.TSingleton<LevelInfoManager>.GetInstance().GetMainHeroID())
					{
						// Only the main hero or its owned units report to the server.
						xGameUtility.TSingleton<NetManager>.GetInstance().SendToServerCombatProtcol(CProtcolDefine.GAME_EVEN_NSTR_LEVEL_GiddyHero, null, Context.TeamID, (int)Context.AIType);
					}
				}
            }
        }

        public override bool Enter(LevelUtility.AddAbnormalArgs e)
        {
            // Each check below returns false before any state changes, so a refused Enter leaves
            // the actor untouched.
            if(!base.Enter(e))
            {
                return false;
            }
            if (Context == null)
            {
                return false;
            }
            bool bGiddyState = true;
            // Knockback is refused when STATE_HOLD is false.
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
            if (args.instEffect != SkillEffectDataDefine.EInstEffectType.BackNodeMove)
            {
                return false;
            }
            if (!Context.IsPhysics())
            {
                return false;
            }
            // Clears velocity, speed, distance and timer before the new values are set.
            _ResetMove();
            // Battle-stand is chosen by role and animation index; it is played at the end of the
            // knockback and after interruptions.
            m_strAnimName = xGameUtility.TSingleton<CharactorAnimationDataMgr>.GetInstance().GetAnimationName(Context.staticData.RoleID, CharactorAnimType.AnimBattleStand, Context.AnimationIndex.Value);
            // Unlike the pull action, the limit comes straight from the arguments and not from the
            // gap to a target point.
            m_fMaxMoveDist = args.MaxDistance;
            m_lastPos = Context.transform.position;
            // targetLoc is used here as a direction rather than a point: velocity is targetLoc ×
            // Speed, so its length sets the real speed.
            m_vSpeed =args.targetLoc* args.Speed;
            // Seconds, not divided by 1000.
            abm = args.fMaxTime;
            // When interruption is allowed, a stand action is requested and battle-stand is
            // crossfaded right away.
            if (xGameUtility.TSingleton<AbnormalManager>.GetInstance().GetAbnormalSkillIsInterrupt(Context.staticData.RoleID, Context.GetController<TCharactorFSMController<DynamicCharactor>>().CurrentState, (int)EBehaviourState.INTERVAL_HITBACK))
            {
                LevelUtility.ChangeActionArgs changeActionEvetn = TEventArgs<LevelUtility.ChangeActionArgs>.AutoCreate();
                changeActionEvetn.actionStatus = (int)EActionState.ACTION_NORAML_STAND;
                xGameUtility.TSingleton<LevelEventManager>.GetInstance().RaiseEvent(LevelEventDefine.ELE_ACTOR_EVENT_REQ_CHANGE_ACTION, Context, changeActionEvetn);
                if (null != Context.animation)
                {
                    Context.animation.CrossFade(m_strAnimName);
                }
            }

            // The layer must be saved before the next call changes it, so the disable setter can
            // restore it.
            Context.ImplGameObjectFunction((gameObject) => 
            {
                m_Layer = gameObject.layer;
            });
            
            Context.ImplGameObjectFunction((gameObject) =>
            {
                // While being pushed, the actor is on Ignore_Physics and has gravity off.
                gameObject.layer = LayerMask.NameToLayer("Ignore_Physics");
            });
            // Matched by the RemoveEventListener call in the Enable setter, so each Enter
            // subscribes once more only after a disable.
            xGameUtility.TSingleton<LevelEventManager>.GetInstance().AddEventListener(LevelEventDefine.ELE_ACTOR_EVENT_CHANGE_ACTION, _OnActionStateChanged);
            // Gravity stays off until the setter turns it back on, so the actor follows the push
            // without falling.
            Context.EnableGravity(false);
            // Enabled last, only after every check has passed and all state is set up.
            Enable = true;
            return true;
        }

        #region Helper
        //计算到达速度
        private Vector3 _ComputeArrivalVelocity(float speed, Vector3 target, Vector3 position)
        {

            Vector3 newDir = target - position;
            Vector3 resultSpeed = newDir * speed;
            return resultSpeed;
        }

        private void _ResetMove()
        {
            Context.SetVelocity(Vector3.zero);
            m_vSpeed = Vector3.zero;
            m_fTotalMoveDist = 0f;
            abm = 0f;
        }

        /// <summary>
        /// Called every frame once the distance limit is reached; it zeroes velocity and, when
        /// interruption is allowed, crossfades battle-stand again.
        /// </summary>
        private void _TimeSet()
        {
            Context.SetVelocity(Vector3.zero);
            if (Context.animation != null&&
                xGameUtility.TSingleton<AbnormalManager>.GetInstance().GetAbnormalSkillIsInterrupt(Context.staticData.RoleID, Context.GetController<TCharactorFSMController<DynamicCharactor>>().CurrentState, (int)EBehaviourState.INTERVAL_HITBACK))
            {
                Context.animation.CrossFade(m_strAnimName);
            }
        }

        private bool _CheckFinished()
        {
            // Ends when time runs out (strictly below zero) or the travelled distance exceeds
            // MaxDistance.
            if (abm < 0f)
            {
                return true;
            }
            if (m_fTotalMoveDist > m_fMaxMoveDist)
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// Runs for action changes of every actor, so the sender check limits it to this action's
        /// context.
        /// </summary>
        protected void _OnActionStateChanged(object sender, System.EventArgs e)
        {
            var actrl = sender as DynamicCharactor;
            if (actrl == null || actrl != Context)
            {
                return;
            }
            var args = e as LevelUtility.ChangeActionArgs;
            if (args == null)
            {
                return;
            }
            // Any change to a state other than hold is answered by going back to battle-stand, so
            // other actions cannot take over the animation during the knockback.
            if (Context.animation != null && Context.GetController<TCharactorFSMController<DynamicCharactor>>().CurrentState != (int)EActionState.ACTION_NORAML_HOLD)
            {
                Context.animation.CrossFade(m_strAnimName);
            }
        }
        #endregion
    }
}
