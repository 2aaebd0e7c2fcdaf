#region Class Comment
/********************************************************************
**	Desc： BuffBaseAction1007	受到指定类型伤害时按比例免疫、反弹并治疗
*********************************************************************/
#endregion

using xGameData.Charactor;
using selneRo.Generic.Assets.Scripts.GameLogic.Buff.Action;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
using selneRo.Project.Assets.Scripts.GameLogic.GameStrategy.Combat;
using selneRo.Project.Assets.Scripts.GameLogic.Skill.SkillEffect.Invokers;
using selneRo.Project.Assets.Scripts.LevelScript.LevelUtility;

namespace selneRo.Project.Assets.Scripts.GameLogic.Buff.Action.ConcreteBuff
{
    /// <summary>
    /// Gives the owning actor a reactive shield. While the buff runs, each incoming hit of the
    /// configured damage type is reduced by the immunity percentage, a share of it is sent back to
    /// the attacker, and a share heals the owner. Start reads six integer parameters, turns the
    /// three percentages into fractions, and subscribes _OnRequestDamage to the level's
    /// request-damage event; Stop unsubscribes it. Both the reflected damage and the heal are
    /// computed from the hit before it is reduced, and each handled hit uses up one trigger. Update
    /// ends the buff when its duration passes or, if the trigger count is positive, when the
    /// triggers run out.
    /// </summary>
    public class BuffBaseAction1007 : DynamicActorBuff
    {
	    //参数1		伤害类型	"物理伤害 #1
	        //魔法伤害 #2
	        //真实伤害 #3
	        //全部伤害 #4"
	    //参数2		免疫比例	
	    //参数3		反弹比例	
	    //参数4		治疗比例
	    //参数5		最大治疗值
	    //参数6		触发次数		x次后结束，0为不限次数

        protected int	m_damagetype;   
	    protected float	m_immunityPer;  
	    protected float	m_resboundPer;  
	    protected float	m_healPer;      
	    protected int	m_maxdamage;    
	    protected float m_curcdtime;
        protected float m_cdtime;       
        protected float m_damagetime;

        public BuffBaseAction1007()
        {
        }

        public override void Update(float fElpaseTime)
        {
            // The state is checked after base.Update, so a buff already stopped there or by the
            // damage handler does no further timing work.
            base.Update(fElpaseTime);

            if (State == BuffState.EBS_STOP)
            {
                return;
            }
            //延续时间
            m_fCurLastTime += fElpaseTime;

            //buff持续时间到了
            if (m_param.fLastedTime > 0 && m_fCurLastTime >= m_param.fLastedTime)
            {
                // Reached only when fLastedTime is positive. Zero or less means the buff has no
                // time limit.
                State = BuffState.EBS_STOP;
                return;
            }

            //触发次数用完
            if (m_curcdtime <= 0 && m_damagetime > 0)
            {
                // A configured trigger count of 0 means unlimited, so only a positive count can
                // end the buff here. In the unlimited case m_curcdtime keeps falling below zero
                // with no effect.
                State = BuffState.EBS_STOP;
                return;
            }                       
        }

        public override bool Start(BaseBuffParam param)
        {
            if (!base.Start(param))
            {
                return false;
            }

            // _Reset runs after base.Start and before the parameters are read, so every value
            // below comes from the current Data and not from an earlier run of this instance.
            _Reset();
            m_cdtime = m_param.fCDTime;
            m_damagetype = Data.GetParam(0);
            // Percent parameters become fractions: a configured 50 gives 0.5.
            m_immunityPer = Data.GetParam(1) / 100.0f;
            m_resboundPer = Data.GetParam(2) / 100.0f;
            m_healPer = Data.GetParam(3) / 100.0f;
            m_maxdamage = Data.GetParam(4);
            // The configured count is kept apart from the remaining count so the stop checks can
            // tell an unlimited (0) count from an exhausted one.
            m_damagetime = Data.GetParam(5);
            //剩余触发次数
            m_curcdtime = m_damagetime;
            // The listener receives damage requests for every actor. _OnRequestDamage keeps only
            // those where this buff's Context is the defender.
            xGameUtility.TSingleton<LevelEventManager>.GetInstance().AddEventListener(LevelEventDefine.ELE_ACTOR_EVENT_REQUESTDAMAGE, _OnRequestDamage);
            return true;
        }

        public override void Stop()
        {
            if (Context != null)
            {
                // Removing the listener ends the damage handling. This is skipped when the buff
                // has no Context.
                xGameUtility.TSingleton<LevelEventManager>.GetInstance().RemoveEventListener(LevelEventDefine.ELE_ACTOR_EVENT_REQUESTDAMAGE, _OnRequestDamage);
            }
            _Reset();
            base.Stop();
        }

        public override DynamicActorBuff Clone()
        {
            return new BuffBaseAction1007();
        }

        private void _OnRequestDamage(object actor, System.EventArgs e)
        {
            // The trigger check is repeated here because several hits can arrive between two
            // Update calls. A spent buff must ignore them and not use more triggers.
            if (m_curcdtime <= 0 && m_damagetime > 0)
            {
                State = BuffState.EBS_STOP;
                return;
            }
            //Buff减伤，反伤

            DamageInfo info = e as DamageInfo;

            //DamageInfo.iSource 等于buffid不处理   
            if (info == null)
            {
                return;
            }
            // A hit whose source ID equals this buff's data ID is reflected damage made by
            // _requestdamage, whether from this actor or another one holding the same buff.
            // Skipping it keeps reflections from bouncing back and forth.
            if (info.iSourceID == Data.ID)
            {
                return;
            }
            //DamageInfo.iDefencerID 不是自己不处理
            if (Context.InstanceID != info.iDefencerID)
            {
                return;
            }
            //不满足伤害类型不处理
            if (!_CheckDamageType(info))
            {
                return;
            }

            // Reflection and heal both read info.iDamage before the next lines reduce it. Example:
            // 200 damage with 50% immunity, 30% rebound and 20% heal sends 60 back, heals 40
            // (subject to the cap) and leaves 100.
            _requestdamage(info);
          
            _requestheal(info);
            // The reduced value is written into the shared DamageInfo object, so later readers of
            // it see the smaller damage. The cast truncates: 75 × 0.5 = 37.5 becomes 37.
            info.iDamage = (int)(info.iDamage * (1f - m_immunityPer));
            // Each handled hit uses one trigger, also when the count is unlimited.
            m_curcdtime--;
        }

        private void _requestdamage(DamageInfo info)
        {
            if (info == null)
            {
                return;
            }
            //找不到actor
            if (DynamicCharactorMgr.GetInstance().FindCharactor(info.iDefencerID) == null)
            {
                return;
            }
            // The reflected hit swaps attacker and defender IDs, teams and types, so the original
            // attacker becomes the defender.
            DamageInfo tempdamageInfo = new DamageInfo();
            tempdamageInfo.iAttackID = info.iDefencerID;
            tempdamageInfo.iDefencerID = info.iAttackID;
            tempdamageInfo.iAttackTeamID = info.iDefencerTeamID;
            tempdamageInfo.iDefencerTeamID = info.iAttackTeamID;
            tempdamageInfo.eAttackerType = info.eDefencerType;
            tempdamageInfo.eDefencerType = info.eAttackerType;
            // Tagging the source with this buff's data ID is what lets _OnRequestDamage ignore the
            // reflected hit.
            tempdamageInfo.iSourceID = Data.ID;
            tempdamageInfo.eSourceType = EDamageSourceType.EDST_RETURN;
            tempdamageInfo.eSourceIDType = EDamageType.AP_DAMAGE;

            // Truncated to int: 33 damage at 30% gives 9.9, which is sent as 9.
            tempdamageInfo.iDamage = (int)(info.iDamage * m_resboundPer);
            xGameUtility.TSingleton<CombatStrategy>.GetInstance().RequestDamage(tempdamageInfo);


        }

        private void _requestheal(DamageInfo info)
        {
            if (info == null)
            {
                return;
            }
            if (DynamicCharactorMgr.GetInstance().FindCharactor(info.iDefencerID) == null)
            {
                return;
            }
            HealParam hp = new HealParam();
            hp.healType = HealParam.HealType.HP;
            hp.healMethod = HealParam.HealMethod.FIX_VALUE;
            hp.healValue = (int)(info.iDamage * m_healPer);
            hp.raiser = Context;
            // Raiser and target are both the buff's owner, which is the defender matched in
            // _OnRequestDamage.
            hp.healTarget = Context;
            hp.skillEffectId = info.iSourceID;
            // The configured maximum heal caps the heal; without a positive value it stays int.MaxValue.
            hp.healMaxValue = m_maxdamage > 0 ? m_maxdamage : int.MaxValue;
            hp.BuffLayerAdd = Overlay;

            xGameUtility.TSingleton<CombatStrategy>.GetInstance().RequestHeal(hp);			
        }

        /// <summary>
        /// Matches when the configured type equals the integer value of the hit's eSourceIDType, or
        /// when it is 4, which accepts every type.
        /// </summary>
        private bool _CheckDamageType(DamageInfo info)
        {
            //4 全部伤害
            if (m_damagetype == (int)info.eSourceIDType || m_damagetype == 4)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Resets the remaining triggers to the configured count along with the time, so a
        /// limited buff is renewed after a restart.
        /// </summary>
        protected override void _Restart()
        {
            m_curcdtime = m_damagetime;
            m_fCurLastTime = 0;
        }

        /// <summary>
        /// Clears the configuration and counters. Start calls it before reading parameters, and
        /// Stop calls it before base.Stop.
        /// </summary>
        void _Reset()
        {
            m_damagetype = 0;   
	        m_immunityPer = 0;  
	        m_resboundPer = 0;  
	        m_healPer = 0;      
	        m_maxdamage = 0;    
            m_curcdtime = 0;
            m_fCurLastTime = 0;
        }
    }
}
