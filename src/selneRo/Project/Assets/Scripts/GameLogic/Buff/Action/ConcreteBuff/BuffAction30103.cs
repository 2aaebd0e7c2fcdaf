/*
 * Remembers where the holder stood when the buff started, and moves the holder back there when the
 * buff stops in PVE combat, provided the holder is still valid and alive. Update only counts the
 * lasting time, stopping the buff on expiry or when the holder is gone.
 */
using System;

using UnityEngine;

using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
using selneRo.Project.Assets.Scripts.GameLogic.Helper;
using selneRo.Project.Assets.Scripts.LevelScript.LevelUtility;
using selneRo.Project.Assets.Scripts.DataManager.Combat;
using selneRo.Generic.Assets.Scripts.GameLogic.Buff.Action;


using xGameData.Charactor;

using xGameUtility;

namespace selneRo.Project.Assets.Scripts.GameLogic.Buff.Action.ConcreteBuff
{
    // 龙吼
    public class BuffAction30103 : DynamicActorBuff
    {
        /// <summary>
        /// Holder position captured in Start; a restart keeps it, since _Restart resets only the
        /// timer.
        /// </summary>
        Vector3 m_startPostion = new Vector3();
        public BuffAction30103()
        {

        }

        public override void Update(float fElpaseTime)
        {
            base.Update(fElpaseTime);
            if (Context == null)
            {
                State = BuffState.EBS_STOP;
                return;
            }

            if (State == BuffState.EBS_STOP)
                return;

            m_fCurLastTime += fElpaseTime;
            if (m_param.fLastedTime > 0 && m_fCurLastTime >= m_param.fLastedTime)
            {
                State = BuffState.EBS_STOP;
                base.Update(fElpaseTime);
                return;
            }
        }

        public override bool Start(Generic.Assets.Scripts.GameLogic.Buff.Action.BaseBuffParam param)
        {
            if (!base.Start(param))
                return false;

            _Reset();
            m_startPostion = Context.transform.position;
            return true;
        }

        public override void Stop()
        {
            // In any other combat mode, or if the holder has died or is invalid, the holder stays
            // where it is.
            if (CharactorHelper.IsValid(Context) && Context.Alive.Value && TSingleton<CombatDataRemoteManager>.GetInstance().comBatModel == CombatModel.PVE)
            {
                Context.transform.position = m_startPostion;
            }
            _Reset();

            base.Stop();
        }

        public override DynamicActorBuff Clone()
        {
            return new BuffAction30103();
        }

        void _Reset()
        {
            m_fCurLastTime = 0;
        }

        protected override void _Restart()
        {
            m_fCurLastTime = 0f;
        }
    }
}
