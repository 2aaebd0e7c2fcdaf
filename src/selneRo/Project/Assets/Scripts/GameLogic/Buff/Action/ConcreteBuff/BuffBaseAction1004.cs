/*
 * Low-health buff that handles damage events where the owner is the attacker, comparing the
 * owner's current fight HP, as a percentage of max HP, against a threshold. Below the threshold it
 * applies up to eight skill effects to the owner, gated by a cooldown. At or above the threshold,
 * any of those effects still on the owner are removed. m_Starteffect records whether the effects
 * were applied, so each crossing acts once. Stop removes the effects before the listener is
 * dropped.
 */
using System;
using System.Collections.Generic;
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
	//自己血量低于一定百分比------可用技能ID

	internal class BuffBaseAction1004 : DynamicActorBuff
    {
		/// <summary>
		/// Filled from params 2 to 9, zeros included; Start clears it first through _Reset.
		/// </summary>
		private List<int> m_skillidlist=new List<int>();
        private float m_AttributeValue;
        private float m_CdTime;
        private float m_CdCurTime;
        private bool m_Starteffect;
        
		
	    public override bool Start(BaseBuffParam param)
        {
            if (!base.Start(param))
            {
                return false;
            }
            _Reset();

			

            m_AttributeValue = Data.GetParam(0);
			// The cooldown param is in milliseconds, so 1500 becomes 1.5 seconds. Setting the
			// current time equal to it lets the first trigger fire at once.
			m_CdTime = Data.GetParam(1)/1000.0f;
			m_CdCurTime = m_CdTime;
			
			for(int i=2;i<10;i++)
			{
			    m_skillidlist.Add(Data.GetParam(i));
			}
			
			TSingleton<LevelEventManager>.GetInstance().AddEventListener(LevelEventDefine.ELE_ACTOR_EVENT_DAMAGE, _OnDamageEvent);    //监听受伤事件
            return true;
        }


        public override void Stop()
        {
			// Removal has to run before _Reset, which clears the ID list this loop walks.
			for(int i=0;i<m_skillidlist.Count;i++)
			{
			    if(TSingleton<CharactorBuffActionMgr>.GetInstance().HasEffect(Context.InstanceID,m_skillidlist[i]))
				{
				    TSingleton<CharactorBuffActionMgr>.GetInstance().RemoveBuff(Context.InstanceID, m_skillidlist[i], Context.InstanceID);
				}
			}
			
            TSingleton<LevelEventManager>.GetInstance().RemoveEventListener(LevelEventDefine.ELE_ACTOR_EVENT_DAMAGE, _OnDamageEvent);
            _Reset();
            base.Stop();
        }

        public override DynamicActorBuff Clone()
        {
            return new BuffBaseAction1004();
        }

        private void _OnDamageEvent(object actor, EventArgs e)
        {
			DamageInfo info = e as DamageInfo;
			if (info == null || info.iAttackID != Context.InstanceID)
			{
				return;
			}
			
			int hp=0;
			int totalhp=0;
			if (!Context.DynamicData.GetValue((int)DynamicCharactorValueType.eUpdateValue_FightHp, out hp))
			{
				return ;
			}
			if (!Context.DynamicData.GetValue((int)DynamicCharactorValueType.eMaxValue_Hp, out totalhp))
			{
				return ;
			}
			// Example: 300 of 1000 HP gives 30, and with a threshold of 40 the effects are
			// applied. A max HP of 0 makes the float division yield infinity or NaN rather than
			// throw.
			float Per = (hp / (float)totalhp * 100);
			if (m_AttributeValue>Per&&!m_Starteffect)
			{
			    InvokeSkillEffect();
			}
			else if(m_AttributeValue<=Per&&m_Starteffect)
			{
			    for(int i=0;i<m_skillidlist.Count;i++)
			    {
				    if(TSingleton<CharactorBuffActionMgr>.GetInstance().HasEffect(Context.InstanceID,m_skillidlist[i]))
				       TSingleton<CharactorBuffActionMgr>.GetInstance().RemoveBuff(Context.InstanceID, m_skillidlist[i], Context.InstanceID);
			    }
				m_Starteffect=false;
			}
        }


        private void InvokeSkillEffect()
        {
            // While cooling down nothing is applied and m_Starteffect stays false, so a later
            // damage event that is still below the threshold retries.
            if (m_CdCurTime < m_CdTime)
			{
			     return ;
			}

            SkillParam param = SkillParam.AutoCreate();
            param.raiser = Context;
            param.loc = Context.transform.position;
            param.Targetloc = param.loc;
			param.listTarget.Add(Context);
			if (param.listTarget.Count>0)
            {
                for(int i=0;i<m_skillidlist.Count;i++)
				{
				    // The result of each InvokeEffect is ignored; the flag and cooldown are set
				    // whether or not any effect succeeded.
				    if(TSingleton<SkillEffectInvoker>.GetInstance().InvokeEffect(m_skillidlist[i], param))
                    {
                    }
				}				
				m_Starteffect=true;
				m_CdCurTime=0;
            }
        }
        private void _Reset()
        {
			m_skillidlist.Clear();
            m_fCurLastTime = 0.0f;
            m_CdCurTime = 0.0f;
        }

        protected override void _Restart()
        {
			m_skillidlist.Clear();
            m_fCurLastTime = 0.0f;
            m_CdCurTime = 0.0f;
        }

        public override void Update(float fElpaseTime)
        {
            base.Update(fElpaseTime);
            if (State == BuffState.EBS_STOP)
            {
                return;
            }			
            m_fCurLastTime += fElpaseTime;
            if (m_param.fLastedTime > 0 && m_fCurLastTime >= (m_param.fLastedTime))
            {
                State = BuffState.EBS_STOP;
                return;
            }
            // Cooldown time only grows here; InvokeSkillEffect resets it to 0 after applying the
            // effects.
            m_CdCurTime+=fElpaseTime;
        }

    }
}
