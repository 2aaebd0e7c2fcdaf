/*
 * Counts qualifying actions of the owning actor and, when the count reaches a threshold, invokes a
 * list of skill effects on a target and the owner. Data.GetParam(0) selects the one event Start
 * listens to: 1 for hits landed, 2 for attack damage, 3 for successful skill use. The handlers
 * share m_fCurCounter, m_fMaxCounter and m_LastTargetID, and each counted event raises the counter
 * and lowers the remaining budget. InvokeSkillEffect, reached on an exact threshold match, may
 * restart counting when looping is enabled. Stop unregisters all three events whatever the type.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

using xGameEngine;
using xGameData.Charactor;
using selneRo.Generic.Assets.Scripts.GameLogic.Buff.Action;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
using selneRo.Project.Assets.Scripts.DataManager;
using selneRo.Project.Assets.Scripts.LevelScript.LevelUtility;
using selneRo.Project.Assets.Scripts.LevelScript.Actor.Actor;
using selneRo.Project.Assets.Scripts.GameLogic;
using selneRo.Project.Assets.Scripts.GameLogic.GameStrategy.Combat;
using selneRo.Project.Assets.Scripts.GameLogic.Skill;
using selneRo.Project.Assets.Scripts.GameLogic.Skill.SkillEffect;
using xGameUtility;

namespace selneRo.Project.Assets.Scripts.GameLogic.Buff.Action.ConcreteBuff{

    class BuffBaseMaskerAction : DynamicActorBuff
    {
        /// <summary>
        /// Events counted toward the next trigger; loop restarts set it back to 0.
        /// </summary>
        private int m_fCurCounter = 0;
        /// <summary>
        /// Trigger threshold from Data.GetParam(2); same-target attack mode fires one count
        /// earlier.
        /// </summary>
        private int m_fCounter = 0;
        /// <summary>
        /// Decremented on every counted event; looping restarts only while it is not exactly 0, so
        /// a negative start value keeps looping without end.
        /// </summary>
        private int m_fMaxCounter;
        private int m_fType;
        private bool m_IsSameTarget;
        private bool m_IsLoop;
        /// <summary>
        /// Defender of the previous type-2 attack; 0 means no target is recorded.
        /// </summary>
        private int m_LastTargetID = 0;
        /// <summary>
        /// Effect IDs from parameters 5 to 9, with zeros skipped.
        /// </summary>
        private List<int> m_SkillList = new List<int>();
        
        public BuffBaseMaskerAction()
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
                return;
            }
        }

        public override bool Start(selneRo.Generic.Assets.Scripts.GameLogic.Buff.Action.BaseBuffParam param)
        {
            if (base.Start(param) == false)
                return false;

            _Reset();
            m_fType = Data.GetParam(0);
            m_IsSameTarget = Data.GetParam(1) == 1 ? true : false;
            m_fCounter = Data.GetParam(2);
            m_fMaxCounter = Data.GetParam(3);
            m_IsLoop = Data.GetParam(4) == 1 ? true : false;
            for (int i = 5; i < 10; i++)
            {
                if (Data.GetParam(i)!=0)
                {
                    m_SkillList.Add(Data.GetParam(i));
                }
            }


            // Any other type registers no listener, so nothing is ever counted.
            if (m_fType == 1)
            {
                TSingleton<LevelEventManager>.GetInstance().AddEventListener(LevelEventDefine.ELE_HIT_TARGET, _OnAttemptHit);
            }else if(m_fType==2)
            {
                TSingleton<LevelEventManager>.GetInstance().AddEventListener(LevelEventDefine.ELE_ACTOR_EVENT_ATK, _OnAttackEvent);
            }else if(m_fType==3)
            {
                TSingleton<LevelEventManager>.GetInstance().AddEventListener(LevelEventDefine.ELE_ACTOR_EVENT_USE_SKILL_SUCCESS, _OnUseSkillSucess);
            }
            
            return true;
        }

        public override void Stop()
        {
            _Reset();

            TSingleton<LevelEventManager>.GetInstance().RemoveEventListener(LevelEventDefine.ELE_ACTOR_EVENT_ATK, _OnAttackEvent);
            TSingleton<LevelEventManager>.GetInstance().RemoveEventListener(LevelEventDefine.ELE_ACTOR_EVENT_USE_SKILL_SUCCESS, _OnUseSkillSucess);
            TSingleton<LevelEventManager>.GetInstance().RemoveEventListener(LevelEventDefine.ELE_HIT_TARGET, _OnAttemptHit);
  
            base.Stop();
        }

        public override DynamicActorBuff Clone()
        {
            return new BuffBaseMaskerAction();
        }


        /// <summary>
        /// Type 1 counts any hit by the owner on another actor while the owner is alive. IDs that
        /// resolve to no actor are ignored, and a trigger passes the hit's iSourceID as skill ID
        /// and the defender as target.
        /// </summary>
        private void _OnAttemptHit(object eventHolder, EventArgs e)
        {
            HitTargetArgs hitInfo = e as HitTargetArgs;
            if (null == hitInfo)
                return;

            // attacker must be dynamic actor or real player
            DynamicCharactor attacker = DynamicCharactorMgr.GetInstance().FindCharactor(hitInfo.AttackerID);
            DynamicCharactor defencer = DynamicCharactorMgr.GetInstance().FindCharactor(hitInfo.DefencerID);

            if (attacker == null || defencer == null || attacker.InstanceID==defencer.InstanceID)
                return;
            //只有属于自己的英雄才会触发
            if (attacker.InstanceID!=Context.InstanceID)
            {
                return;
            }
            if (!Context.Alive.Value)
            {
                return;
            }

            if (m_fCurCounter >= 0)
            {
                m_fCurCounter++;
                m_fMaxCounter--;
            }

            // The trigger needs exact equality, so once the counter passes the threshold without a
            // loop reset it never fires again.
            if (m_fCurCounter == m_fCounter)
            {
                InvokeSkillEffect(hitInfo.iSourceID, hitInfo.DefencerID);

            }

        }

        /// <summary>
        /// Type 3 counts the owner's successful skill uses where the reported SkillID matches the
        /// skill model in the reported slot.
        /// </summary>
        private void _OnUseSkillSucess(object sender, EventArgs e)
        {
            DynamicCharactor attacker = sender as DynamicCharactor;
            if (null == attacker)
                return;

            if (attacker.InstanceID != Context.InstanceID)
            {
                return;
            }
            UseSkillSuccessArgs useskillaction = e as UseSkillSuccessArgs;
            if (useskillaction == null || useskillaction.SkillID == 0)
            {
                return;
            }
            if (useskillaction.SkillID != attacker.GetSkillModelByIndex(useskillaction.SkillIndex).ID)
            {
                return;
            }
            if (m_fCurCounter >= 0)
            {
                m_fCurCounter++;
                m_fMaxCounter--;
            }
            
            if (m_fCurCounter == m_fCounter)
            {
                // With no current enemy the target ID is 0. If no actor is found for it,
                // InvokeSkillEffect returns after its loop reset without invoking anything.
                if (Context.CurrentEnemy == null)
                {
                    InvokeSkillEffect(useskillaction.SkillID, 0);
                }
                else
                {
                    InvokeSkillEffect(useskillaction.SkillID, Context.CurrentEnemy.InstanceID);
                }

            }
            
        }

        /// <summary>
        /// Type 2 counts damage the owner deals through a normal attack (iSourceID 0) or through
        /// any effect of the skill second from the end of the list, such as index 2 of four skills.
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

            HeroSkillModel heroSkillModel = Context.GetSkillModelByIndex(Context.GetSkillModelList().Count - 2);
            if (heroSkillModel == null || heroSkillModel.LevelModel == null)
            {
                return;
            }
            bool canuse = false;
            for (int i = 0; i < heroSkillModel.LevelModel.SkillEffectCount; i++)
            {
                int skillid = 0;
                heroSkillModel.LevelModel.GetSkillEffect(i, out skillid);
                if (args.iSourceID == skillid)
                {
                    canuse = true;
                }
            }

            if (canuse == false && args.iSourceID!=0)
            {
                return;
            }
            if (m_fCurCounter >= 0)
            {
                // In same-target mode, a hit on a different target is not counted, drops a streak
                // that has not yet triggered and becomes the new last target, so the streak
                // restarts from that target.
                if (m_LastTargetID == args.iDefencerID || m_IsSameTarget != true)
                {
                    m_fCurCounter++;
                    m_fMaxCounter--;
                }
                else if (m_fCurCounter < m_fCounter - 1)
                {
                    m_fCurCounter = 0;
                }
            }
            m_LastTargetID = args.iDefencerID;
            // In same-target mode the first attack after a restart only records its defender, so
            // the trigger at m_fCounter - 1 needs m_fCounter consecutive attacks on one target.
            // With a threshold of 3, attacks on A leave the counter at 0, 1 and 2, and the third
            // attack fires.
            if (m_IsSameTarget)
            {
                if (m_fCurCounter == m_fCounter-1)
                {
                    InvokeSkillEffect(0, args.iDefencerID);
                }
            }
            else if(m_fCurCounter==m_fCounter)
            {
                InvokeSkillEffect(0, args.iDefencerID);
            }
            
        }

        /// <summary>
        /// The loop reset happens before any target check, so it takes effect even when nothing is
        /// invoked. With threshold 3, budget 6 and looping on, the first trigger leaves the budget
        /// at 3 and restarts. The second trigger leaves it at 0 and does not restart, so the
        /// counter climbs past 3 and no third trigger comes.
        /// </summary>
        private void InvokeSkillEffect(int skillid,int targetID)
        {
            if (m_fMaxCounter > 0 || m_fMaxCounter <= -1)
            {
                if (m_IsLoop)
                {
                    m_fCurCounter = 0;
                    m_LastTargetID = 0;
                }
            }
            // The target must be alive and have the PLAYER or NPC role type; the owner is then
            // added as a second target.
            DynamicCharactor charactor = DynamicCharactorMgr.GetInstance().FindCharactor(targetID);
            if (charactor==null || !charactor.Alive.Value)
            {
                return;
            }
            SkillParam param = SkillParam.AutoCreate();
            param.raiser = Context;
            if (charactor.staticData.RoleType != CharactorDataDefine.EACTORROLETYPE.PLAYER&&charactor.staticData.RoleType != CharactorDataDefine.EACTORROLETYPE.NPC)
            {
                return;
            }
            param.listTarget.Add(charactor);
            param.listTarget.Add(Context);

            param.loc = Context.transform.position;
            param.Targetloc = param.loc;
            // When GetSkillModelBySkillID finds a model, SelectSkillTarget adjusts param by that
            // skill's model before the effects run.
            HeroSkillModel heroSkillModel = Context.GetSkillModelBySkillID(skillid);
            if (heroSkillModel != null)
            {
                selneRo.Project.Assets.Scripts.GameLogic.Skill.UseHeroSkillHelper.SelectSkillTarget(Context, heroSkillModel.Model, param);
            }
            
            
            // Every listed effect is invoked with the same param.
            if (m_SkillList.Count > 0)
            {
                for (int j = 0; j < m_SkillList.Count;j++ )
                {
                    TSingleton<SkillEffectInvoker>.GetInstance().InvokeEffect(m_SkillList[j], param);
                }
            }
        }

        /// <summary>
        /// m_IsSameTarget is cleared here and set again from the parameters in Start; m_fMaxCounter
        /// and m_LastTargetID keep their values.
        /// </summary>
        private void _Reset()
        {
            m_fCurLastTime = 0;
            m_fCurCounter = 0;
            m_IsSameTarget = false;
        }

        protected override void _Restart()
        {
            m_fCurLastTime = 0;
            m_fCurCounter = 0;
            m_IsSameTarget = false;
        }
    }
}
