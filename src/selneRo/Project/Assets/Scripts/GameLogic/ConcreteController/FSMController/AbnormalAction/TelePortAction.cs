/*
 * Handles the teleport abnormal state. Enter checks for the teleport effect, stops the actor, and
 * reads the distance to args.targetLoc, a height and a duration. It then sets up horizontal
 * counters and a per-time step before enabling the action. Update returns Running on every call,
 * whatever Enable is. Clearing Enable, through Exit, asks the AbnormalManager to remove the
 * action.
 */
using UnityEngine;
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

namespace selneRo.Project.Assets.Scripts.GameLogic.ConcreteController.FSMController.AbnormalAction
{
    internal class TelePortAction : AbnormalActionBase
    {
        /// <summary>
        /// Cleared when Enable is set false.
        /// </summary>
        protected AnimationState m_anim = null;
        protected float m_high;
        protected float m_distance;
        protected float x = 0.0f;
        protected float y = 0.0f;
        protected float xv = 0.0f;
        protected float lasty = 0.0f;
        protected float lastx = 0.0f;
        protected Vector3 m_vSpeed = new Vector3();

        public TelePortAction()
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
            base.Dispose();
        }

        public override EBehaviourState Update(float fElpaseTime)
        {
            if (Enable && null != Context)
            {
            }

            return EBehaviourState.Running;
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
                if (!Enable)
                {
                    m_anim = null;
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


            AddAbnormalArgs args = e as AddAbnormalArgs;
            if (null == args)
            {
                return false;
            }
            //判断是否是队自己有效类型的buffer
            if (args.instEffect != EInstEffectType.INST_EFFECT_TELEPORT)
            {
                return false;
            }

            // _ResetMove zeroes velocity and abm, so abm takes fMaxTime only after this call.
            _ResetMove();
            // Straight-line distance, height included, from the current position to targetLoc.
            m_distance = Vector3.Distance(Context.transform.position, args.targetLoc); //测量两位置距离
            // MaxDistance from the args is stored as the height.
            m_high = args.MaxDistance;
            abm = args.fMaxTime;
            // Must follow the abm assignment because _ResetSpeed divides by abm.
            _ResetSpeed();
            if (args.animName != string.Empty && Context.animation != null)
            {
                Context.animation.CrossFade(args.animName);
            }
            Enable = true;

            return true;
        }

        private void _ResetMove()
        {
            Context.SetVelocity(Vector3.zero);
            abm = 0f;
        }

        /// <summary>
        /// Starts x at minus half the distance and y at zero, saves the current x and y, and sets
        /// xv to distance over duration. Example: distance 6 over 2 gives x = -3 and xv = 3.
        /// Because this is float division, a duration of zero gives an infinite or NaN xv rather
        /// than an exception.
        /// </summary>
        private void _ResetSpeed()
        {
            x = -(m_distance / 2);
            y = 0;
            lastx = Context.transform.position.x;
            lasty = Context.transform.position.y;
            xv = m_distance / abm;
        }

        /// <summary>
        /// True once the remaining time abm is zero or below.
        /// </summary>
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
