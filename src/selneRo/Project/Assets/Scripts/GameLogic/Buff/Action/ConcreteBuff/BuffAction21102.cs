/*
 * Makes the owner cast a configured skill at its current enemy once its attack reaches the
 * attack-over state. Start reads the skill ID, the parent skill ID and an auto-invoke flag from
 * the buff data and turns off normalAttackControl. It then either triggers at once, if the owner
 * has just come out of attack-over into another attack state, or listens for action-change events.
 * Update and that event handler both call _OnTrigger on attack-over. _OnTrigger matches the
 * skill's level to the parent's, may retarget a boss, and requests the cast. Stop unsubscribes and
 * gives normal attack control back.
 */
using System;
using UnityEngine;
using selneRo.GameLogic.SelectTarget;
using selneRo.Generic.Assets.Scripts.GameLogic.Buff.Action;
using selneRo.Project.Assets.Scripts.DataManager;
using selneRo.Project.Assets.Scripts.DataManager.Combat;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteController.FSMController;
using selneRo.Project.Assets.Scripts.GameLogic.Skill;
using selneRo.Project.Assets.Scripts.LevelScript.Actor.Actor;
using selneRo.Project.Assets.Scripts.LevelScript.LevelUtility;
using xGameData.Charactor;
using xGameEngine.Charactor;
using xGameUtility;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteController;
using selneRo.Project.Assets.Scripts.GameLogic.GameStrategy.Combat;
namespace selneRo.Project.Assets.Scripts.GameLogic.Buff.Action.ConcreteBuff
{
    public class BuffAction21102 : DynamicActorBuff
    {
        /// <summary>
        /// Set true at the end of every _OnTrigger call, whether or not the cast request succeeded.
        /// </summary>
        protected bool m_istrigger;
        protected int m_iSkillID;
        protected int m_iParentSkillID;
        protected TCharactorFSMController<DynamicCharactor> m_fsmcontroller;
        /// <summary>
        /// False only when data param 2 equals 1. When false, Update triggers only until the first
        /// _OnTrigger call, and the event handler never triggers.
        /// </summary>
        protected bool m_iAutoInvoke = true;
        public override void Update(float fElpaseTime)
        {
            base.Update(fElpaseTime);
            if (State == BuffState.EBS_INVALID)
            {
                return;
            }

            if (m_fsmcontroller == null)
            {
                return;
            }
            if (m_fsmcontroller.CurrentState == xGameEngine.Charactor.ControllerActionDefines.ControllerStates.eStateAttackOver)
            {
               
                // With auto-invoke on, this fires on every Update while the state stays
                // attack-over. With it off, it fires only the first time.
                if (!m_istrigger || m_iAutoInvoke)
                {
                    _OnTrigger();
                }
            }

            m_fCurLastTime += fElpaseTime;

            // A duration of zero or less never times out. With a duration of 3, the buff stops on
            // the first Update where the summed elapsed time reaches 3 s.
            if (m_param.fLastedTime > 0 && m_fCurLastTime >= m_param.fLastedTime)
            {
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

            if (Context == null)
            {
                return false;
            }

            // Triggering depends on the FSM states, so the buff cannot start without this
            // controller.
            m_fsmcontroller = Context.GetController<TCharactorFSMController<DynamicCharactor>>();
            if (m_fsmcontroller == null)
            {
                return false;
            }

            m_fCurLastTime = 0f;
            m_iSkillID = this.Data.GetParam(0);
            m_iParentSkillID = this.Data.GetParam(1);
            // Any value other than 1, including 0, leaves auto-invoke on.
            m_iAutoInvoke = this.Data.GetParam(2) != 1;
            m_istrigger = false;
            // This check comes before normalAttackControl is cleared, so a failed start leaves
            // normal attacks untouched.
            if (m_iSkillID == 0)
            {
                return false;
            }

            // Normal attacks stay disabled until a cast request succeeds or the buff stops.
            Context.normalAttackControl = false;
            // The state must be in [AttackStart, Stand) and the previous state must be
            // attack-over. In that case the buff triggers immediately and adds no event listener.
            if (m_fsmcontroller.CurrentState >= xGameEngine.Charactor.ControllerActionDefines.ControllerStates.eStateAttackStart
                && m_fsmcontroller.CurrentState < xGameEngine.Charactor.ControllerActionDefines.ControllerStates.eStateStand
                && m_fsmcontroller.LastState == xGameEngine.Charactor.ControllerActionDefines.ControllerStates.eStateAttackOver)
            {
                _OnTrigger();
            }
            else
            {
                TSingleton<LevelEventManager>.GetInstance().AddEventListener(LevelEventDefine.ELE_ACTOR_EVENT_CHANGE_ACTION, _OnActionStateChanged);
            }
            return true;
        }

        public override DynamicActorBuff Clone()
        {
            return new BuffAction21102();
        }

        public override void Stop()
        {
            TSingleton<LevelEventManager>.GetInstance().RemoveEventListener(LevelEventDefine.ELE_ACTOR_EVENT_CHANGE_ACTION, _OnActionStateChanged);
            if(Context != null)
            {
                Context.normalAttackControl = true;
            }
            m_fCurLastTime = 0f;

            base.Stop();
        }

        /// <summary>
        /// Reacts only to the owner's own action changes, and only when auto-invoke is on.
        /// </summary>
        protected override void _OnActionStateChanged(object sender, EventArgs e)
        {
            base._OnActionStateChanged(sender, e);
            if (State == BuffState.EBS_INVALID)
            {
                return;
            }
            DynamicCharactor action = sender as DynamicCharactor;
            if (action == null || action != Context || Context == null)
                return;

            ChangeActionArgs args = e as ChangeActionArgs;
            if (args == null)
                return;

            if (args.actionStatus == xGameEngine.Charactor.ControllerActionDefines.ControllerStates.eStateAttackOver && m_iAutoInvoke)
            {
                _OnTrigger();
            }            

        }

        /// <summary>
        /// Retargets only when all of these hold: the owner has an enemy, the skill is an
        /// intelligent skill, the auto-lock-hero setting is on, and the current enemy's static data
        /// marks it as a boss.
        /// </summary>
        protected void _TryChangeTarget()
        {
            if (Context == null
                || Context.CurrentEnemy == null)
            {
                return;
            }

            if (!SelectTargetHelper.IsIntelligentSkill(m_iSkillID))
            {
                return;
            }

            if (!DefaultSettingDefine.IsAutoLockHero)
            {
                return;
            }            

            if (Context.CurrentEnemy.staticData != null
                && Context.CurrentEnemy.staticData.RoleType == CharactorDataDefine.EACTORROLETYPE.ACTORROLE_BOSS)
            {             
                SelectTargetHelper.TryChangeTarget(m_iSkillID, 0, Context);
            }

        }

        protected void _OnTrigger()
        {
            if (Context == null
                || Context.CurrentEnemy == null)
            {
                return;
            }

            _TryChangeTarget();

            // The triggered skill takes the parent skill's level only when both models exist.
            // Example: parent level 3 and skill level 1 gives the skill level 3, with its
            // CurReleaseTime reset to MaxReleaseTime. Equal levels change nothing.
            HeroSkillModel model = Context.GetSkillModelBySkillID(m_iParentSkillID);            
            if(model != null)
            {
                HeroSkillModel modelt = Context.GetSkillModelBySkillID(m_iSkillID);
                if (modelt != null)
                {
                    if (modelt.level.Value != model.level.Value)
                    {
                        modelt.level.Value = model.level.Value;
                        modelt.CurReleaseTime.Value = modelt.MaxReleaseTime.Value;
                    }
                }              
            }

            // The current enemy is both the single target and the target location; the owner's
            // position is the origin.
            SkillParam skillParam = SkillParam.AutoCreate();
            skillParam.raiser = this.Context;
            skillParam.listTarget.Add(Context.CurrentEnemy);
            skillParam.loc = Context.transform.position;
            skillParam.Targetloc = Context.CurrentEnemy != null ? this.Context.CurrentEnemy.transform.position : this.Context.transform.position;
            // buffer改变技能时间，正常取消整个技能的Cd时间
            skillParam.ForceRelease = true;

            //设置特效位置在身上避免协角色不在场景内引起bug
            if (null != Context.Skilltransform && Context.transform != null)
            {
                Context.Skilltransform.position = Context.transform.position;
                Context.Skilltransform.rotation = Context.CRotation;
            }

            // On success normal attacks are allowed again. In PVE mode a successful cast also ends
            // the buff, so it fires only once there.
            if (UseHeroSkillHelper.RequestUseSkill(Context.TeamID, m_iSkillID, skillParam))
            {
                Context.normalAttackControl = true;
                if (TSingleton<CombatDataRemoteManager>.GetInstance().comBatModel == CombatModel.PVE)
                {
                    State = BuffState.EBS_STOP;
                }
            }
            
            // Set even when the request failed, so with auto-invoke off a failed cast is not
            // retried by Update.
            m_istrigger = true;
        }

        /// <summary>
        /// Clearing the controller makes Update return before counting duration, until Start
        /// fetches the controller again.
        /// </summary>
        protected override void _Restart()
        {
            m_fCurLastTime = 0f;
            m_fsmcontroller = null;
        }

        void _Reset()
        {
            m_iSkillID = 0;
            m_iParentSkillID = 0;
            m_fsmcontroller = null;
            m_fCurLastTime = 0f;

        }
    }
}
