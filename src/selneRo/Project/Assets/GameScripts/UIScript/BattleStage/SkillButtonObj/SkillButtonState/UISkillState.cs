/*
 * Skill button states for a state machine over SkillButtonOperate. ButtonState holds the button
 * context and runs remove and set callbacks when it changes. SkillButtonNormalState allows every
 * transition and only toggles m_bRunning. SkillJoyStickstate also shows a skill joystick over the
 * button's collider area on entry. While it has a context, it listens for actor deaths and clears
 * m_bRunning when a soldier dies.
 */
using System;

using xGameData.Charactor;

using xGameUtility;
using xGameUtility.TFSM;
using selneRo.Project.UIScript;
using UnityEngine;

namespace selneRo.Project.Assets.GameScripts.UIScript.BattleStage.SkillButtonObj.SkillButtonState
{
    using selneRo.Project.Assets.Scripts.LevelScript.LevelConfig;

    public abstract class ButtonState : TState<SkillButtonOperate>, IDisposable2
    {
        protected SkillButtonOperate m_curbutton = null;
        protected bool m_bRunning;

        public int Index { get; set; }

        /// <summary>
        /// The remove callback runs for the old context before the new one is stored. The set
        /// callback runs even when the new context is null, so overrides must check for null.
        /// </summary>
        public void SetContext(SkillButtonOperate context)
        {
            if (m_curbutton != null)
            {
                OnRemoveContextCallback(m_curbutton);
            }

            this.m_curbutton = context;
            this.OnSetContextCallback(m_curbutton);
        }

        /// <summary>
        /// This drops the context through SetContext(null), which runs the remove callback.
        /// bShouldRecycle is not read.
        /// </summary>
        public virtual void Dispose(bool bShouldRecycle)
        {
            this.SetContext(null);
        }

        public void Clear()
        {
        }

        public virtual void Reset()
        {
        }

        public abstract bool TryChange();

        public abstract bool CanInterrupt(int iTargetIndex);

        public abstract bool CanForceInterrupt(int iTargetIndex);

        public abstract bool OnEnter();

        public abstract bool OnExit();

        public abstract int Update(float fElapseTime);

        public abstract void FixedUpdate(float fElapseTime);

        protected virtual void OnRemoveContextCallback(SkillButtonOperate context)
        {

        }

        protected virtual void OnSetContextCallback(SkillButtonOperate context)
        {

        }

    }


    public class SkillButtonNormalState : ButtonState
    {

        public SkillButtonNormalState()
        {
        }

        /// <summary>
        /// This assigns the context directly, so no set callback runs. A later SetContext still
        /// runs the remove callback on this button.
        /// </summary>
        public SkillButtonNormalState(SkillButtonOperate context)
        {
            this.m_curbutton = context;
        }

        /// <summary>
        /// The method returns true even without a context. m_bRunning is set only when one exists.
        /// </summary>
        public override bool OnEnter()
        {
            if (null == this.m_curbutton)
            {
                return true;
            }

            m_bRunning = true;

            return true;
        }

        public override bool OnExit()
        {
            m_bRunning = false;

            return true;
        }

        public override bool TryChange()
        {
            return true;
        }

        public override bool CanInterrupt(int iTargetIndex)
        {
            return true;
        }

        public override bool CanForceInterrupt(int iTargetIndex)
        {
            return true;
        }

        /// <summary>
        /// Update always reports 0.
        /// </summary>
        public override int Update(float fElapseTime)
        {

            return 0;
        }

        public override void FixedUpdate(float fElapseTime)
        {
        }

    }

    public class SkillJoyStickstate : SkillButtonNormalState
    {

        public SkillJoyStickstate()
        {
        }

        public SkillJoyStickstate(SkillButtonOperate context)
        {
            this.m_curbutton = context;
        }

        /// <summary>
        /// Unlike the base state, entry without a context returns false.
        /// </summary>
        public override bool OnEnter()
        {
            if (null == this.m_curbutton)
            {
                return false;
            }

            m_bRunning = true;

            // The button must carry a BoxCollider. The area is its size scaled by lossyScale, for
            // example size (100,100,0) with scale 0.0025 gives (0.25,0.25,0).
            Vector3 controlArea = Vector3.Scale((this.m_curbutton.transform.collider as BoxCollider).size, this.m_curbutton.transform.lossyScale);

            selneRo.Project.UIScript.JoystickListener.ShowSkillJoy(this.m_curbutton.CurSkillModel.ID,
                this.m_curbutton.transform.position, controlArea, this.m_curbutton.joyAlign, this.m_curbutton.gameObject);

            return true;
        }

        public override bool OnExit()
        {
            m_bRunning = false;
 
            return true;
        }

        public override bool TryChange()
        {
            return true;
        }

        public override bool CanInterrupt(int iTargetIndex)
        {
            return true;
        }

        /// <summary>
        /// The dead-event listener is added only for a non-null context. OnRemoveContextCallback
        /// removes it under the same condition.
        /// </summary>
        protected override void OnSetContextCallback(SkillButtonOperate context)
        {
            base.OnSetContextCallback(context);
            if (context != null)
            {
                xGameUtility.TSingleton<selneRo.Project.Assets.Scripts.LevelScript.LevelUtility.LevelEventManager>.GetInstance().AddEventListener("level_event_actor_dead", _OnDeadEvent);
            }
        }

        protected override void OnRemoveContextCallback(SkillButtonOperate context)
        {
            if (context != null)
            {
                xGameUtility.TSingleton<selneRo.Project.Assets.Scripts.LevelScript.LevelUtility.LevelEventManager>.GetInstance().RemoveEventListener("level_event_actor_dead", _OnDeadEvent);
            }

            base.OnRemoveContextCallback(context);
        }

        /// <summary>
        /// Any soldier death that carries DeadEventArgs stops the running flag. The dead soldier is
        /// not compared with the button.
        /// </summary>
        protected void _OnDeadEvent(object sender, System.EventArgs e)
        {
            var p = sender as selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor.DynamicCharactor;
            if (p == null || p.staticData.RoleType != CharactorDataDefine.EACTORROLETYPE.EACTORROLE_SOLDIER)
                return;

            var param = e as selneRo.Project.Assets.Scripts.LevelScript.LevelUtility.DeadEventArgs;
            if (null == param)
            {
                return;
            }

            m_bRunning = false;
        }
    }
}
