/*
 * Derives a buff's damage from a normal attack and applies the buff. Process first confirms that
 * the effect data and both actors exist. It then runs the normal-attack computation on the same
 * DamageInfo with its source id cleared, scales the damage by the appended attribute as a percent
 * and restores the source id. _CmplEffect adds the effect's buff to the first MaxCounter targets
 * and then completes through the base invoker.
 */
using System;

namespace selneRo.Project.Assets.Scripts.GameLogic.Skill.SkillEffect.Invokers
{ 
    using selneRo.Project.Assets.Scripts.DataManager.SkillEffect;
    using selneRo.Project.Assets.Scripts.LevelScript.LevelUtility;
    using selneRo.Project.Assets.Scripts.GameLogic.Skill;
    using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
    using selneRo.Project.Assets.Scripts.GameLogic.GameStrategy.Combat;
    using selneRo.Project.Assets.Scripts.GameLogic.Helper;
    using xGameUtility;
    using xGameData.SkillEffect;
    using selneRo.Project.Assets.Scripts.DataManager;
    using xGameUtility.Helper;
    using selneRo.Generic.Assets.Scripts.GameLogic.Buff.Action;

    internal class BuffEffectCmd1006 : AutoSkillEffectInvokerCmd<BuffInvokeCmd>
    {
        public static bool Process(DamageInfo info)
        {
            SkillEffectData skillEffect;
            // Each of the three lookups gates the rest: a missing effect, attacker or defender
            // returns false before info is modified.
            if (!SkillEffectDataManager.GetInstance().GetData(info.iSourceID, out skillEffect))
            {
                DevDebug.LogError(string.Format("Process AD inst skill damage failed {0}, fail to find data", info.iSourceID));
                return false;
            }
            DynamicCharactor atker = DynamicCharactorMgr.GetInstance().FindCharactor(info.iAttackID);
            if (null == atker)
            {
                DevDebug.LogError(("Fail to find attacker " + info.iAttackID));
                return false;
            }

            DynamicCharactor defer = DynamicCharactorMgr.GetInstance().FindCharactor(info.iDefencerID);
            if (null == defer)
            {
                DevDebug.LogError(("Fail to find defencer " + info.iDefencerID));
                return false;
            }
            // 带出伤害 ， 
            int skillEffectId = info.iSourceID;
            // The source id is cleared only for the normal-attack call and put back afterwards, so
            // callers see the original effect id when Process returns.
            info.iSourceID = 0;
            CombatNormalAttackCmpl.Process(info);
            // Whatever damage info holds after the normal attack is scaled as a percent. For
            // example, 200 damage with an appended value of 150 becomes 300, and with 50 it
            // becomes 100.
            info.iDamage = (int)(info.iDamage * info.iappendattributevalue / 100.0f);
            info.iSourceID = skillEffectId;
            return true;
        }

        #region Constructor
        public BuffEffectCmd1006()
        {
        }
        #endregion
        protected override bool _CmplEffect(SkillEffectData data, SkillParam param)
        {
            if (null == param.raiser)
            {
                throw new ArgumentNullException("Need raise DynamicActor got null");
            }

            if (param.listTarget.Count <= 0)
            {
                return false;
            }
            // Targets beyond MaxCounter are left without the buff; an empty list returned false
            // above without calling the base.
            int length = Math.Min(param.listTarget.Count, data.MaxCounter);
            for (int kCounter = 0
                ; kCounter < length
                ; ++kCounter)
            {
				BaseBuffParam buffParam = new BaseBuffParam(data, param.EffectIntanceID, param.raiser.InstanceID, param.listTarget[kCounter].InstanceID, param.SkillSourceType, param.SkillIntanceID);
				CharactorBuffActionMgr.GetInstance().AddBuff(data.ID, param.raiser.staticData.RoleType, param.raiser.TeamID, buffParam);
            }

            return base._CmplEffect(data, param);
        }

    }
} 
