/*
 * Buff that gives its owner a damage-absorbing Shield keyed by Data.ID, sized as a flat value plus
 * a percentage of one of the owner's attributes. Start builds and adds the shield and subscribes
 * _DamageValue to hit events, which counts down hits on the owner. Update ends the buff when the
 * shield is used up, time runs out or a set hit limit is reached; in each case it removes the
 * shield and has _requestDamage deal a percentage of the absorbed amount back to the owner. Stop
 * invokes a closing skill effect on the owner and unsubscribes.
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
using LevelUtility = selneRo.Project.Assets.Scripts.LevelScript.LevelUtility;

namespace selneRo.Project.Assets.Scripts.GameLogic.Buff.Action.ConcreteBuff
{
    //抵去敌方建筑的伤害 耗去护盾的血量 然后护盾DEAD

    public class BuffBaseAction23 : DynamicActorBuff
    {
        private float m_fDamagePercent = 0.0f;
        /// <summary>
        /// Shield capacity worked out in Start; the absorbed amount is measured against it.
        /// </summary>
        private int m_fMaxDamage = 0;
        /// <summary>
        /// Hits left, from param 5; this only ends the buff when m_CounterFlags is set.
        /// </summary>
        private int m_Counter = 0;
        private bool m_CounterFlags = false;
        private Shield m_shield = null;
        private int m_Damage = 0;
        /// <summary>
        /// Effect ID from param 7, invoked on the owner in Stop.
        /// </summary>
        private int m_skilleffect = 0;

        public override void Update(float fElpaseTime)
        {
            base.Update(fElpaseTime);

            if (State == BuffState.EBS_INVALID)
                return;

            m_fCurLastTime += fElpaseTime;

            // A shield with m_MaxDamage at 0 or below is used up, so m_Damage becomes the capacity
            // minus what is left: 1100 with 0 left gives 1100, and with -50 left gives 1150.
            if (Context.ShielD.Value[Data.ID] != null && Context.ShielD.Value[Data.ID].m_MaxDamage <= 0)
            {
                State = BuffState.EBS_STOP;
                if (Context.ShielD.Value[Data.ID] != null)
                {
                    m_Damage = m_fMaxDamage - Context.ShielD.Value[Data.ID].m_MaxDamage;
                }
                Context.RemoveShieldByID(Data.ID);
                _requestDamage();
                base.Update(fElpaseTime);
                return;
            }

            // Because && binds tighter than ||, this reads: expired by time, or zero capacity, or
            // hit limit reached. With param 5 at 3, the third hit on the owner brings m_Counter to
            // 0, and the next Update ends the buff.
            if (m_param.fLastedTime > 0.0f && m_fCurLastTime >= m_param.fLastedTime || (m_fMaxDamage <= 0) || ((m_Counter <= 0) && m_CounterFlags))
            {
                State = BuffState.EBS_STOP;
                // With capacity 1100 and 700 left, m_Damage is 400.
                if (Context.ShielD.Value[Data.ID] != null && Context.ShielD.Value[Data.ID].m_MaxDamage != 0)
                {
                    m_Damage = m_fMaxDamage - Context.ShielD.Value[Data.ID].m_MaxDamage;
                }
                Context.RemoveShieldByID(Data.ID);
                _requestDamage();
                base.Update(fElpaseTime);
                return;
            }
        }

        public override bool Start(BaseBuffParam param)
        {
            if (!base.Start(param))
                return false;

            _Reset();

            m_fDamagePercent = Data.GetParam(3);
            int baseValue = Data.GetParam(0);
            int shieldGiverAttr = Data.GetParam(1);
            // Param 1 picks the attribute: 1 is max HP, 2 is attack, and any other value is used
            // directly as an attribute ID.
            int inValue = 0 ;
            if (shieldGiverAttr == 1)
            {
                Context.DynamicData.GetValue((int)xGameData.Charactor.CharactorDynamicDataDefine.ECEAT_MAX_HP, out inValue);
            }
            else if (shieldGiverAttr == 2)
            {
                Context.DynamicData.GetValue((int)xGameData.Charactor.CharactorDynamicDataDefine.ECEAT_ATK, out inValue);
            }
            else
            {
                Context.DynamicData.GetValue(shieldGiverAttr, out inValue);
            }
            // Param 2 is a percentage: base 100, param 2 at 50 and max HP 2000 give (int)(0.5 *
            // 2000) + 100 = 1100.
            float percent = (float)Data.GetParam(2) / 100.0f;
            m_fMaxDamage = (int)(percent * inValue) + baseValue ;

            // Data.ID is the key later used to look up the shield in Context.ShielD and to remove
            // it.
            m_shield = new Shield(m_fMaxDamage, m_fDamagePercent, 0, (LevelUtility.EDamageType)Data.GetParam(4), LevelUtility.EDamageSourceType.EDST_MAX, Data.ID);

            Context.AddShield(m_shield);

            m_Counter = Data.GetParam(5);
            // A param 5 of 0 or less turns the hit limit off.
            m_CounterFlags = Data.GetParam(5) > 0 ? true : false;

            m_skilleffect = Data.GetParam(7);

            // The listener stays subscribed until Stop removes it.
            TSingleton<LevelEventManager>.GetInstance().AddEventListener(LevelEventDefine.ELE_HIT_TARGET, _DamageValue);

            return true;
        }


        public override void Stop()
        {
            // The closing effect and the shield removal happen only for a valid owner; the
            // listener removal and the reset below run in every case.
            if (CharactorHelper.IsValid(Context))
            {
                SkillParam param = SkillParam.AutoCreate();

                param.raiser = Context;

                param.loc = Context.transform.position;

                param.Targetloc = param.loc;

                param.listTarget.Add(Context);

                bool succeedToInvoke = TSingleton<SkillEffectInvoker>.GetInstance().InvokeEffect(m_skilleffect, param);
                if (Context.ShielD != null)
                {
                    Context.RemoveShieldByID(Data.ID);

                }
            }
            TSingleton<LevelEventManager>.GetInstance().RemoveEventListener(LevelEventDefine.ELE_HIT_TARGET, _DamageValue);

            _Reset();

            base.Stop();
        }

        public override DynamicActorBuff Clone()
        {
            return new BuffBaseAction23();
        }

        /// <summary>
        /// _Restart and _Reset zero the same fields; neither touches m_CounterFlags, m_shield or
        /// m_skilleffect.
        /// </summary>
        protected override void _Restart()
        {
            m_fCurLastTime = 0.0f;
            m_fDamagePercent = 0.0f;
            m_fMaxDamage = 0;
            m_Counter = 0;
            m_Damage = 0;
        }

        private void _Reset()
        {
            m_fCurLastTime = 0.0f;
            m_fDamagePercent = 0.0f;
            m_fMaxDamage = 0;
            m_Counter = 0;
            m_Damage = 0;
        }

        /// <summary>
        /// Counts only hits whose defender is the owner and whose attacker can still be found; it
        /// decrements even when the hit limit is off.
        /// </summary>
        private void _DamageValue(object sender, EventArgs param)
        {
            HitTargetArgs args = param as HitTargetArgs;

            DynamicCharactor attacker = DynamicCharactorMgr.GetInstance().FindCharactor(args.AttackerID);

            if (attacker == null)
                return;

            if (Context.InstanceID != args.DefencerID)
                return;

            m_Counter--;

        }
        private void _requestDamage()
        {

            // Nothing is dealt to a missing or dead owner.
            if (Context == null || !Context.Alive.Value)
                return;
            DamageInfo param = TEventArgs<DamageInfo>.AutoCreate();

            // The owner is both attacker and defender, so the damage lands on itself.
            param.iAttackID = Context.InstanceID;
            param.iAttackTeamID = Context.TeamID;
            param.eAttackerType = (int)Context.staticData.RoleType;
            param.iDefencerID = Context.InstanceID;
            param.iDefencerTeamID = Context.TeamID;
            param.eDefencerType = (int)Context.staticData.RoleType;          
            param.eSourceIDType = LevelUtility.EDamageType.AD_DAMAGE;
            param.eSourceType = LevelUtility.EDamageSourceType.EDST_SKILL;
            // Param 6 is the percentage of m_Damage dealt back: 400 absorbed at 50 gives 200, and
            // the float result is truncated.
            param.iDamage = (int)(m_Damage * Data.GetParam(6) / 100.0f);

            int curHp = 0;

            // The damage is capped at current HP minus 1, so the owner keeps at least 1 HP: 200
            // against 150 HP becomes 149. A failed read or 0 HP skips the cap.
            if (Context.DynamicData.GetValue((int)xGameData.Charactor.CharactorDynamicDataDefine.ECEAT_CUR_HP, out curHp) && curHp != 0)
            {
                param.iDamage = Mathf.Min(param.iDamage, curHp - 1);
            }

         
            param.iSourceID = Data.ID;

            // A zero or negative result, such as when nothing was absorbed, sends no request.
            if (param.iDamage <= 0)
            {
                return;
            }

            TSingleton<CombatStrategy>.GetInstance().RequestDamage(param);

        }
    }
}
