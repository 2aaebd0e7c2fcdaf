/*
 * Reflects part of incoming damage back at the attacker. Start subscribes _Damage to the level's
 * damage-request event and reads parameters 1 to 7. Every damage request then passes through
 * _Damage. It keeps only hits on this buff's character from allowed sources, computes a base
 * amount by rebound type, adds a share of one of the owner's attributes, and hands the result to
 * OnCDTime. OnCDTime builds a reversed DamageInfo tagged as returned damage and requests it
 * through the combat strategy. Stop removes the listener, so every Start needs a matching Stop.
 */
using selneRo.Generic.Assets.Scripts.GameLogic.Buff.Action;
using selneRo.Project.Assets.Scripts.GameLogic.GameStrategy.Combat;
using selneRo.Project.Assets.Scripts.GameLogic.Helper;
using selneRo.Project.Assets.Scripts.LevelScript.LevelConfig;
using selneRo.Project.Assets.Scripts.LevelScript.LevelUtility;
using xGameData.SkillEffect;
using xGameUtility;
using System;
using UnityEngine;
using selneRo.Project.Assets.Scripts.DataManager.SkillEffect;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteController.ActionController;
using selneRo.Project.Assets.Scripts.DataManager;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
using selneRo.Project.Assets.Scripts.GameLogic.Skill;

namespace selneRo.Project.Assets.Scripts.GameLogic.Buff.Action.ConcreteBuff
{
    public class BuffBaseAction15 : DynamicActorBuff
    {
        /// <summary>
        /// Parameter 1: 1 reflects a flat amount, 2 a percentage of the incoming damage, and 3 a
        /// percentage of the attacker's physical attack (normal attacks only).
        /// </summary>
        private int m_Reboundtype = -1;
        //反射技能来源 1增加普通攻击 2增加技能攻击 3同时增加
        private int m_Reboundsource1 = -1;
        /// <summary>
        /// Parameter 3; when it equals 1, reflection only happens while the character has an effect
        /// with ID 1.
        /// </summary>
        private int m_ReboundSource2 = -1;
        /// <summary>
        /// Parameter 4: the flat amount for type 1, or the whole-number percentage for types 2 and
        /// 3.
        /// </summary>
        private int m_ReboundBasic;
        //攻击力加成属性 1增加物理攻击百分比 2增加道术攻击百分比 3增加生命上限百分比 4增加魔法上限百分比
        private int m_ReboundAddType = -1;
        /// <summary>
        /// Parameter 6: whole-number percentage of the chosen owner attribute that is added to the
        /// reflected amount.
        /// </summary>
        private int m_ReboundAddPercent;
        /// <summary>
        /// Parameter 7 divided by 100 gives the share of the computed amount that is finally
        /// returned; 50 gives 0.5.
        /// </summary>
        private float m_ReboundPercent;

        /// <summary>
        /// Working amount for the current hit; it is set to zero on each qualifying event before
        /// being computed.
        /// </summary>
        private int m_damage;
        /// <summary>
        /// One object reused for every reflected hit and cleared after each request.
        /// </summary>
        private DamageInfo m_info;
        public override void Update(float fElpaseTime)
        {
            base.Update(fElpaseTime);
            if (State == BuffState.EBS_UNACTIVE)
            {
                return;
            }

            m_fCurLastTime += fElpaseTime;
            if (m_param.fLastedTime > 0f && m_fCurLastTime >= m_param.fLastedTime)
            {
                State = BuffState.EBS_STOP;
                base.Update(fElpaseTime);
                return;
            }
        }

        public override bool Start(BaseBuffParam param)
        {
            if (!base.Start(param))
            {
                return false;
            }

            // This subscription delivers every damage request in the level to _Damage, which then
            // filters by defender.
            LevelEventManager.GetInstance().AddEventListener(LevelEventDefine.ELE_ACTOR_EVENT_REQUESTDAMAGE, _Damage);
            _Reset();
            m_info = new DamageInfo();
            m_Reboundtype = Data.GetParam(1);
            m_Reboundsource1 = Data.GetParam(2);
            m_ReboundSource2 = Data.GetParam(3);
            m_ReboundBasic = Data.GetParam(4);
            m_ReboundAddType = Data.GetParam(5);
            m_ReboundAddPercent = Data.GetParam(6);
            m_ReboundPercent = Data.GetParam(7) / 100f;

            return true;
        }

        /// <summary>
        /// Example: type 2 with basic 30 and an incoming normal attack of 200 gives 200 * 30 / 100
        /// = 60. Add-type 1 with percent 10 and a physical attack of 500 adds 50, giving 110. A
        /// rebound share of 0.5 then returns 55 to the attacker.
        /// </summary>
        protected void _Damage(object sender, EventArgs param)
        {
            DynamicCharactor attacter = sender as DynamicCharactor;
            if (attacter == null)
                return ;
            
            var damage = param as DamageInfo;
            SkillEffectData SkillEffectData;
            DynamicCharactor Defender = DynamicCharactorMgr.GetInstance().FindCharactor(damage.iDefencerID);
            if (Defender == null)
                return;
            DynamicCharactor Attacker = DynamicCharactorMgr.GetInstance().FindCharactor(damage.iAttackID);
            if (Attacker != null)
            {
                // When the attacker is found, its role type must pass the filter in parameter 8;
                // if no attacker is found, this check is skipped.
                if (!UseHeroSkillHelper.CheckAffectRoleType(Attacker.staticData.RoleType, Data.GetParam(8)))
                    return;
            }
            // Only hits landing on this buff's own character are reflected.
            if (Context.InstanceID != damage.iDefencerID)
                return;
            // Ignores damage that this buff itself produced, so two characters carrying it do not
            // keep bouncing one hit back and forth.
            if (damage.iSourceID == Data.ID)
                return;
            if (!CharactorBuffActionMgr.GetInstance().HasEffect(Context.InstanceID, m_ReboundSource2) && m_ReboundSource2 == 1)
                return;
            m_damage = 0;
            if (damage.eSourceType == EDamageSourceType.EDST_ATTACK)
            {
                if (m_Reboundsource1 == 1 || m_Reboundsource1 == 3)
                {
                    if (m_Reboundtype == 1)
                    {
                        m_damage = m_ReboundBasic;
                    }
                    else if (m_Reboundtype == 2)
                    {
                        // Integer arithmetic: the product is divided by 100 and truncated, so 199
                        // damage at 30 gives 59.
                        m_damage = (int)(damage.iDamage * m_ReboundBasic / 100);
                    }
                    else if (m_Reboundtype == 3)
                    {
                        int dam = 0;
                        // Type 3 ignores the incoming amount and uses the attacker's physical
                        // attack. A critical hit also scales by the attacker's crit-damage
                        // percent: attack 400, basic 50 and crit 150 give 200 * 1.5 = 300. If the
                        // crit lookup fails, the amount stays zero.
                        if (Attacker.DynamicData.GetValue((int)CharactorAttribute.CA_PHYSIC_ATK, out dam))
                        {
                            if (damage.bCritical)
                            {
                                int crit = 0;
                                if (Attacker.DynamicData.GetValue((int)CharactorAttribute.CA_CritAttackHurtPercent, out crit))
                                    m_damage = (int)((dam * m_ReboundBasic / 100f) * (crit / 100f));
                            }
                            else
                                m_damage = (int)(dam * m_ReboundBasic / 100f);
                        }
                    }
                }
                else
                    return;
            }
            else if (damage.eSourceType == EDamageSourceType.EDST_SKILL)
            {
                if (m_Reboundsource1 == 2 || m_Reboundsource1 == 3)
                {
                    // Skill hits reflect only when the source ID resolves to skill effect data;
                    // this branch has no type 3 case, so type 3 leaves the base amount at zero.
                    if (SkillEffectDataManager.GetInstance().GetData(damage.iSourceID, out SkillEffectData))
                    {
                        if (m_Reboundtype == 1)
                        {
                            m_damage = m_ReboundBasic;
                        }
                        else if (m_Reboundtype == 2)
                        {
                            m_damage = (int)(damage.iDamage * m_ReboundBasic / 100);
                        }
                    }
                }
                else
                    return;
            }
            else
                return;

            // The bonus comes from the attribute of the buff's owner, not the attacker, and is
            // added on top of the base amount.
            if (m_ReboundAddType == 1)
            {
                int atkPhysic = 0;
                if (Context.DynamicData.GetValue((int)CharactorAttribute.CA_PHYSIC_ATK, out atkPhysic))
                {
                    m_damage += (int)(atkPhysic * (m_ReboundAddPercent / 100.00));
                }
            }
            else if (m_ReboundAddType == 2)
            {
                int atkmagic = 0;
                if (Context.DynamicData.GetValue((int)CharactorAttribute.CA_MagicAtk, out atkmagic))
                {
                    m_damage += (int)(atkmagic * (m_ReboundAddPercent / 100.00));
                }
            }
            else if (m_ReboundAddType == 3)
            {
                int maxhp = 0;
                if (Context.DynamicData.GetValue((int)CharactorAttribute.CA_HPMax, out maxhp))
                {
                    m_damage += (int)(maxhp * (m_ReboundAddPercent / 100.00));
                }
            }
            else if (m_ReboundAddType == 4)
            {
                int maxmp = 0;
                if (Context.DynamicData.GetValue((int)CharactorAttribute.CA_MPMax, out maxmp))
                {
                    m_damage += (int)(maxmp * (m_ReboundAddPercent / 100.00));
                }
            }
            // Reached for every qualifying hit, even when the computed amount is zero.
            OnCDTime(damage);
        }

        public override void Stop()
        {
            _Reset();
            // Removes the same handler added in Start; without this the handler would keep
            // receiving damage events after the buff ends.
            LevelEventManager.GetInstance().RemoveEventListener(LevelEventDefine.ELE_ACTOR_EVENT_REQUESTDAMAGE, _Damage);
            base.Stop();
        }

        public override DynamicActorBuff Clone()
        {
            return new BuffBaseAction15();
        }

        /// <summary>
        /// Swaps the attacker and defender fields of the incoming hit so the original attacker
        /// becomes the defender. It tags the hit as returned damage whose source is this buff's
        /// data ID, which the check in _Damage uses to skip it.
        /// </summary>
        private void OnCDTime(DamageInfo info)
        {
            if (info != null)
            {
                m_info.eAttackerType = info.eDefencerType;
                m_info.iAttackID = info.iDefencerID;
                m_info.iAttackTeamID = info.iDefencerTeamID;
                m_info.eDefencerType = info.eAttackerType;
                m_info.eSourceType = selneRo.Project.Assets.Scripts.LevelScript.LevelUtility.EDamageSourceType.EDST_RETURN;
                m_info.iSourceSkillID = m_param.CreatorSkillID;
                m_info.iSourceID = Data.ID;
                m_info.iDefencerTeamID = info.iAttackTeamID;
                m_info.iDefencerID = info.iAttackID;
                // Truncated after scaling, for example 110 * 0.5 = 55.
                m_info.iDamage = (int)(m_damage * m_ReboundPercent);
                m_info.eSourceIDType = EDamageType.AP_DAMAGE;
                CombatStrategy.GetInstance().RequestDamage(m_info);
                // Cleared after the request so the reused object carries nothing into the next
                // reflection.
                m_info.Clear();
            }
        }

        private void _Reset()
        {

            m_fCurLastTime = 0f;
            m_damage = 0;
        }

        protected override void _Restart()
        {

            m_fCurLastTime = 0f;
            m_damage = 0;
        }
    }
}
