/*
 * Builds up a concentration level on a cooldown timer. Once the level is full, it shows an effect
 * on the owning actor until that actor's next normal attack spends it. Update advances both the
 * buff's lifetime and the cooldown, and each elapsed cooldown adds Data.GetParam(0) to the level,
 * capped at 100. At 100, with the actor's SHOW_CONCENTRATE state false, the effect from
 * Data.GetParam(1) is played in PVE and the state is set. The attack listener registered in Start
 * then clears both and drops the level to 0, and Stop and lifetime expiry both unregister that
 * listener.
 */
using System;

using UnityEngine;

using xGameEngine;
using selneRo.Generic.Assets.Scripts.GameLogic.Buff.Action;
using xGameUtility;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
using selneRo.Project.Assets.Scripts.GameLogic.GameStrategy.Combat;
using selneRo.Project.Assets.Scripts.GameLogic.Helper;
using selneRo.Project.Assets.Scripts.DataManager;
using selneRo.Project.Assets.Scripts.LevelScript.LevelUtility;
using selneRo.Project.Assets.Scripts.LevelScript.Actor.Actor;
using selneRo.Project.Assets.Scripts.GameLogic;
using selneRo.Project.Assets.Scripts.DataManager.Combat;
using selneRo.Project.Assets.Scripts.DataManager.Actor;
using selneRo.Project.Assets.Scripts.GameLogic.Skill;
using selneRo.Project.Assets.Scripts.GameLogic.Skill.SkillEffect;
using selneRo.Project.Assets.Scripts.GameLogic.Skill.SkillEffect.Invokers;

namespace selneRo.Project.Assets.Scripts.GameLogic.Buff.Action.ConcreteBuff
{
    public class BuffBaseActionConcentrate : DynamicActorBuff
    {
        private bool m_CriState = false; // 集中状态

        private float m_fCurCD = 0;   // 当前CD
        /// <summary>
        /// Effect ID read from Data.GetParam(1) in Start; _removeeffect also uses it as the buff ID
        /// to look up and remove on the actor.
        /// </summary>
        private int m_fxeffectid;

        /// <summary>
        /// Ranges from 0 to 100; 100 is the only value at which the effect is shown or consumed.
        /// </summary>
        private int m_LevelNum; // 层数

        public BuffBaseActionConcentrate()
            : base()
        {

        }

        public override void Update(float fElpaseTime)
        {
            base.Update(fElpaseTime);

            if (this.State == BuffState.EBS_STOP)
                return;

            this.m_fCurLastTime += fElpaseTime;
            // A fLastedTime of zero or less never expires here, so the buff runs until Stop; on
            // expiry the attack listener is removed here as well as in Stop.
            if (this.m_param.fLastedTime > 0 && this.m_fCurLastTime >= this.m_param.fLastedTime)
            {
                this.State = BuffState.EBS_STOP;
                TSingleton<LevelEventManager>.GetInstance().RemoveEventListener(LevelEventDefine.ELE_ACTOR_EVENT_ATK, _OnAttackEvent);
                base.Update(fElpaseTime);
                return;
            }

            m_fCurCD += fElpaseTime;
            
            // cd结束
            if (m_fCurCD >= m_param.fCDTime)
            {
                // 增加层数
                _OnCDTime();

                // 重计算CD
                m_fCurCD = 0;
            }

            bool state=false;
            // GetState must succeed and report false; the state is then set true even when
            // _playeffect returns early outside PVE, so this block runs once per full charge
            // rather than every frame.
            if (m_LevelNum == 100 && Context.GetState((int)CharactorState.SHOW_CONCENTRATE, out state) == true && state == false)
            {
                _playeffect();

                Context.SetState((int)CharactorState.SHOW_CONCENTRATE, true);
            }

        }

        public override bool Start(selneRo.Generic.Assets.Scripts.GameLogic.Buff.Action.BaseBuffParam param)
        {
            if (base.Start(param) == false)
                return false;
            
            _Reset();
            m_fxeffectid = Data.GetParam(1);
            
            TSingleton<LevelEventManager>.GetInstance().AddEventListener(LevelEventDefine.ELE_ACTOR_EVENT_ATK, _OnAttackEvent);

            return base.Start(param);
        }

        public override void Stop()
        {
            TSingleton<LevelEventManager>.GetInstance().RemoveEventListener(LevelEventDefine.ELE_ACTOR_EVENT_ATK, _OnAttackEvent);

            // Only a full level has an effect and a state to undo; lower levels are just reset.
            if (m_LevelNum == 100)
            {
                _removeeffect();
                Context.SetState((int)CharactorState.SHOW_CONCENTRATE, false);
            }

            _Reset();

            base.Stop();
        }

        /// <summary>
        /// Example with Data.GetParam(0) = 30: the level goes 0, 30, 60, 90, then 100 because 90 +
        /// 30 reaches the cap, so four cooldowns fill it.
        /// </summary>
        private void _OnCDTime()
        {
            if (m_LevelNum >=100)
            {
                return;
            }
            if (m_LevelNum+Data.GetParam(0)>=100)
            {
                m_LevelNum = 100;
            }
            else
            {
                m_LevelNum += Data.GetParam(0);
            }

        }

        public override DynamicActorBuff Clone()
        {
            return new BuffBaseActionConcentrate();
        }

        /// <summary>
        /// Receives attack events from every actor, and only damage dealt by this buff's owner
        /// passes the checks below. At level 100 it removes the effect, clears SHOW_CONCENTRATE and
        /// restarts charging from 0, so Update shows the effect again at the next full charge.
        /// </summary>
        private void _OnAttackEvent(object actor, EventArgs e)
        {
            DynamicCharactor attacker = actor as DynamicCharactor;
            if (null == attacker)
                return;

            if (attacker != this.Context)
                return;

            DamageInfo args = e as DamageInfo;
            if (null == args)
                return;

            if (args.iAttackID != this.Context.InstanceID)
            {
                return;
            }

            // 只要是普通攻击, 不是系统效果产生的攻击
            if (args.iSourceID != 0)
            {
                return;
            }
            if (m_LevelNum == 100)
            {
                _removeeffect();
                Context.SetState((int)CharactorState.SHOW_CONCENTRATE, false);
                m_LevelNum = 0;
            }
        }

        private void _Reset()
        {
            m_fCurLastTime = 0;
            m_fCurCD = 0;
            m_LevelNum = 0;
            m_fxeffectid = 0;
        }

        private void _playeffect()
        {
            // Plays only in PVE combat and only while m_CriState is unset; the effect targets the
            // owner itself at its current position.
            if (TSingleton<CombatDataRemoteManager>.GetInstance().comBatModel != CombatModel.PVE)
            {
                return;
            }

            if (m_CriState)
            {
                return;
            }

            if (!CharactorHelper.IsValid(Context))
                return;


            SkillParam param = SkillParam.AutoCreate();
            param.raiser = Context;
            param.listTarget.Add(Context);

            param.loc = Context.transform.position;
            param.Targetloc = param.loc;

            TSingleton<SkillEffectInvoker>.GetInstance().InvokeEffectPVE(m_fxeffectid, param);

            m_CriState = true;

        }

        /// <summary>
        /// m_CriState is cleared only after the PVE and validity checks pass.
        /// </summary>
        private void _removeeffect()
        {
            if (TSingleton<CombatDataRemoteManager>.GetInstance().comBatModel != CombatModel.PVE)
            {
                return;
            }

            if (!CharactorHelper.IsValid(Context))
                return;

            //buff没有停止掉-做个保护，停止掉
            if (TSingleton<CharactorBuffActionMgr>.GetInstance().HasBuff(Context.InstanceID, m_fxeffectid, Context.InstanceID))
            {
                TSingleton<CharactorBuffActionMgr>.GetInstance().RemoveBuff(Context.InstanceID, m_fxeffectid, Context.InstanceID);
            }

            m_CriState = false;
        }

        protected override void _Restart()
        {
            m_fCurLastTime = 0;
            m_fCurCD = 0;
            m_LevelNum = 0;

        }

    }
}
