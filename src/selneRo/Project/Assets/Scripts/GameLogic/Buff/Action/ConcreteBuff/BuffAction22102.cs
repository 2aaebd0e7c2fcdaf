/*
 * Fires the skill effect stored in RESERVED1 on the holder whenever a death notification credits
 * the holder as attacker. Start loads the effect ID and subscribes _OnRequestDead to
 * ELE_ACTOR_NOTIFYDEAD. Stop unsubscribes and clears the ID. Update only counts the lasting time,
 * stopping the buff when it expires or when the holder is gone.
 */
using System;

using UnityEngine;

using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
using selneRo.Project.Assets.Scripts.GameLogic.Helper;
using selneRo.Generic.Assets.Scripts.GameLogic.Buff.Action;
using selneRo.Project.Assets.Scripts.DataManager;
using selneRo.Project.Assets.Scripts.LevelScript.LevelUtility;
using selneRo.Project.Assets.Scripts.GameLogic.Skill.SkillEffect;
using xGameData.Charactor;
using xGameUtility;

namespace selneRo.Project.Assets.Scripts.GameLogic.Buff.Action.ConcreteBuff
{
    public class BuffAction22102 : DynamicActorBuff
    {
        /// <summary>
        /// Skill effect ID from RESERVED1, invoked on each qualifying notification; _Reset zeroes
        /// it and _Restart keeps it.
        /// </summary>
        private int m_skillID;
        public BuffAction22102()
        {

        }

        public override void Update(float fElpaseTime)
        {
            base.Update(fElpaseTime);
            // A missing holder stops the buff before the state check, so it ends on that same
            // frame.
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

            m_skillID = Data.GetParam((int)ActionParamIndex.EBPI_RESERVED1);
          
            TSingleton<LevelEventManager>.GetInstance().AddEventListener(LevelEventDefine.ELE_ACTOR_NOTIFYDEAD, _OnRequestDead);

            return true;
        }

        public override void Stop()
        {
            TSingleton<LevelEventManager>.GetInstance().RemoveEventListener(LevelEventDefine.ELE_ACTOR_NOTIFYDEAD, _OnRequestDead);

            _Reset();

            base.Stop();
        }

        public override DynamicActorBuff Clone()
        {
            return new BuffAction22102();
        }

        protected void _OnRequestDead(object sender, EventArgs e)
        {
            DynamicCharactor killer = sender as DynamicCharactor;
            if (killer == null || Context == null)
                return;

            // The sender must be a near or ranged soldier or a hero; senders with any other role
            // are ignored.
            if (killer.staticData.RoleType != CharactorDataDefine.EACTORROLETYPE.EART_SOLDIER_WITH_NEAR_ATTACK && killer.staticData.RoleType != CharactorDataDefine.EACTORROLETYPE.EART_SOLDIER_WITH_DISTANCE_ATTACK
                && killer.staticData.RoleType != CharactorDataDefine.EACTORROLETYPE.EART_HERO)
            {
                return;
            }
            DeadEventArgs args = e as DeadEventArgs;
            if (args == null)
                return;
            if (args.iAttackActorID != Context.InstanceID)
                return;
            // Notifications with a source ID from 1 to 100000 and no source skill ID are skipped.
            // A source ID of 0, a source ID above 100000, or any non-zero source skill ID lets the
            // effect fire.
            if (args.iSourceID != 0 && args.iSourceID <= 100000 && args.iSourceSkillID == 0)
                return;
            _invokeeffect(killer);
        }


        void _Reset()
        {
            m_fCurLastTime = 0;
            m_skillID = 0;
        }


        protected override void _Restart()
        {
            m_fCurLastTime = 0f;
        }

        private void _invokeeffect(DynamicCharactor actors)
        {
            SkillParam param1 = SkillParam.AutoCreate();
            param1.raiser = Context;
            param1.loc = Context.transform.position;
            // The holder stays the sole target. The sender only supplies the target location,
            // which this method does not set when the sender is null.
            if (actors != null)
            {
                param1.Targetloc = actors.transform.position;
            }
            param1.listTarget.Add(Context);
            TSingleton<SkillEffectInvoker>.GetInstance().InvokeEffect(m_skillID, param1);

        }

    }

}
