/*
 * Adds a bonus to damage requests that the owner takes part in, when the hit's damage kind, the
 * other party's role type and a hit-point condition on one side all match. Start reads ten params
 * from Data and subscribes _OnRequestDamage to the level's request-damage event. Stop unsubscribes
 * and clears every field. Update measures the buff's lifetime and advances m_curCD, which the
 * handler compares with m_param.fCDTime so the bonus fires at most once per cooldown window. On
 * firing, the handler raises info.iDamage in place, up to a cap, and may cast one skill effect on
 * the other party and the owner.
 */
using System;
using selneRo.Generic.Assets.Scripts.GameLogic.Buff;
using selneRo.Generic.Assets.Scripts.GameLogic.Buff.Action;
using selneRo.Project.Assets.Scripts.GameLogic.Helper;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
using selneRo.Project.Assets.Scripts.DataManager;
using xGameUtility;
using selneRo.Project.Assets.Scripts.GameLogic.Skill.SkillEffect;
using selneRo.Project.Assets.Scripts.GameLogic.Skill;
using selneRo.Project.Assets.Scripts.LevelScript;
using selneRo.Project.Assets.Scripts.LevelScript.LevelUtility;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteController.FSMController;
using xGameData.SkillEffect;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteController.FSMController.AbnormalAction;
using selneRo.Project.Assets.Scripts.DataManager.AbnormalAction;
using selneRo.Project.Assets.Scripts.DataManager.Combat;

namespace selneRo.Project.Assets.Scripts.GameLogic.Buff.Action.ConcreteBuff
{
    public class BuffBaseAction47 : DynamicActorBuff
    {
        /// <summary>
        /// Seconds since the last trigger. Start sets it to fCDTime so the first matching hit can
        /// fire at once, while _Restart sets it to 0 so a restarted buff waits a full cooldown.
        /// </summary>
        private float m_curCD    = 0;

        //Data
        private int   m_damagetype; // 伤害类型
        private int   m_damagetarget; // 判定对象
        private int   m_roletype; // 指定职业类型
        private int   m_attribute; // 匹配血量属性
        private int   m_comparetype; // 比例判断
        private int   m_comparemodth; // 判定方式
        private int   m_attributevalue; // 属性值
        private int   m_damageaddpercent; // 伤害百分比
        private int   m_maxadddamagevalue; // 增加伤害最大值
        private int   m_skilleffect; //抛出技能

        public BuffBaseAction47()
        {
        }

        public override void Update(float fElpaseTime)
        {
            base.Update(fElpaseTime);
            // Neither lifetime nor cooldown advances while State is EBS_NONE after base.Update.
            if (State == BuffState.EBS_NONE)
                return;

            m_fCurLastTime += fElpaseTime;

            // A fLastedTime of zero or less means this method never stops the buff.
            if (m_param.fLastedTime > 0
                && m_fCurLastTime >= m_param.fLastedTime)
            {
                State = BuffState.EBS_STOP;
                return;
            }

            // Cooldown is not advanced on the tick that stops the buff.
            m_curCD += fElpaseTime;
        }

        /// <summary>
        /// _Reset runs after base.Start succeeds and before the params are read, so no value from a
        /// previous run survives.
        /// </summary>
        public override bool Start(BaseBuffParam param)
        {
            if (false == base.Start(param))
                return false;

            _Reset();
            m_damagetype       = Data.GetParam(0);
            m_damagetarget     = Data.GetParam(1);
            m_roletype         = Data.GetParam(2);
            m_attribute        = Data.GetParam(3);
            m_comparetype      = Data.GetParam(4);
            m_comparemodth     = Data.GetParam(5);
            m_attributevalue   = Data.GetParam(6);
            m_damageaddpercent = Data.GetParam(7);
            m_maxadddamagevalue= Data.GetParam(8);
            m_skilleffect      = Data.GetParam(9);
            m_curCD            = m_param.fCDTime;

            //首先增加被动技能监听
            LevelEventManager.GetInstance().AddEventListener(LevelEventDefine.ELE_ACTOR_EVENT_REQUESTDAMAGE, _OnRequestDamage);
            return true;
        }

        public override void Stop()
        {
            // Unsubscribing is skipped when Context is null, but the fields are still cleared
            // before base.Stop.
            if (null != Context)
            {
                LevelEventManager.GetInstance().RemoveEventListener(LevelEventDefine.ELE_ACTOR_EVENT_REQUESTDAMAGE, _OnRequestDamage);
            }

            _Reset();
            base.Stop();
        }

        public override DynamicActorBuff Clone()
        {
            return new BuffBaseAction47();
        }

        /// <summary>
        /// Skips casting in PVP when the owner is valid and its role ID passes IsServerHeroTestID,
        /// when no effect ID is set, or when the target is null. The target list holds the other
        /// party first, then the owner, and the cast is centred on the owner's position. The
        /// InvokeEffect result is not used.
        /// </summary>
        void _invokeeffect(DynamicCharactor target)
        {
            if (CombatDataRemoteManager.GetInstance().comBatModel == CombatModel.PVP
                && CharactorHelper.IsValid(Context)
                && UseHeroSkillHelper.IsServerHeroTestID(Context.staticData.RoleID))
            {
                return;
            }

            if (m_skilleffect == 0)
                return;

            if (null == target)
                return;

            SkillParam param = SkillParam.AutoCreate();
            param.raiser = Context;
            param.loc = Context.transform.position;
            param.Targetloc = param.loc;
            param.listTarget.Add(target);
            param.listTarget.Add(Context);
            if (SkillEffectInvoker.GetInstance().InvokeEffect(m_skilleffect, param))
            {

            }
        }

        //开始处理
        void _OnRequestDamage(object actor, EventArgs e)
        {
            DamageInfo info = e as DamageInfo;
            if (null == info)
                return;

            if (!_CheckDamageType(info))
                return;

            DynamicCharactor target = null;

            // With m_damagetarget 0, the owner must be the attacker and the defender is the other
            // party; 1 reverses this. Any other value skips both blocks and leaves target null, so
            // a cooldown-ready hit still gets the bonus but no effect is cast.
            if (m_damagetarget == 0)
            {
                if (Context.InstanceID != info.iAttackID)
                    return;

                target = DynamicCharactorMgr.GetInstance().FindCharactor(info.iDefencerID);

                // A missing other party, or one whose role type fails CheckAffectRoleType against
                // m_roletype, ends handling.
                if (null == target || false == UseHeroSkillHelper.CheckAffectRoleType(target.staticData.RoleType, m_roletype))
                    return;

                // The sign of m_attribute picks whose attribute is tested: a negative value tests
                // the other party, and zero or positive tests the owner.
                if (m_attribute < 0)
                {
                    if (!_CheckDamage(target))
                        return;
                }
                else
                {
                    if (!_CheckDamage(Context))
                        return;
                }
            }
            else if (m_damagetarget == 1)
            {
                if (Context.InstanceID != info.iDefencerID)
                    return;

                target = DynamicCharactorMgr.GetInstance().FindCharactor(info.iAttackID);

                if (null == target || false == UseHeroSkillHelper.CheckAffectRoleType(target.staticData.RoleType, m_roletype))
                    return;

                if (m_attribute < 0)
                {
                    // This looks the attacker up again, so it tests the same character as target.
                    if (!_CheckDamage(DynamicCharactorMgr.GetInstance().FindCharactor(info.iAttackID)))
                        return;
                }
                else
                {
                    if (!_CheckDamage(Context))
                        return;
                }
            }

            if(m_curCD >= m_param.fCDTime)
            {
                // The percent is scaled by Overlay. Example: m_damageaddpercent 20, Overlay 2 and
                // iDamage 500 give 20*2/100*500 = 200. With m_maxadddamagevalue 150 the bonus
                // becomes 150 and iDamage becomes 650. A cap of 0 adds nothing, and the cast
                // truncates toward zero.
                int damagevalue = (int)(m_damageaddpercent * Overlay / 100.0f * info.iDamage);
                damagevalue = UnityEngine.Mathf.Min(damagevalue, m_maxadddamagevalue);
                info.iDamage += damagevalue;
                _invokeeffect(target);
                // The cooldown restarts only when the bonus is applied.
                m_curCD = 0;
            }
        }

        /// <summary>
        /// Maps m_damagetype to a filter: 0 needs iSourceID 0, 1 needs a nonzero iSourceSkillID, 2
        /// takes only AD, 3 takes only AP, 4 takes anything but REAL_DAMAGE, and 5 accepts all. Any
        /// other value rejects every hit.
        /// </summary>
        bool _CheckDamageType(DamageInfo info)
        {
            if (m_damagetype == 0)
            {
                if (info.iSourceID != 0)
                    return false;
            }
            else if (m_damagetype == 1)
            {
                if (info.iSourceSkillID == 0)
                    return false;
            }
            else if (m_damagetype == 2)
            {
                if (info.eSourceIDType != EDamageType.AD_DAMAGE)
                    return false;
            }
            else if (m_damagetype == 3)
            {
                if (info.eSourceIDType != EDamageType.AP_DAMAGE)
                    return false;
            }
            else if (m_damagetype == 4)
            {
                if (info.eSourceIDType == EDamageType.REAL_DAMAGE)
                    return false;
            }
            else if (m_damagetype == 5)
            {
                //do nothing 
            }
            else
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Reads the attribute whose ID is the absolute value of m_attribute, plus a paired maximum
        /// attribute; if either read fails, the check fails. Only the three IDs listed have a pair,
        /// and any other ID leaves -1 as the maximum's ID.
        /// </summary>
        bool _CheckDamage(DynamicCharactor target)
        {
            if (!CharactorHelper.IsValid(target))
                return false;

            int currenthp = 0;
            if (!target.DynamicData.GetValue(UnityEngine.Mathf.Abs(m_attribute), out currenthp))
                return false;

            int currentmaxhp = 0;
            int maxhpatrribute = -1;
            if (UnityEngine.Mathf.Abs(m_attribute) == 2101)
                maxhpatrribute = 2105;
            else if (UnityEngine.Mathf.Abs(m_attribute) == 2301)
                maxhpatrribute = 2303;
            else if (UnityEngine.Mathf.Abs(m_attribute) == 2201)
                maxhpatrribute = 2205;

            if (!target.DynamicData.GetValue(maxhpatrribute, out currentmaxhp))
                return false;

            // m_comparetype 0 compares the raw value and 1 compares it as a percentage of the
            // maximum. m_comparemodth 0 passes when the value is at or above m_attributevalue, and
            // 1 passes when it is below. Other values of either field pass without a test.
            if (m_comparetype == 0)
            {
                if (m_comparemodth == 0)
                {
                    if (currenthp < m_attributevalue)
                        return false;
                }
                else if (m_comparemodth == 1)
                {
                    if (currenthp >= m_attributevalue)
                        return false;
                }

            }
            else if(m_comparetype == 1)
            {
                if (m_comparemodth == 0)
                {
                    // Example: 300 of 1000 gives 30.0; with m_attributevalue 50, mode 0 fails and
                    // mode 1 passes.
                    if (((float)currenthp / (float)currentmaxhp) * 100.0f < m_attributevalue)
                        return false;
                }
                else if (m_comparemodth == 1)
                {
                    if (((float)currenthp / (float)currentmaxhp) * 100.0f >= m_attributevalue)
                        return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Unlike Start, a restart zeroes the cooldown, and it also restarts the lifetime; the
        /// other params keep their Start values.
        /// </summary>
        protected override void _Restart()
        {
            m_curCD = 0;
            // A restart reloads the threshold from Data.
            m_attributevalue = Data.GetParam(6);
            m_fCurLastTime = 0;
        }

        /// <summary>
        /// Zeroes every param and both timers so nothing from a previous run carries into the next
        /// Start.
        /// </summary>
        void _Reset()
        {
            m_curCD            = 0;
            m_damagetype       = 0; // 伤害类型
            m_damagetarget     = 0; // 判定对象
            m_roletype         = 0; // 指定职业类型
            m_attribute        = 0; // 匹配血量属性
            m_comparetype      = 0; // 比例判断
            m_comparemodth     = 0; // 判定方式
            m_attributevalue   = 0; // 属性值
            m_damageaddpercent = 0; // 增加伤害百分比
            m_maxadddamagevalue= 0; // 增加伤害最大值
            m_skilleffect      = 0; // 技能效果ID
            m_fCurLastTime     = 0;
        }
    }
}
