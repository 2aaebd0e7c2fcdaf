/*
 * Watches for buffs being added while this buff is active, and stops any new buff on its owner
 * whose data id matches one of the nonzero values in params 0 to 9. Start subscribes to the
 * add-buff event after resetting the duration, and Stop unsubscribes. Update only advances the
 * duration and sets the stop state once it runs out. The event handler does nothing while the
 * state is invalid.
 */
using System;

using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
using selneRo.Generic.Assets.Scripts.GameLogic.Buff.Action;
using selneRo.Project.Assets.Scripts.GameLogic.Skill.SkillEffect;
using selneRo.Project.Assets.Scripts.DataManager;
using selneRo.Project.Assets.Scripts.LevelScript.LevelUtility;
using selneRo.Project.Assets.Scripts.GameLogic.GameStrategy.Combat;
using selneRo.Project.Assets.Scripts.GameLogic.Skill;
using selneRo.Project.Assets.Scripts.DataManager.Combat;
using UnityEngine;
using xGameUtility;
using selneRo.Project.Assets.Scripts.GameLogic.Helper;

namespace selneRo.Project.Assets.Scripts.GameLogic.Buff.Action.ConcreteBuff
{
    //移除敌方BUFF

    public class BuffBaseAction24 : DynamicActorBuff
    {

        public override void Update(float fElpaseTime)
        {


            base.Update(fElpaseTime);

            if (State == BuffState.EBS_INVALID)
                return;

            m_fCurLastTime += fElpaseTime;

            // With fLastedTime 0 or less this check never fires, so the buff keeps blocking until
            // it is stopped from elsewhere.
            if (m_param.fLastedTime > 0.0f && m_fCurLastTime >= m_param.fLastedTime)
            {
                State = BuffState.EBS_STOP;
                base.Update(fElpaseTime);
                return;
            }

        }

        public override bool Start(BaseBuffParam param)
        {
            if (!base.Start(param))
                return false;

            _Reset();

            // The listener stays registered until Stop removes it, so every add-buff event raised
            // in between reaches the handler.
            TSingleton<LevelEventManager>.GetInstance().AddEventListener(LevelEventDefine.ELE_EVENT_ADD_BUFF, _OnAddBuffEffectStopEvent);

            return true;
        }



        protected override void _OnAddBuffEffectStopEvent(object sender, EventArgs e)
        {
            // The base handler runs first; only after it does the state check decide whether ids
            // are compared.
            base._OnAddBuffEffectStopEvent(sender, e);

            if (State == BuffState.EBS_INVALID)
                return;

            // Both casts give null for other event or sender types, and the check below then
            // returns.
            AddBuffArgs args = e as AddBuffArgs;
            DynamicCharactor dchar = sender as DynamicCharactor;

            // Only buffs added to this buff's own owner are checked.
            if (args == null || dchar == null || dchar != Context)
            {
                return;
            }
            // If two slots hold the same id, Stop is called twice on the same added buff.
            for (int i = 0; i < 10; ++i)
            {
                int value = Data.GetParam(i);
                // Empty slots are 0 and are skipped, so 0 can never be a blocked id.
                if (value == 0)
                    continue;
                if (value == args.iBuffDataID)
                {
                    // The added buff is stopped right after it is added, not refused.
                    args.buff.Stop();
                }
            }
        }


        public override void Stop()
        {


            _Reset();

            TSingleton<LevelEventManager>.GetInstance().RemoveEventListener(LevelEventDefine.ELE_EVENT_ADD_BUFF, _OnAddBuffEffectStopEvent);

            base.Stop();
        }

        public override DynamicActorBuff Clone()
        {
            return new BuffBaseAction24();
        }
        /// <summary>
        /// A restart only rewinds the duration; the listener stays registered.
        /// </summary>
        protected override void _Restart()
        {
            m_fCurLastTime = 0.0f;
        }

        private void _Reset()
        {
            m_fCurLastTime = 0.0f;
        }
    }
}
