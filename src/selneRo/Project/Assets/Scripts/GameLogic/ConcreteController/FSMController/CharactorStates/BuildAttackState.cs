/*
 * Pooled attack state that hits the current enemy on a fixed timer and ramps its attack value over
 * repeated hits on one target. Entering installs decorators on the AD and AP attack attributes,
 * backed by CalculateAttack_ad and CalculateAttack_ap, and leaving removes them. Update counts
 * down the interval derived from attack speed and calls _CmplAttack when it runs out. It also
 * resets the ramp after 3.0 units pass with no attack. _CmplAttack fires _OnAttractived, which
 * plays the attack skill for AP characters or requests AD damage, then records whether the target
 * matched the previous one.
 */
using System;
using UnityEngine;
using static xGameData.Skill.SkillModelDefine;
using selneRo.Project.Assets.Scripts.LevelScript.LevelUtility;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
using selneRo.Project.Assets.Scripts.GameLogic.GameStrategy.Combat;
using selneRo.Project.Assets.Scripts.LevelScript.Actor.Actor;
using selneRo.Project.Assets.Scripts.GameLogic.Skill;
using selneRo.Project.Assets.Scripts.GameLogic.Helper;
using selneRo.Project.Assets.Scripts.DataManager;
using xGameUtility.Generic.Constant;
using xGameUtility;
using xGameEngine.DataComponet;

namespace selneRo.Project.Assets.Scripts.GameLogic.ConcreteController.FSMController.CharactorStates
{
    public class BuildAttackStatePool : TPoolClass<BuildAttackState>
    {
        public static BuildAttackState AutoCreate(String strAnimName)
        {
            BuildAttackState res = BuildAttackStatePool.AutoCreate();
            res.Init(strAnimName);
            return res;
        }
    }

    public class BuildAttackState : CharactorIdleState
    {
        /// <summary>
        /// Interval between attacks, replaced by 1000 / attack speed when a context is set.
        /// </summary>
        private float m_fAttackSpeed = 3.0f;
        private float m_fElpaseTime = 0;
        // 目标技能的ID是
        private int m_iAttackSkillID = 0;
        /// <summary>
        /// Held so that OnExit removes the same decorator instances OnEnter added.
        /// </summary>
        private DataValueComponet decorator_ad;
        private DataValueComponet decorator_ap;

        /// <summary>
        /// Countdown to a ramp reset. It is set back to 3.0 on each attack, so the ramp resets only
        /// when no attack happens for 3.0 units.
        /// </summary>
        private float m_AttackUpdateTime=3.0f;

        /// <summary>
        /// Instance ID of the last target attacked; 0 before any attack.
        /// </summary>
        private int m_LastEnmy=0;
        /// <summary>
        /// Attack value returned by the AD decorator; it starts at 1 and is recomputed only while the
        /// ramp is active.
        /// </summary>
        private int m_Attack = 1;
        /// <summary>
        /// The same for the AP decorator, kept apart so each ramp holds its own last value.
        /// </summary>
        private int m_Attack_ap = 1;
        /// <summary>
        /// Set once two consecutive attacks hit the same target; only then do the decorators
        /// recompute their values.
        /// </summary>
        private bool m_Start = false;
        /// <summary>
        /// Hits since the last ramp reset; the decorators stop recomputing once it reaches 8.
        /// </summary>
        private int m_Attack_Num=0;

        private DynamicCharactor m_OnTarget;


        public override void Dispose(bool bShouldRecycle)
        {

            // Every field returns to its starting value, so a pooled instance begins fresh.
            base.Dispose(false);
            m_fElpaseTime = 0;
            m_fAttackSpeed = 3.0f;
            m_iAttackSkillID = 0;
            m_AttackUpdateTime = 3.0f;
          
            decorator_ad = null;
            decorator_ap = null;
            m_Attack = 1;
            m_Attack_ap = 1;
            m_LastEnmy = 0;
            m_Start = false;
            m_Attack_Num = 0;
            
            m_OnTarget = null;
            if (bShouldRecycle)
            {
                TPoolClass<BuildAttackState>.Recycle(this);
            }

        }
        public override bool TryChange()
        {
            if (m_context == null)
            {
                return false;
            }
            return _CheckCanAttack();
        }
        public override bool OnEnter()
        {
            if (!base.OnEnter())
            {
                return false;
            }

            if(m_context.CurrentEnemy==null)
            {
                return false;
            }
            m_OnTarget = m_context.CurrentEnemy;
            decorator_ad = DataValueComponet.AutoCreate(new TCalulatorI3(CalculateAttack_ad), 0, 0);
            m_context.DynamicData.AddDataDecorate(DynamicAttributes.ATT_AD_ATTACK, decorator_ad);

            decorator_ap = DataValueComponet.AutoCreate(new TCalulatorI3(CalculateAttack_ap), 0, 0);
            m_context.DynamicData.AddDataDecorate(DynamicAttributes.ATT_AP_ATTACK, decorator_ap);

            // Starting the countdown at a full interval makes the first attack come one interval
            // after entering.
            m_fElpaseTime = m_fAttackSpeed;


            return true;
        }
        public override bool OnExit()
        {

            if (m_context != null)
            {
                m_context.DynamicData.RemoveDataDecorate(DynamicAttributes.ATT_AD_ATTACK, decorator_ad);
                m_context.DynamicData.RemoveDataDecorate(DynamicAttributes.ATT_AP_ATTACK, decorator_ap);
            }

            return base.OnExit();
        }
        public override int Update(float fElapseTime)
        {
            m_fElpaseTime -= fElapseTime;

            if (m_fElpaseTime <= 0)
            {
                // Reset to the full interval rather than carrying the overshoot, so one long frame
                // fires at most one attack.
                m_fElpaseTime = m_fAttackSpeed;

                _CmplAttack();
            }
            m_AttackUpdateTime -= fElapseTime;
            // Clears the count and both stored values but not m_Start or m_LastEnmy. The next hit
            // on the same target is therefore evaluated with m_Start still true and a count of 0.
            if (m_AttackUpdateTime <= 0)
            {
                m_AttackUpdateTime = 3.0f;
                m_Attack_Num = 0;
                m_Attack = 1;
                m_Attack_ap = 1;
            }

            // Raises a change-action request with state 0 on every update in which the character
            // cannot attack.
            if (!_CheckCanAttack())
            {
                ChangeActionArgs eventArg = TEventArgs<ChangeActionArgs>.AutoCreate();
                eventArg.actionStatus = 0;
                TSingleton<LevelEventManager>.GetInstance().RaiseEvent(LevelEventDefine.ELE_ACTOR_EVENT_REQ_CHANGE_ACTION, m_context, eventArg);
            }

            
            return 0;
        }
        protected override void OnSetContextCallback(DynamicCharactor context)
        {
            base.OnSetContextCallback(context);

            if (context != null)
            {
                int aspeed = 1000;
                // aspeed is an out argument, so its starting 1000 is always replaced. Example: 500
                // gives 2.0 per attack and 2000 gives 0.5. A value of 0 gives an infinite float
                // interval, so no attack ever fires.
                m_context.DynamicData.GetValue(DynamicAttributes.ATT_ATTACK_SPEED, out aspeed);

                m_fAttackSpeed = 1000f / aspeed;

                m_iAttackSkillID = m_context.staticData.AttackSkillID;


            }
        }
        protected override void OnRemoveContextCallback(DynamicCharactor context)
        {
            base.OnRemoveContextCallback(context);

        }

        /// <summary>
        /// Left empty, so this state selects no animation of its own.
        /// </summary>
        protected override void _SelectAnimation()
        {
            return;
        }
        protected int CalculateAttack_ad(int iBase, int iCalculate, int value)
        {
            if (m_context == null)
            {
                return 0;
            }
            int ad = 0;
            if (!m_context.DynamicData.GetBaseValue(DynamicAttributes.ATT_AD_ATTACK, ref ad))
            {

                return 0;
            }
            // Assume each forced update in _OnAttractived evaluates this, with ad 100. The first
            // two hits on a target see m_Start false and return 1. From the third hit the count is
            // 1, 2 and so on, giving 20, 40 and up to 140 at count 7. After that the value holds
            // at 140 until a reset.
            if (m_Start && m_Attack_Num < 8)
            {
                m_Attack = (Int32)(ad * 0.2f * m_Attack_Num);
            }

            return m_Attack;
        }

        protected int CalculateAttack_ap(int iBase, int iCalculate, int value)
        {
            if (m_context == null)
            {
                return 0;
            }
            int ap = 0;
            if (!m_context.DynamicData.GetBaseValue(DynamicAttributes.ATT_AP_ATTACK, ref ap))
            {
                return 0;
            }
            if (m_Start && m_Attack_Num < 8)
            {
                // Same ramp as CalculateAttack_ad, using the base AP value and its own stored
                // result.
                m_Attack_ap = (Int32)(ap * 0.2f * m_Attack_Num);
            }

            return m_Attack_ap;
        }
        private float Powerxy(int x, float y)
        {
            Single Result = 1;

            // Multiplies y into the result x times, so Powerxy(3, 2f) is 8, and any x of 0 or less
            // gives 1.
            while (x-- > 0)
            {

                Result *= y;
            }

            return Result;
        }

        protected bool _CheckCanAttack()
        {

            return CharactorHelper.ActorCanAttack(m_context);
        }
        protected void _CmplAttack()
        {

            if (!_CheckCanAttack())
            {
                return;
            }

            if (m_context.CurrentEnemy == null)
            {
                return;
            }

            //fire
            m_OnTarget = m_context.CurrentEnemy;
            DynamicCharactor target = m_OnTarget;
         

            if (m_OnTarget != null)
            {
                _OnAttractived(m_OnTarget);
            }

          
           // Every attack restarts the 3.0 reset window, so the ramp survives as long as attacks
           // come at least that often.
           m_AttackUpdateTime=3.0f;
            // A change of target resets the ramp after the hit. A repeat of the same target
            // switches m_Start on for the next evaluation.
            if (m_LastEnmy != target.InstanceID)
            {
                m_Attack = 1;
                m_Attack_ap = 1;
                m_Attack_Num = 0;
                m_Start = false;
            }
            else
            {
                m_Start = true;
            }
            m_LastEnmy = target.InstanceID;
            m_OnTarget = null;
        }

        protected void _OnAttractived(object obj)
        {

            DynamicCharactor ator = obj as DynamicCharactor;
            HeroSkillModel model = m_context.GetSkillModelBySkillID(m_iAttackSkillID);
            SkillParam finalParam = SkillParam.AutoCreate();

            // m_OnTarget is set by _CmplAttack just before this call, so the enemy captured there
            // is the one normally used.
            if (m_OnTarget != null)
            {
                finalParam.listTarget.Add(m_OnTarget);
            }
            else 
            {
                finalParam.listTarget.Add(m_context.CurrentEnemy);
            }

            finalParam.raiser = m_context;
            finalParam.loc = m_context.transform.position;
            finalParam.Targetloc = m_context.transform.position;
            // AP characters play and invoke the attack skill. The decorators are refreshed before
            // the hit and the count rises after it, so each hit uses the count from before it.
            if (m_context.staticData.DamageType == xGameData.Charactor.CharactorDataDefine.EATKDMGTYPE.DMG_AP && finalParam != null)
            {

                m_context.DynamicData.ForceUpdateDecorate(DynamicAttributes.ATT_AP_ATTACK);
                m_context.DynamicData.ForceUpdateDecorate(DynamicAttributes.ATT_AD_ATTACK);
                UseHeroSkillHelper.PlaySkillEffect(m_context.transform, model.Model, finalParam);
                UseHeroSkillHelper.InvokeSkillEffect(model.LevelModel, finalParam);

                m_Attack_Num++;
            }
            // AD characters send a direct AD damage request to CombatStrategy instead of using a
            // skill. The count rises only when one of these two branches runs.
            if (m_context.staticData.DamageType == xGameData.Charactor.CharactorDataDefine.EATKDMGTYPE.DMG_AD && ator != null)
            {

                m_context.DynamicData.ForceUpdateDecorate(DynamicAttributes.ATT_AD_ATTACK);
                m_context.DynamicData.ForceUpdateDecorate(DynamicAttributes.ATT_AP_ATTACK);
                DamageInfo damage = TEventArgs<DamageInfo>.AutoCreate();
                damage.eSourceType = EDamageSourceType.EDST_ATTACK;
                damage.iAttackID = m_context.InstanceID;
                damage.iAttackTeamID = m_context.TeamID;
                damage.eAttackerType = (Int32)m_context.staticData.RoleType;
                damage.iDefencerID = ator.InstanceID;
                damage.iDefencerTeamID = ator.TeamID;
                damage.eDefencerType = (Int32)ator.staticData.RoleType;
                damage.eSourceIDType = EDamageType.AD_DAMAGE;
                TSingleton<CombatStrategy>.GetInstance().RequestDamage(damage);

                m_Attack_Num++;
            }

        }

    }
}
