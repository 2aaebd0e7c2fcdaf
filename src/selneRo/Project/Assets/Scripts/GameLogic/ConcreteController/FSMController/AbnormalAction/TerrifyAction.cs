/*
 * Runs the fear state, in which the actor is made to run by itself for a set time, either along
 * its facing or relative to another actor. Enter checks the pull state, the effect type and
 * physics, then works out speed and direction. It takes action and move control away and enables
 * the action. Update counts the time down, steers and moves the actor, and keeps the run animation
 * playing. Clearing Enable gives control back and asks the AbnormalManager to remove the action.
 * SetParam can shorten the remaining time afterward.
 */
using UnityEngine;
using System;
using selneRo;
using xGameData;
using xGameData.SkillEffect;
using static xGameData.SkillEffect.SkillEffectDataDefine;
using xGameData.Charactor;
using xGameUtility;
using xGameUtility.Helper;
using xGameEngine;
using xGameEngine.Charactor;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
using selneRo.Project.Assets.Scripts.LevelScript;
using selneRo.Project.Assets.Scripts.LevelScript.Actor;
using selneRo.Project.Assets.Scripts.LevelScript.Actor.ActionFSM;
using selneRo.Project.Assets.Scripts.LevelScript.LevelConfig;
using selneRo.Project.Assets.Scripts.LevelScript.LevelUtility;
using selneRo.Project.Assets.Scripts.GameLogic.Skill;
using selneRo.Project.Assets.Scripts.GameLogic.Skill.SkillEffect.Invokers;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteController.FSMController;
using selneRo.Project.Assets.Scripts.GameLogic.Helper;
using selneRo.Project.Assets.Scripts.DataManager;
using selneRo.Project.Assets.Scripts.DataManager.Combat;
using selneRo.Project.Assets.Scripts.DataManager.CharactorData;
using EACTORROLETYPE = xGameData.Charactor.CharactorDataDefine.EACTORROLETYPE;

namespace selneRo.Project.Assets.Scripts.GameLogic.ConcreteController.FSMController.AbnormalAction
{
    internal class TerrifyAction : AbnormalActionBase
    {
        /// <summary>
        /// Value1 from the args. Types 2 and 4 reverse the starting direction, and types 3 and 4
        /// steer relative to m_TargetActor every frame.
        /// </summary>
        protected int m_rotatetype;

        protected Vector3 m_vSpeed = new Vector3();
        private float m_speed;
        private DynamicCharactor m_TargetActor;
        /// <summary>
        /// Update replays this animation whenever it is not playing; Enter may replace it with the
        /// role's battle-run animation.
        /// </summary>
        private string m_strAnimName = "run";

        public TerrifyAction()
        {
        }

        public override void SetContext(DynamicCharactor context)
        {
            if (null != Context)
            {
            }

            base.SetContext(context);

            if (null != Context)
            {
            }
        }

        public override void Dispose()
        {
            m_TargetActor = null;
            base.Dispose();
        }

        /// <summary>
        /// Returns Break when disabled or without context, and Finished on the frame time runs out
        /// or the actor dies. Otherwise it returns Running.
        /// </summary>
        public override EBehaviourState Update(float fElpaseTime)
        {
            if (Enable && null != Context)
            {
                abm -= fElpaseTime;
                if (_CheckFinished() || !Context.Alive.Value)
                {
                    Enable = false;

                    return EBehaviourState.Finished;
                }
                // Type 3 runs toward the target and type 4 away from it, recomputed from current
                // positions each frame. Types 1 and 2 keep the direction set in Enter.
                if (m_rotatetype == 3)
                {
                    m_vSpeed = _ComputeArrivalVelocityS(Context.transform.position, m_TargetActor.transform.position, m_speed);

                }
                else if (m_rotatetype == 4)
                {
                    m_vSpeed = -_ComputeArrivalVelocityS(Context.transform.position, m_TargetActor.transform.position, m_speed);
                }

                Vector3 vSpeed = m_vSpeed;
                // Facing uses only the horizontal part of the velocity. It is skipped for a zero
                // vector, which occurs within 0.6 units of the target.
                vSpeed.y = 0;
                if (vSpeed != Vector3.zero)
                {
                    Context.RotateMove(Quaternion.LookRotation(vSpeed), true);
                }
                // Velocity is cleared and the step is applied through Move, so only m_vSpeed moves
                // the actor.
                if (Context.IsPhysics())
                {
                    Context.SetVelocity(Vector3.zero);
                    Context.Move(m_vSpeed * fElpaseTime);
                }

                if (null != Context.curanimation && m_strAnimName != string.Empty && !Context.curanimation.IsPlaying(m_strAnimName) &&
                    Context.GetController<TCharactorFSMController<DynamicCharactor>>().CurrentState < 32)
                {
                    Context.curanimation.CrossFade(m_strAnimName);
                    Context.SetState(EVENT_SUBTYPE.EVSB_MOVEMENT, false); //移动
                }

                return EBehaviourState.Running;
            }

            return EBehaviourState.Break;
        }

        protected override bool Enable
        {
            get
            {
                return base.Enable;
            }
            set
            {
                base.Enable = value;
                // Setting false clears velocity and restores the action control and movement
                // states. MoveControl is given back to every role except AREA.
                if (!Enable)
                {
                    Context.SetVelocity(Vector3.zero);
                    Context.SetState(EVENT_SUBTYPE.EVSB_ACTION_CONTROL, true);
                    Context.SetState(EVENT_SUBTYPE.EVSB_MOVEMENT, true); //移动
                    if (null != Context.staticData && Context.staticData.RoleType != EACTORROLETYPE.AREA)
                    {
                        Context.MoveControl.Value = true;
                    }
                    TSingleton<AbnormalManager>.GetInstance().RequestDelAbnormal(Context, this);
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
            if (!base.Enter(e))
            {
                return false;
            }

            bool bResult = true;
            // Enter fails when EVSB_BEPULL reads false.
            Context.GetState(EVENT_SUBTYPE.EVSB_BEPULL, out bResult);
            if (!bResult)
            {
                return false;
            }

            AddAbnormalArgs args = e as AddAbnormalArgs;
            if (null == args)
            {
                return false;
            }
            //判断是否是队自己有效类型的buffer
            if (args.buffEffect != EBuffEffectType.BUFF_EFFECT_TERRIFY)
            {
                return false;
            }
            if (!Context.IsPhysics())
            {
                return false;
            }


            _ResetMove();
            if (TSingleton<CombatDataRemoteManager>.GetInstance().comBatModel == CombatModel.PVP)
            {
                if (Context.staticData.RoleType != EACTORROLETYPE.AREA && Context.staticData.RoleType != EACTORROLETYPE.PLAYER)
                {
                }
            }

            int buffEfID = 0;
            // Bonus speed from EVSB_FEARRES_SPEED, or zero when absent.
            if (!Context.DynamicData.GetValue(EVENT_SUBTYPE.EVSB_FEARRES_SPEED, out buffEfID))
            {
                buffEfID = 0;
            }
            abm = args.fMaxTime;
            m_rotatetype = args.Value1;    //1为远离旋转，2为接近旋转，//3为接近反方向，//4为远离反方向
            // A Value2 of 1 uses args.Speed alone; any other value adds the bonus. Example: bonus
            // 50 and Speed 300 give 350, a velocity of length 3.5.
            if (args.Value2 == 1)
            {
                m_speed = args.Speed;
            }
            else if (args.Value2 == 2)
            {
                m_speed = buffEfID + args.Speed;
            }
            else
            {
                m_speed = buffEfID + args.Speed;
            }

            // This gives a vector along the current facing, scaled by the speed in hundredths
            // of a unit.
            m_vSpeed = _ComputeArrivalVelocity(Context.transform.position, m_speed);
            m_TargetActor = DynamicCharactorMgr.GetInstance().FindCharactor(args.targetintance);
            // Target-relative types need the lookup to find an actor. Without one, Enter fails
            // before any control or animation change.
            if (m_rotatetype > 2 && m_TargetActor == null)
            {
                return false;
            }

            // The action change to status 0 and the battle-run animation happen only when the
            // AbnormalManager reports the current FSM state as interruptible for this role.
            ChangeActionArgs Templeargs1;

            //做技能动作
            if (args.animName != string.Empty && Context.curanimation != null &&
                TSingleton<AbnormalManager>.GetInstance().GetAbnormalSkillIsInterrupt(Context.staticData.RoleID, Context.GetController<TCharactorFSMController<DynamicCharactor>>().CurrentState, 6) == true)
            {
                Templeargs1 = TEventArgs<ChangeActionArgs>.AutoCreate();
                Templeargs1.actionStatus = 0;
                TSingleton<LevelEventManager>.GetInstance().RaiseEvent(LevelEventDefine.ELE_ACTOR_EVENT_REQ_CHANGE_ACTION, Context, Templeargs1);

                m_strAnimName = TSingleton<CharactorAnimationDataMgr>.GetInstance().GetAnimationName(Context.staticData.RoleID, CharactorAnimType.AnimBattleRun, Context.AnimationIndex.Value);
                if (!Context.curanimation.IsPlaying(m_strAnimName))
                {
                    Context.curanimation.CrossFade(m_strAnimName);
                }
                Context.SetState(EVENT_SUBTYPE.EVSB_MOVEMENT, false);
            }

            if (m_rotatetype == 1)
            {

            }
            else if (m_rotatetype == 2)
            {
                m_vSpeed = -m_vSpeed;
            }
            else if (m_rotatetype == 3)
            {

            }
            else if (m_rotatetype == 4)
            {
                m_vSpeed = -m_vSpeed;
            }

            Vector3 vSpeed = m_vSpeed;
            vSpeed.y = 0;
            // The first facing follows the adjusted direction, using only its horizontal part.
            Context.RotateMove(Quaternion.LookRotation(vSpeed), true);
            Context.SetVelocity(Vector3.zero);
            Context.SetState(EVENT_SUBTYPE.EVSB_ACTION_CONTROL, false);
            Context.MoveControl.Value = false;

            Enable = true;

            return true;
        }
        /// <summary>
        /// Shortens the remaining time by the percentage in EVSB_TSRLETCD, never going below 0.1.
        /// Example: 4 with 25 gives 3; a value of 100 or more gives 0.1.
        /// </summary>
        public override void SetParam()
        {
            if (!CharactorHelper.IsValid(Context))
            {
                return;
            }

            int buffEfID = 0;
            Context.DynamicData.GetValue(EVENT_SUBTYPE.EVSB_TSRLETCD, out buffEfID);
            abm = Mathf.Max((100 - buffEfID) / 100f * abm, 0.1f);
        }

        private Vector3 _ComputeArrivalVelocity(Vector3 position, float speed)
        {
            Vector3 desired_velocity = Context.transform.forward.normalized;
            desired_velocity = desired_velocity * speed / 100f;
            return desired_velocity;
        }

        /// <summary>
        /// Returns a horizontal velocity toward targetpostion with length speed/100, or zero within
        /// 0.6 units. Example: speed 350 gives length 3.5 at any distance beyond 0.6.
        /// </summary>
        private Vector3 _ComputeArrivalVelocityS(Vector3 position, Vector3 targetpostion, float speed)
        {
            Vector3 desired_velocity = targetpostion - position;
            desired_velocity.y = 0;
            if (desired_velocity.magnitude < 0.6)
            {
                return Vector3.zero;
            }

            desired_velocity.Normalize();
            desired_velocity = desired_velocity * speed / 100f;
            return desired_velocity;
        }

        /// <summary>
        /// Clears velocity, direction and time before Enter works them out again.
        /// </summary>
        private void _ResetMove()
        {
            Context.SetVelocity(Vector3.zero);
            m_vSpeed = Vector3.zero;
            abm = 0f;
        }

        private bool _CheckFinished()
        {
            if (abm > 0f)
            {
                return false;
            }
            return true;
        }
    }
}
