/*
 * Timed self effect that re-casts one skill effect on the owner after a cooldown during which the
 * effect is absent, and that can drop the effect when the owner is hit. Update advances the
 * cooldown only while the effect is missing and calls InvokeSkillEffect1 once it is ready. For
 * hits on the owner, _OnDamageEvent may restart the cooldown and remove the effect. Stop stores
 * cooldown progress on the owner by buff ID and Start reads it back, so progress survives the buff
 * being stopped and started again.
 */
using System;
using selneRo.Generic.Assets.Scripts.GameLogic.Buff.Action;
using selneRo.Project.Assets.Scripts.DataManager;
using selneRo.Project.Assets.Scripts.DataManager.SkillEffect;
using selneRo.Project.Assets.Scripts.GameLogic.Buff.Action;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
using selneRo.Project.Assets.Scripts.GameLogic.GameStrategy.Combat;
using selneRo.Project.Assets.Scripts.GameLogic.Helper;
using selneRo.Project.Assets.Scripts.GameLogic.Skill.SkillEffect;
using selneRo.Project.Assets.Scripts.LevelScript.LevelUtility;
using xGameData;
using xGameUtility;
using xGameUtility.Helper;

namespace selneRo.Project.Assets.Scripts.GameLogic.Buff.Action.ConcreteBuff
{
	internal class BuffBaseAction1005 : DynamicActorBuff
    {
		private float m_CdTime;         //cd时间
		private float m_CdCurTime;      //当前运行时间
		/// <summary>
		/// True when param 2 is 0, in which case a hit on the owner zeroes cooldown progress.
		/// </summary>
		private bool m_ResetTime;       //刷新时间
		private int m_skilleffect1;     //技能ID
        /// <summary>
        /// True when param 3 is 0, in which case a hit leaves the effect in place.
        /// </summary>
        private bool m_DamageEnd;       //结算伤害后刷新
		
	    public override bool Start(BaseBuffParam param)
        {
            if (!base.Start(param))
            {
                return false;
            }
            _Reset();

            m_CdTime = Data.GetParam(0)/1000.0f;
			// A value of -1 from GetBuffOverTime means nothing was saved, so the cooldown starts
			// full and the effect is cast on the first Update; any other value resumes the saved
			// progress.
			if (Context.GetBuffOverTime(Data.ID)==-1)
			{
			    m_CdCurTime = m_CdTime;
			}
			else
			{
			    m_CdCurTime = Context.GetBuffOverTime(Data.ID);
			}

            m_skilleffect1 = Data.GetParam(1);
            m_ResetTime = Data.GetParam(2) != 0 ? false : true;
            m_DamageEnd = Data.GetParam(3) != 0 ? false : true;

           TSingleton<LevelEventManager>.GetInstance().AddEventListener(LevelEventDefine.ELE_ACTOR_EVENT_DAMAGE, _OnDamageEvent);

            return true;
        }


        public override void Stop()
        {
			if (Context != null)
			{
				// Saves current progress. If the effect is still on the owner, the saved value is
				// replaced by the full cooldown, so the next Start casts it immediately.
				Context.SetBuffOverTime(Data.ID, m_CdCurTime);
			    if (TSingleton<CharactorBuffActionMgr>.GetInstance().HasEffect(Context.InstanceID,m_skilleffect1))
			    {
				     Context.SetBuffOverTime(Data.ID, m_CdTime);
				     TSingleton<CharactorBuffActionMgr>.GetInstance().RemoveBuff(Context.InstanceID, m_skilleffect1, Context.InstanceID);
			    }
			}

            TSingleton<LevelEventManager>.GetInstance().RemoveEventListener(LevelEventDefine.ELE_ACTOR_EVENT_DAMAGE, _OnDamageEvent);
			
            _Reset();
            base.Stop();
        }

        public override DynamicActorBuff Clone()
        {
            return new BuffBaseAction1005();
        }

	    private void _OnDamageEvent(object actor, EventArgs e)
        {
		    DamageInfo info = e as DamageInfo;
			if (info == null || info.iDefencerID != Context.InstanceID)
			{
				return;
			}
			DynamicCharactor dynamic = DynamicCharactorMgr.GetInstance().FindCharactor(info.iAttackID);
            // Hits whose attacker can't be found are ignored entirely, including for the cooldown
            // reset.
            if (dynamic == null)
            {
                return;
            }
			if (m_ResetTime)
			{
                  m_CdCurTime = 0;
			}	
            
            if (m_DamageEnd)
            {
                return;
            }

            if (TSingleton<CharactorBuffActionMgr>.GetInstance().HasEffect(Context.InstanceID, m_skilleffect1))
            {
                TSingleton<CharactorBuffActionMgr>.GetInstance().RemoveBuff(Context.InstanceID, m_skilleffect1, Context.InstanceID);
            }
        }	
		
		
		private void InvokeSkillEffect1()
        {
            if (m_CdCurTime<m_CdTime)
			{
			    return ;
			}
			// Progress restarts here, and Update won't add to it again until the effect is gone
			// from the owner.
			m_CdCurTime=0.0f;
			
            SkillParam param = SkillParam.AutoCreate();
            param.raiser = Context;
            param.loc = Context.transform.position;
            param.Targetloc = param.loc;
			param.listTarget.Add(Context);
			if (TSingleton<SkillEffectInvoker>.GetInstance().InvokeEffect(m_skilleffect1, param))
            {
                
            }
        }

		
        private void _Reset()
        {
            m_fCurLastTime = 0.0f;
		
        }

        protected override void _Restart()
        {
            m_fCurLastTime = 0.0f;
		
        }

        public override void Update(float fElpaseTime)
        {
            base.Update(fElpaseTime);
            if (State == BuffState.EBS_STOP)
            {
                return;
            }			
            m_fCurLastTime +=fElpaseTime;
            if (m_param.fLastedTime > 0 && m_fCurLastTime >=(m_param.fLastedTime))
            {
                State = BuffState.EBS_STOP;
                return;
            }
			
			bool Istimebuff=false;
			Istimebuff=TSingleton<CharactorBuffActionMgr>.GetInstance().HasEffect(Context.InstanceID, m_skilleffect1);
			
			if (!Istimebuff)
			{
			    m_CdCurTime+=fElpaseTime;
			}
			
			// Example: with a 3 s cooldown and no effect present, progress climbs to 3, the effect
			// is cast and progress drops to 0, then stays at 0 while the effect lasts.
			if (m_CdCurTime>=m_CdTime&&!Istimebuff)
			{
			     InvokeSkillEffect1();
			}
        }

		
    }
}
