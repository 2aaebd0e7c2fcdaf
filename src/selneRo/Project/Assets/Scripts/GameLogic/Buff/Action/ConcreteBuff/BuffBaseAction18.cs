/*
 * Hides the main hero by setting a buff bit in its visible mask after a countdown, and reveals it
 * again on movement, attacks, being hit or skill use, depending on configured flags. Start refuses
 * the buff in PVP when the server role-visible parameter is 1. It reads the countdown, the
 * interrupt flags and up to three skill effect IDs, then subscribes to attack and skill-success
 * events. Update lowers the countdown while the hero stands idle, hides the hero at zero, and
 * reveals it on movement. Stop_Hide clears the bit, invokes the configured skill effects on the
 * character and ends a timed buff.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using selneRo.Generic.Assets.Scripts.GameLogic.Buff.Action;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteController.ActionController;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteController.FSMController;
using selneRo.Project.Assets.Scripts.GameLogic.Helper;
using selneRo.Project.Assets.Scripts.LevelScript.LevelConfig;
using selneRo.Project.Assets.Scripts.LevelScript.LevelUtility;
using xGameUtility;
using xGameData.SkillEffect;
using selneRo.Project.Assets.Scripts.DataManager.SkillEffect;
using selneRo.Project.Assets.Scripts.GameLogic.Skill.SkillEffect;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
using selneRo.Project.Assets.Scripts.DataManager;
using selneRo.Project.Assets.Scripts.DataManager.Combat;

namespace selneRo.Project.Assets.Scripts.GameLogic.Buff.Action.ConcreteBuff
{
    public class BuffBaseAction18 : DynamicActorBuff
    {
        protected BattleStateController m_BattleState;

        /// <summary>
        /// Seconds left before hiding; Update counts it down, and interruptions reset it to
        /// m_fVisibleTime.
        /// </summary>
        private float m_fNeedTime;
        /// <summary>
        /// Full countdown from parameter 0, given in milliseconds; 1500 becomes 1.5 seconds.
        /// </summary>
        private float m_fVisibleTime;
        /// <summary>
        /// Nonzero skill effect IDs from parameters 3 to 5, invoked on the character each time it
        /// is revealed.
        /// </summary>
        private List<Int32> m_InvokeSkillIDList = new List<Int32>();
       
        /// <summary>
        /// These flags are true when their parameters (2, 6, 7 and 8) equal 1.
        /// </summary>
        private bool m_AttackInterrupt = false;
        private bool m_AttackedInterrupt = false;
        private bool m_UseSkillInterrupt = false;                  
        private bool m_NormalAttackInterrupt = false;
        private bool m_SummonerSkillInterrupt = false;

        /// <summary>
        /// Parameter 1; when true, moving restarts the countdown and reveals a hidden character.
        /// </summary>
        private bool m_MoveInterrupt = false;
        /// <summary>
        /// The character's state machine; Update reads its Idle state and returns early while it is
        /// null.
        /// </summary>
        private TCharactorFSMController<DynamicCharactor>  controller;
        
        public override void Update(float fElpaseTime)
        {
            base.Update(fElpaseTime);
            if (State == BuffState.EBS_UNACTIVE)
            {
               
                return;
            }

            if (controller == null || Context == null)
            {
                return;
            }

            m_fCurLastTime += fElpaseTime;
           
            // The countdown runs only while the character stands still in Idle, or at any time
            // when movement does not interrupt; otherwise it restarts from the full value.
            if ((Context.GetVelocity() == Vector3.zero && controller.CurrentState == (int) FSMType.Idle) || !m_MoveInterrupt)
            {
                m_fNeedTime = m_fNeedTime - fElpaseTime;
            }
            else
            {
                m_fNeedTime = m_fVisibleTime;
            }
            // Hides only when the countdown has run out and the bit is not yet set, so Start_Hide
            // is not repeated every frame.
            if (m_fNeedTime <= 0 && (Context.mVisibleMask.Value & (1 << ((int)EActorVisibleMask.EAVM_BUFF_VISIBLE))) == 0)
            {
                Start_Hide();
            }

            if (m_param.fLastedTime > 0f
                && m_fCurLastTime >= m_param.fLastedTime)
            {
                State = BuffState.EBS_STOP;
                base.Update(fElpaseTime);
                return;
            }

            // Checked after the expiry test, so a moving character is revealed here only while the
            // buff is still running.
            if (Context.GetVelocity() != Vector3.zero && m_MoveInterrupt && (Context.mVisibleMask.Value & (1 << ((int)EActorVisibleMask.EAVM_BUFF_VISIBLE))) != 0)
            {
                Stop_Hide();
            }
           
        }

        public override void Stop()
        {
            // Reveals first, so the reveal skill effects fire and the bit is cleared while the
            // character is still attached.
            Stop_Hide();
            LevelEventManager.GetInstance().RemoveEventListener(LevelEventDefine.ELE_ACTOR_EVENT_ATK, _OnAttackEvent);
            LevelEventManager.GetInstance().RemoveEventListener(LevelEventDefine.ELE_ACTOR_EVENT_USE_SKILL_SUCCESS, _OnActorUseSkillSuccess);
            _Reset();
            base.Stop();
        }

        public override DynamicActorBuff Clone()
        {
            return new BuffBaseAction18();
        }
    
        public override bool Start(BaseBuffParam param)
        {
            if (!base.Start(param))
            {
                return false;
            }
            // In PVP the server parameter decides: a value of 1 refuses the buff, and a failed
            // lookup leaves 0, so the buff proceeds.
            if (CombatDataRemoteManager.GetInstance().comBatModel == CombatModel.PVP)
            {
                int visibleMask = 0;
                if (LevelInfoManager.GetInstance().GetCombatGloableParam(GlobalDefine.LUA_PARAM_SERVER_ROLEVISIBLE,out visibleMask))
                {
                }
                if (visibleMask == 1)
                {
                    return false;
                }
            }
            // Empties the skill list before it is refilled from parameters 3 to 5 below.
            _Reset();
            m_fNeedTime = Data.GetParam(0)/1000f;
            m_fVisibleTime = m_fNeedTime;

            m_MoveInterrupt = Data.GetParam(1) == 1;
            m_AttackInterrupt = Data.GetParam(2) == 1; 
            m_AttackedInterrupt = Data.GetParam(6) == 1;
            m_UseSkillInterrupt = Data.GetParam(7) == 1;
            m_NormalAttackInterrupt = Data.GetParam(8) == 1;
            m_SummonerSkillInterrupt = Data.GetParam(9) == 1;
      
            for (int i = 3; i < 6; i++)
            {
                if (Data.GetParam(i) == 0) continue;
                m_InvokeSkillIDList.Add(Data.GetParam(i));
            }
            m_BattleState = Context.GetController<BattleStateController>() as BattleStateController;
            controller = Context.GetController<LevelEventFSMController>();
            // Both listeners are removed in Stop; a Start without a matching Stop would leave them
            // subscribed.
            LevelEventManager.GetInstance().AddEventListener(LevelEventDefine.ELE_ACTOR_EVENT_ATK, _OnAttackEvent);
            LevelEventManager.GetInstance().AddEventListener(LevelEventDefine.ELE_ACTOR_EVENT_USE_SKILL_SUCCESS, _OnActorUseSkillSuccess);
            
          
            return true;
        }

        private void _Reset()
        {
            m_InvokeSkillIDList.Clear();
            
      
            m_fCurLastTime = m_fVisibleTime;
            m_fNeedTime = m_fVisibleTime;
        }

        private void Start_Hide()
        {
            // Only the main hero's visibility is changed; on other characters the countdown runs
            // but nothing is hidden.
            if (Context.InstanceID != LevelInfoManager.GetInstance().GetMainHeroID())
            {
                return;
            }
            if (Context != null && Context.Alive.Value)
            {
                // Sets the buff bit with OR, so the other bits of the current mask stay as they
                // are.
                Context.SetActorVisible(Context.mVisibleMask.Value | (1 << ((int)EActorVisibleMask.EAVM_BUFF_VISIBLE)));
            }
        }

        private void Stop_Hide()
        {
            if (!CharactorHelper.IsValid(Context))
            {
                return;
            }
            if (Context.InstanceID != LevelInfoManager.GetInstance().GetMainHeroID())
            {
                return;
            }
            // Acts only when the buff bit is currently set; calls made while visible invoke no
            // effects and do not stop the buff.
            if (Context != null && ((Context.mVisibleMask.Value & (1 << ((int)EActorVisibleMask.EAVM_BUFF_VISIBLE))) == (1 << ((int)EActorVisibleMask.EAVM_BUFF_VISIBLE))))
            {
                
                m_fNeedTime = m_fVisibleTime;
                // Clears only the buff bit, and the 0xFF mask also limits the result to the low
                // eight bits.
                Context.SetActorVisible(Context.mVisibleMask.Value & (0xFF & ~(1 << ((int)EActorVisibleMask.EAVM_BUFF_VISIBLE))));
                // Each configured skill effect is invoked with the character as both raiser and
                // only target.
                for (int i = 0; i < m_InvokeSkillIDList.Count; i++)
                {
                    DataManager.SkillParam skillParam = SkillParam.AutoCreate();
                    skillParam.raiser = Context;
                    skillParam.listTarget.Add(Context);
                    SkillEffectInvoker.GetInstance().InvokeEffect(m_InvokeSkillIDList[i], skillParam);
                }
                // A timed buff ends on its first reveal; one without a positive lasting time stays
                // active and can hide again after the countdown.
                if (m_param == null || m_param.fLastedTime > 0)
                {
                    State = BuffState.EBS_STOP;
                }
            }
        }

        /// <summary>
        /// Reveals the character when it successfully uses a skill itself and the skill-use flag is
        /// set.
        /// </summary>
        private void _OnActorUseSkillSuccess(object sender, EventArgs e)
        {
            DynamicCharactor dynamic = sender as DynamicCharactor;
            if (dynamic == null)
                return;

            if (dynamic.InstanceID != Context.InstanceID)
                return;

            if (!m_UseSkillInterrupt)
                return;
            if ((Context.mVisibleMask.Value & (1 << ((int)EActorVisibleMask.EAVM_BUFF_VISIBLE))) != 0)
            {
                Stop_Hide();
            }
        }

        /// <summary>
        /// Handles attack events in which the character is attacker or defender. A source ID of
        /// zero counts as a plain attack: the countdown restarts, and the character is revealed if
        /// it attacked with the attack or normal-attack flag set, or was hit with the attacked flag
        /// set. Otherwise the skill effect data decides, and the countdown restarts in both cases.
        /// </summary>
        private void _OnAttackEvent(object actor, System.EventArgs e)
        {
            var damageInfo = e as DamageInfo;
           

            if (damageInfo == null
                || (!m_AttackInterrupt && !m_UseSkillInterrupt && !m_AttackedInterrupt && !m_NormalAttackInterrupt))
                return;
            if (damageInfo.iAttackID != Context.InstanceID && damageInfo.iDefencerID != Context.InstanceID)
                return;
           
            if (damageInfo.iSourceID == 0)
            {
                m_fNeedTime = m_fVisibleTime;
                if (Context.mVisibleMask.Value != 0)
                {
                    if ((m_AttackInterrupt || m_NormalAttackInterrupt) && damageInfo.iAttackID == Context.InstanceID
                        || m_AttackedInterrupt && damageInfo.iDefencerID == Context.InstanceID)
                    {

                        Stop_Hide();
                    }
                }
                return;
            }
            
            SkillEffectData data;
            if (!SkillEffectDataManager.GetInstance().GetData(damageInfo.iSourceID, out data))
            {
                // Missing effect data is logged, and the countdown is left untouched.
                DevDebug.LogWarning(string.Format("Fail to find skill effect data : {0}", damageInfo.iSourceID));
                return;
            }


            // Only effects whose raiser interrupt mask contains the buff bit can reveal the
            // character.
            if ((data.RaiserVisibleInterruptMask & (1 << ((int)EActorVisibleMask.EAVM_BUFF_VISIBLE))) != 0)
            {
                m_fNeedTime = m_fVisibleTime;
                if (m_AttackInterrupt && damageInfo.iAttackID == Context.InstanceID
                    || m_AttackedInterrupt && damageInfo.iDefencerID == Context.InstanceID)
                {
                   
                    Stop_Hide();
                }
            }
            else
            {
                m_fNeedTime = m_fVisibleTime;
            }
        }

        protected override void _Restart()
        {
            // On restart the character is revealed, and the countdown begins again from the full
            // value.
            Stop_Hide();
            m_fCurLastTime = m_fVisibleTime;
            m_fNeedTime = m_fVisibleTime;
        }
    }
}
