/*
 * Grants percentage move-speed and attack-speed bonuses for the buff's lifetime. Each player-role
 * kill by the owner extends that lifetime and cuts the owner's skill cooldowns. Start reads four
 * parameters, attaches two value decorators to the owner's move-speed and attack-speed calculated
 * data, and listens for actor deaths; Stop detaches the decorators and the listener. Each
 * decorator callback computes its bonus from a base value and the stored percentage. A death whose
 * killer is the owner runs _SkillCdTime, which pushes elapsed time back and shortens the cooldown
 * of every listed skill except the one at index 2.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

using xGameEngine;
using xGameEngine.DataComponet;
using xGameData.Charactor;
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
    public class BuffBaseActionHighLand : DynamicActorBuff
    {
        private float m_AttackSpeed;    // 攻速
        private float m_MoveSpeed;      // 移速
        private float m_ExtendTime;     // 每次击败一名敌军将延续该持续时间
        private int m_EndTimePercent;   // 每击败一名敌军将缩短指定百分比该技能的冷却时间
        
        /// <summary>
        /// Created in Start and kept so the same instances can be passed to RemoveDataDecorate in
        /// Stop.
        /// </summary>
        private DataValueComponet move_decorator=null;
        private DataValueComponet attack_decorator = null;

        /// <summary>
        /// Scratch list filled with the keys of the owner's static extra data on each kill; it is
        /// cleared before every fill.
        /// </summary>
        private List<int> m_listTmp = new List<int>();

        public BuffBaseActionHighLand()
            : base()
        {

        }

        public override void Update(float fElpaseTime)
        {
            base.Update(fElpaseTime);

            if (this.State == BuffState.EBS_STOP)
                return;

            this.m_fCurLastTime += fElpaseTime;
            // A fLastedTime of zero or less never expires here.
            if (this.m_param.fLastedTime > 0 && this.m_fCurLastTime >= this.m_param.fLastedTime)
            {
                this.State = BuffState.EBS_STOP;
                base.Update(fElpaseTime);
                return;
            }
        }

        public override bool Start(selneRo.Generic.Assets.Scripts.GameLogic.Buff.Action.BaseBuffParam param)
        {
            if (base.Start(param) == false)
                return false;

            _Reset();
            m_MoveSpeed = Data.GetParam(0);
            m_AttackSpeed = Data.GetParam(1);
            // Parameter 2 is in milliseconds, so 2000 becomes 2 seconds of extra duration per
            // kill.
            m_ExtendTime = Data.GetParam(2)/1000.0f;
            m_EndTimePercent = Data.GetParam(3);
            move_decorator = DataValueComponet.AutoCreate(_addMoveSpeed);
            // The decorator is registered under EACD_MOVESPEED with _addMoveSpeed as its value
            // callback; attack speed follows the same pattern below.
            Context.DynamicData.AddDataDecorate((int)EActorCalData.EACD_MOVESPEED, move_decorator);

            attack_decorator = DataValueComponet.AutoCreate(_addAttackSpeed);
            Context.DynamicData.AddDataDecorate((int)EActorCalData.EACD_ATTACKSPEED, attack_decorator);

            TSingleton<LevelEventManager>.GetInstance().AddEventListener(LevelEventDefine.ELE_ACTOR_DEAD, _OnActorDeadEvent);


            return true;
        }

        public override void Stop()
        {
            // Decorators are removed only when the owner, its dynamic data and both decorators
            // exist; the death listener is removed regardless.
            if (Context != null && attack_decorator != null && Context.DynamicData!=null && move_decorator!=null)
            {
                Context.DynamicData.RemoveDataDecorate((int)EActorCalData.EACD_ATTACKSPEED, attack_decorator);
                Context.DynamicData.RemoveDataDecorate((int)EActorCalData.EACD_MOVESPEED, move_decorator);
            }

            TSingleton<LevelEventManager>.GetInstance().RemoveEventListener(LevelEventDefine.ELE_ACTOR_DEAD, _OnActorDeadEvent);

            attack_decorator = null;
            move_decorator = null;

            _Reset();

            base.Stop();
        }

        public override DynamicActorBuff Clone()
        {
            return new BuffBaseActionHighLand();
        }

        /// <summary>
        /// Looks up the hero's level-1 data. With no combat record for this team and role, it goes
        /// straight to the weapon-ID lookup; otherwise it tries GetDataByWeaponID first and falls
        /// back to that lookup. If every lookup fails the bonus is 0. The result is the level-1
        /// MoveSpeed scaled by the percentage and truncated, so 300 at 15 gives 45.
        /// </summary>
        private int _addMoveSpeed(int iBase, int iCalculate, int a)
        {
            int speed = 0;
            CombatCharInfo combathero = TSingleton<CombatDataRemoteManager>.GetInstance().GetComBatCharByHero(Context.TeamID, ((CharactorData)Context.staticData).RoleID);
            xGameData.Charactor.ConcreteCharactor.DynamicCharactor.DynamicCharactorCombatData data = null;

            if (combathero == null || combathero.combatHero == null)
            {
                if (TSingleton<ActorLevelDataManager>.GetInstance().GetData(
                    selneRo.DataManager.WeaponData.WeaponHelper.GetHeroLevelWeaponID(((CharactorData)Context.staticData).RoleID),
                    1, ref data) == false)
                {
                    return 0;
                }
            }
            else
            {
                if (TSingleton<ActorLevelDataManager>.GetInstance().GetDataByWeaponID(Context, 1, ref data) == false)
                {
                    if(TSingleton<ActorLevelDataManager>.GetInstance().GetData(
                        selneRo.DataManager.WeaponData.WeaponHelper.GetHeroLevelWeaponID(((CharactorData)Context.staticData).RoleID),
                        1, ref data) == false)
                    {
                        return 0;
                    }
                }
            }

            speed = data.MoveSpeed;
           
            int retnum = (int)(speed * m_MoveSpeed / 100.0f);

            return retnum;
        }

        /// <summary>
        /// Scales the owner's current EACD_ATTACKSPEED_FRAME value by the percentage, truncated
        /// toward zero: 50 at 20 gives 10.
        /// </summary>
        private int _addAttackSpeed(int iBase, int iCalculate, int a)
        {
            int speed = 0;
            Context.DynamicData.GetValue((int)EActorCalData.EACD_ATTACKSPEED_FRAME, out speed);

            return (int)(speed * m_AttackSpeed / 100.0f);
        }

        /// <summary>
        /// Listens to every death in the level. Only a victim with the PLAYER role type whose
        /// killer resolves to this buff's owner counts; a killer ID that resolves to no actor is
        /// logged as an error.
        /// </summary>
        private void _OnActorDeadEvent(object eventHolder, EventArgs e)
        {
            // victim must be dynamic actor or real player
            DynamicCharactor victim = eventHolder as DynamicCharactor;
            if (null == victim)
                return;

            if (victim.staticData.RoleType != CharactorDataDefine.EACTORROLETYPE.PLAYER)
                return;

            DeadEventArgs deathinfo = e as DeadEventArgs;
            if (null == deathinfo)
                return;

            // enemy must be dynamic actor or real player
            DynamicCharactor enemy = DynamicCharactorMgr.GetInstance().FindCharactor(deathinfo.iAttackActorID);
            if (null == enemy)
            {
                DevDebug.LogError("Fail to find killer " + deathinfo.iAttackActorID);
                return;
            }

            if (enemy != this.Context)
                return;

            _SkillCdTime();

        }

        private void _SkillCdTime()
        {
            // A kill after the lifetime has run out, but before the next Update stops the buff,
            // changes nothing.
            if (this.m_param.fLastedTime > 0 && this.m_fCurLastTime >= this.m_param.fLastedTime)
            {
                return;
            }

            // Subtracting from elapsed time lengthens the remaining time. With fLastedTime 10,
            // elapsed 9 and a 2-second extension, elapsed becomes 7 and 3 seconds remain; elapsed
            // time may go below 0.
            m_fCurLastTime -= m_ExtendTime;

            m_listTmp.Clear();
            ((CharactorData)Context.staticData).GetKeyExtraDataByFun((int value) =>
            {
                return true;
            }, m_listTmp);
 

            for (int i = 0; i < m_listTmp.Count; i++)
            {
                int skillid = m_listTmp[i];

                HeroSkillModel heroSkillModel = Context.GetSkillModelBySkillID(skillid);
                if (heroSkillModel == null)
                    continue;

                // The skill at index 2 keeps its cooldown.
                if (heroSkillModel.index == 2)
                    continue;

                // Cuts cdTime by a percentage, so 10 at 20 becomes 8; a percentage above 100 would
                // give a negative time, which is clamped to 0.
                float time = heroSkillModel.cdTime - heroSkillModel.cdTime * m_EndTimePercent / 100.0f;
                if (time < 0)
                    time = 0;

                heroSkillModel.cdTime = time;
            }

        }

        private void _Reset()
        {
            m_fCurLastTime = 0;
            m_AttackSpeed = 0;
            m_MoveSpeed = 0;
            m_ExtendTime = 0;
            m_EndTimePercent = 0;
        }

        /// <summary>
        /// Clears the same fields as _Reset, including the parameters read in Start.
        /// </summary>
        protected override void _Restart()
        {
            m_fCurLastTime = 0;
            m_AttackSpeed = 0;
            m_MoveSpeed = 0;
            m_ExtendTime = 0;
            m_EndTimePercent = 0;
        }
    }
}
