/*
 * Pooled attack state for characters that strike the current enemy on a timer sized by attack
 * speed. Entering requires an enemy and tells the input controller whether the attack skill allows
 * moving. It then turns to face the enemy and starts the first interval. Each time the interval
 * runs out, _CmplAttack turns toward the enemy again and passes its Dummy_middle bone to the
 * MoveToTarget component found in the character's children. The hit itself is applied in
 * _OnAttractived, which is given to MoveTo as the callback with the target as its argument.
 */
using System;
using UnityEngine;
using xGameUtility;
using xGameUtility.Generic.Constant;
using static xGameData.Skill.SkillModelDefine;
using selneRo.Project.Assets.Scripts.LevelScript.LevelUtility;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
using selneRo.Project.Assets.Scripts.GameLogic.GameStrategy.Combat;
using selneRo.Project.Assets.Scripts.GameLogic.Helper;
using selneRo.Project.Assets.Scripts.LevelScript.Actor.Actor;
using selneRo.Project.Assets.Scripts.GameLogic.Skill;
using selneRo.Project.Assets.Scripts.DataManager;
namespace selneRo.Project.Assets.Scripts.GameLogic.ConcreteController.FSMController.CharactorStates
{
    public class CharactorAttackStatePool:TPoolClass<CharactorAttackState>
    {
        public static CharactorAttackState AutoCreate(String strAnimName)
        {
            CharactorAttackState res = CharactorAttackStatePool.AutoCreate();
            res.Init(strAnimName);
            return res;
        }
    }

    public class CharactorAttackState : CharactorIdleState
    {
        /// <summary>
        /// Found among the character's children when the context is set; without it no attack is
        /// launched.
        /// </summary>
        private MoveToTarget m_moveToTarget;

        private float m_fAttackSpeed = 3.0f;
        private float m_fElpaseTime = 0;
        // 目标技能的ID是
        private int m_iAttackSkillID = 0;


        public override void Dispose(bool bShouldRecycle)
        {

            base.Dispose(false);
            m_moveToTarget = null;
            m_fElpaseTime = 0;
            m_fAttackSpeed = 3.0f;
            m_iAttackSkillID = 0;
            
            if (bShouldRecycle)
            {
                TPoolClass<CharactorAttackState>.Recycle(this);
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

            // Without an enemy, entry fails after base.OnEnter has already run.
            if (m_context.CurrentEnemy == null)
            {
                return false;
            }

            HeroSkillModel model = m_context.GetSkillModelBySkillID(m_iAttackSkillID);

            if (model != null)
            {
                InputControllEvent inputEvent = TEventArgs<InputControllEvent>.AutoCreate();
                // Input is enabled or disabled by whether the attack skill's model is moveable;
                // with no model no event is sent.
                inputEvent.Enable = model.Model.Moveable;

                TSingleton<LevelEventManager>.GetInstance().RaiseEvent(LevelEventDefine.ELE_ACTOR_INPUT_CONTEOLL, m_context, inputEvent);
            }

            m_context.RotateToPosistion(m_context.CurrentEnemy.transform.position);

            m_fElpaseTime = m_fAttackSpeed;

            return true;
        }

        public override int Update(float fElapseTime)
        {
            m_fElpaseTime -= fElapseTime;

            // Reset to the full interval, not carried over, so one long frame fires at most one
            // attack.
            if (m_fElpaseTime <= 0)
            {
                m_fElpaseTime = m_fAttackSpeed;

                _CmplAttack();
            }
            return 0;
        }
        protected override void OnSetContextCallback(DynamicCharactor context)
        {
            base.OnSetContextCallback(context);

            if (context != null)
            {
                int aspeed=1000;
                // The out argument always replaces the 1000 default. Example: 1250 gives 0.8 per
                // attack, while 0 gives an infinite interval and no attacks.
                m_context.DynamicData.GetValue(DynamicAttributes.ATT_ATTACK_SPEED, out aspeed);

                m_fAttackSpeed = 1000f / aspeed;

                m_iAttackSkillID = m_context.staticData.AttackSkillID;

                m_moveToTarget = m_context.GetGameObjectCompoentInChildren<MoveToTarget>();
            }
        }
        protected override void _SelectAnimation()
        {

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

            DynamicCharactor target = m_context.CurrentEnemy;
            if (target == null)
            {
                return;
            }
            m_context.RotateToPosistion(target.transform.position);

            // Dummy_middle is looked up on the target at each attack and passed as the destination
            // for MoveTo.
            Transform TargetBone = target.findUserTransform("Dummy_middle");
            if (m_moveToTarget != null)
            {
                m_moveToTarget.MoveTo(TargetBone, _OnAttractived, target);
            }

        }

        protected void _OnAttractived(object obj)
        {

            DynamicCharactor ator = obj as DynamicCharactor;
            HeroSkillModel model = m_context.GetSkillModelBySkillID(m_iAttackSkillID);
            SkillParam finalParam = SkillParam.AutoCreate();

            // Skill targets use the enemy that is current when the callback runs, while AD damage
            // goes to the object handed to the callback. The two differ if the enemy changed
            // between launch and callback.
            finalParam.listTarget.Add(m_context.CurrentEnemy);
            finalParam.raiser = m_context;
            finalParam.loc = m_context.transform.position;
            finalParam.Targetloc = m_context.transform.position;

            // Skill selection, effect playback and invocation run only when the attack skill model
            // exists.
            if (finalParam != null && model != null)
            {
                UseHeroSkillHelper.SelectSkillTarget(m_context, model.Model, finalParam);
                UseHeroSkillHelper.PlaySkillEffect(m_context.transform, model.Model, finalParam);
                UseHeroSkillHelper.InvokeSkillEffect(model.LevelModel, finalParam);
            }

            // AD characters also request direct AD damage from CombatStrategy, on top of the skill
            // path.
            if (m_context.staticData.DamageType == xGameData.Charactor.CharactorDataDefine.EATKDMGTYPE.DMG_AD && ator != null)
            {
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
            }
        }

    }
}
