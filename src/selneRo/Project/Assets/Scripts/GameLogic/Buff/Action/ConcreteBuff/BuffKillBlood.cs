/*
 * While active, the buff adds a decorator to the actor's AD: a flat param 0 plus param 1 percent
 * scaled by the current health fraction. A listener on HP changes forces AD to be recalculated so
 * the bonus follows health. Start installs the decorator and then the listener. Stop removes both,
 * using the same delegate and decorator instance, and then zeroes the params. Update only tracks
 * lifetime.
 */
using System;

using UnityEngine;

using xGameEngine;
using xGameEngine.DataComponet;
using selneRo.Generic.Assets.Scripts.GameLogic.Buff.Action;
using xGameUtility;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
using selneRo.Project.Assets.Scripts.GameLogic.GameStrategy.Combat;
using selneRo.Project.Assets.Scripts.GameLogic.Helper;

namespace selneRo.Project.Assets.Scripts.GameLogic.Buff.Action.ConcreteBuff
{
    /// <summary>
    /// Adds flat AD plus a share of AD that follows the current health percentage, and refreshes it
    /// whenever health changes.
    /// </summary>
    public class BuffKillBlood : DynamicActorBuff
    {
        private int m_AttackAD;    // 攻击力
        /// <summary>
        /// Stored as a float, so the bonus formula divides in floating point.
        /// </summary>
        private float m_AttackADPer; // 攻击力当前血量百分比率

        /// <summary>
        /// Kept so Stop can remove this exact decorator instance.
        /// </summary>
        private DataValueComponet attack_decorator = null;

        public BuffKillBlood()
            : base()
        {

        }

        public override void Update(float fElpaseTime)
        {
            base.Update(fElpaseTime);

            if (this.State == BuffState.EBS_STOP)
                return;

            this.m_fCurLastTime += fElpaseTime;
            if (this.m_param.fLastedTime > 0 && this.m_fCurLastTime >= this.m_param.fLastedTime)
            {
                // Unlike some buffs, base.Update is not called again here, so the base class sees
                // the stop state on the next frame's call.
                this.State = BuffState.EBS_STOP;
                return;
            }
        }

        public override bool Start(selneRo.Generic.Assets.Scripts.GameLogic.Buff.Action.BaseBuffParam param)
        {
            if (base.Start(param) == false)
                return false;
            
            _Reset();
            // The params are read after _Reset, because _Reset zeroes them.
            m_AttackAD = Data.GetParam(0);
            m_AttackADPer = Data.GetParam(1);

            attack_decorator = DataValueComponet.AutoCreate(_addAttackBase);
            Context.DynamicData.AddDataDecorate((int)EActorCalData.EACD_AD, attack_decorator);
            Context.DynamicData.AddDataChangeListener((int)EActorMatchData.EAMP_HP, _CheckBlood);

            return true;
        }

        public override void Stop()
        {
            if (Context != null && attack_decorator != null && Context.DynamicData!=null)
            {
                Context.DynamicData.RemoveDataDecorate((int)EActorCalData.EACD_AD, attack_decorator);
                // The listener is removed inside the same guarded block as the decorator.
                Context.DynamicData.RemoveDataChangeListener((int)EActorMatchData.EAMP_HP, _CheckBlood);
            }

            attack_decorator = null;
            _Reset();

            base.Stop();
        }

        public override DynamicActorBuff Clone()
        {
            return new BuffKillBlood();
        }

        /// <summary>
        /// The three arguments are not used. If either health value cannot be read, the whole bonus
        /// is 0, flat part included.
        /// </summary>
        private int _addAttackBase(int iBase, int iCalculate, int a)
        {
            int blood = 0;
            if(Context.DynamicData.GetValue((int)EActorMatchData.EAMP_HP, out blood) == false)
            {
                return 0;
            }
            int maxblood = 0;
            if (Context.DynamicData.GetValue((int)EActorCalData.EACD_MAX_HP, out maxblood) == false)
            {
                return 0;
            }
            // Example: param 0 = 20, param 1 = 50, health 600/1000, gives 20 + 60 x 50 / 100 = 50.
            // A maxblood of 0 is not guarded.
            return (int)(m_AttackAD + blood / (float)maxblood * 100 * m_AttackADPer / 100);
        }

        /// <summary>
        /// cur and last are ignored; the two reads only gate the recalculation, which is skipped
        /// when either value is missing.
        /// </summary>
        private void _CheckBlood(int cur, int last)
        {
            int blood = 0;
            if (Context.DynamicData.GetValue((int)EActorMatchData.EAMP_HP, out blood) == false)
            {
                return;
            }
            int maxblood = 0;
            if (Context.DynamicData.GetValue((int)EActorCalData.EACD_MAX_HP, out maxblood) == false)
            {
                return;
            }
            // The AD decorator is only recalculated on a forced update, so health changes have to
            // trigger it here.
            Context.DynamicData.ForceUpdateDecorate((int)EActorCalData.EACD_AD);
        }

        /// <summary>
        /// Zeroes the params so a stopped buff's decorator, if still called, adds only the
        /// health-scaled part of zero, which is 0.
        /// </summary>
        private void _Reset()
        {
            m_fCurLastTime = 0;
            m_AttackAD = 0;
            m_AttackADPer = 0;
        }

        protected override void _Restart()
        {
            m_fCurLastTime = 0;
            m_AttackAD = 0;
            m_AttackADPer = 0;
        }
    }
}
