/*
 * Controller for a skill button's state machine. Setting a context enables it, which switches to
 * Send_NormalAttack, and subscribes to joystick move-end events. Removing the context disables it
 * and unsubscribes. Update falls back to Send_NormalAttack whenever no state is current, and a
 * move end on joystick 1 also requests that state.
 */
using System;

using xGameUtility;

using xGameData.Charactor;


namespace selneRo.Project.Assets.GameScripts.UIScript.BattleStage.SkillButtonObj
{
    using selneRo.Project.Assets.Scripts.GameLogic.ConcreteController.FSMController;
    using selneRo.Project.UIScript;
    using UnityEngine;
    using selneRo.Project.Assets.Scripts.LevelScript.LevelUtility;
    using selneRo.Project.Assets.Scripts.LevelScript.LevelConfig;

    class TBSkillButtonController : TCharactorFSMController<SkillButtonOperate>
    {
        /// <summary>
        /// The base always receives false, whatever the caller passes.
        /// </summary>
        public override void Dispose(bool bShouldRecycle)
        {
            base.Dispose(false);
        }

        public override int Update(float fElpaseTime)
        {
            base.Update(fElpaseTime);

            // A negative CurrentState means no state is active. Both outcomes of the switch return
            // 0.
            if (this.CurrentState < 0)
            {
                if (this._ChangeState((int)SkillButtonStatus.Send_NormalAttack, false))
                {
                    return 0;
                }
            }

            return 0;
        }

        /// <summary>
        /// The request is rejected without a context or when type is above MaxNum. MaxNum itself
        /// passes. Unlike the internal calls, this one passes true as the second argument.
        /// </summary>
        public bool ChangeState(int type)
        {
            if (null == Context)
            {
                return false;
            }

            if (type > (int)SkillButtonStatus.MaxNum)
            {
                return false;
            }

             return _ChangeState(type, true);

        }

        public override bool Enable
        {
            get
            {
                return base.Enable;
            }
            set
            {
                // Every assignment of true switches to Send_NormalAttack again, even when the
                // controller was already enabled.
                base.Enable = value;
                if (this.Enable)
                {
                    this._ChangeState((int)SkillButtonStatus.Send_NormalAttack, false);
                }
            }
        }

        protected override void _OnRemoveContext(SkillButtonOperate context)
        {
            if (null == context)
            {
                return;
            }

            // The controller is disabled before the listener is removed and before base cleanup
            // runs.
            Enable = false;
            xGameUtility.TSingleton<selneRo.Project.Assets.Scripts.LevelScript.LevelUtility.LevelEventManager>.GetInstance().RemoveEventListener("ELE_JOYSTICK_MOVE_END", _OnJoystickMoveEnd); 
            base._OnRemoveContext(context);

        }

        protected override void _OnSetContext(SkillButtonOperate context)
        {
           if (null == context)
            {
                return;
            }

            // Enable is set before the skill-model check. A button without a skill model therefore
            // stays enabled but gets no listener and no base context setup.
            Enable = true;
            if (null == context.CurSkillModel)
            {
                Debug.LogError("skillmodel id error "+context.skillIndex);
                return;
            }

            xGameUtility.TSingleton<selneRo.Project.Assets.Scripts.LevelScript.LevelUtility.LevelEventManager>.GetInstance().AddEventListener("ELE_JOYSTICK_MOVE_END", _OnJoystickMoveEnd); 
            base._OnSetContext(context);
        }

        private void _OnJoystickMoveEnd(object sender, System.EventArgs param)
        {
            // param must be JoystickMoveArgs, because the cast result is read without a null
            // check. Only joystick number 1 triggers the reset.
            selneRo.Project.Assets.Scripts.LevelScript.LevelUtility.JoystickMoveArgs arg = param as selneRo.Project.Assets.Scripts.LevelScript.LevelUtility.JoystickMoveArgs;
            if (arg.joystickNum != 1)
                return;
            ChangeState((int)SkillButtonStatus.Send_NormalAttack);
        }

        /// <summary>
        /// The request is ignored while disabled or before the battle has started. sender must be a
        /// SkillButtonOperate, because skillIndex is read right after the cast.
        /// </summary>
        protected void _OnReqChangeState(object sender, EventArgs e)
        {
            if (!Enable)
            {
                return;
            }

            if (!xGameUtility.TSingleton<LevelInfoManager>.GetInstance().m_BattleStarted.Value)
            {
                return;
            }

            SkillButtonOperate senderbutton = sender as SkillButtonOperate;
            if (senderbutton.skillIndex > (int)SkillButtonStatus.MaxNum)
            {
                return;
            }

            ChangeActionArgs arg = e as ChangeActionArgs;
            if (null == arg)
            {
                return;
            }

             _ChangeState(arg.actionStatus, false);
        }

        private void OnSkillStateChange(int cur, int last)
        { 
            //准备好可以使用技能了，可以滑动摇杆切换技能了
            if (null == Context.CurSkillModel)
            {
                return;
            }

            // When the skill becomes enabled, the skill joystick is shown the same way
            // SkillJoyStickstate.OnEnter shows it. Context must be set and carry a BoxCollider.
            if (cur == (int)xGameData.Charactor.CharactorSkillModel.EBOOLTYPE.enable)
            {
                Vector3 controlArea = Vector3.Scale((Context.transform.collider as BoxCollider).size, Context.transform.lossyScale);

                selneRo.Project.UIScript.JoystickListener.ShowSkillJoy(Context.CurSkillModel.ID,
                    Context.transform.position, controlArea, Context.joyAlign,Context.gameObject);
            }
        }
    }

}
