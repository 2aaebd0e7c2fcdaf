/*
 * Plays a performance animation on the affected character by writing a configured animation index
 * while the buff lasts and writing 0 on stop. Expiry uses the lasted time; with the judge flag
 * set, expiry waits until the FSM controller state is no higher than Entered, rechecked each
 * update.
 */
using UnityEngine;
using xGameUtility;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteController.FSMController;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
using selneRo.Project.Assets.Scripts.DataManager.Combat;
using selneRo.Project.Assets.Scripts.DataManager;
/// <summary>
/// Buff基础行为 表演动作
/// </summary>
namespace selneRo.Project.Assets.Scripts.GameLogic.Buff.Action.ConcreteBuff
{
    public class BuffBaseAction51 : DynamicActorBuff
    {
        public BuffBaseAction51()
        {
            
        }
        #region 成员
        private int m_animationindex;
        /// <summary>
        /// Parameter 1 equal to 1 turns on the controller-state check before expiry.
        /// </summary>
        private bool m_JudgeState = false;
        TCharactorFSMController<DynamicCharactor> m_controller;
        private bool m_bstop;
        #endregion

        #region 继承

        public override void Update(float fElpaseTime)
        {
            base.Update(fElpaseTime);
            if (State == BuffState.EBS_NONE)
            {
                return;
            }
            m_fCurLastTime += fElpaseTime;
            if (m_param.fLastedTime > 0 && m_fCurLastTime >= m_param.fLastedTime)
            {
                // Past expiry the buff waits each update until _CheckState allows stopping, then
                // runs base.Update again with the stop state in the same frame.
                if (_CheckState())
                {
                    State = BuffState.EBS_STOP;
                    base.Update(fElpaseTime);
                }
                return;
            }
        }

        public override bool Start(selneRo.Generic.Assets.Scripts.GameLogic.Buff.Action.BaseBuffParam param)
        {
            bool bRet = base.Start(param);
            if (!bRet)
            {
                return false;
            }
            _Reset();
            m_animationindex = Data.GetParam(0);
            m_JudgeState = (Data.GetParam(1) == 1) ? true : false;
            Context.AnimationIndex.Value = m_animationindex;
            m_controller = Context.GetController<TCharactorFSMController<DynamicCharactor>>();
            return true;
        }

        public override void Stop()
        {
            if (null != Context)
            {
                Context.AnimationIndex.Value = 0;
            }
            _Reset();
            base.Stop();
                
        }

        /// <summary>
        /// Blocks the stop only when judging is on and the controller state is above Entered.
        /// </summary>
        private bool _CheckState()
        {
            if (m_JudgeState && null != Context && null != m_controller && m_controller.CurrentState > (int)ControllerState.Entered)
            {
                return false;
            }
            return true;
        }

        public override DynamicActorBuff Clone()
        {
            return new BuffBaseAction51();
        }

        #endregion

        #region 功能
        private void _Reset()
        {
            m_fCurLastTime = 0.0f;
            // In PVP elapsed time starts at -1, so the animation lasts one second longer; _Restart
            // skips this offset.
            if (TSingleton<CombatDataRemoteManager>.GetInstance().comBatModel == CombatModel.PVP)
            {
                m_fCurLastTime = -1.0f;
            }
            m_animationindex = 0;
        }
        protected override void _Restart()
        {
            m_fCurLastTime = 0.0f;
        }
        #endregion

    }
}
