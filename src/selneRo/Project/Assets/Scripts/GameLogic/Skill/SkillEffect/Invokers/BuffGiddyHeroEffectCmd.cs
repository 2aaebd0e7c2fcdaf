/*
 * Stuns targets and records a buff on each. For each of the first MaxCounter targets, it fills an
 * abnormal-state request marked as dizzy and asks the abnormal manager to apply it to that target.
 * It then adds the effect's buff. The base invoker completes the effect afterwards. Its static
 * Process reports success without touching the DamageInfo.
 */
using System;

namespace selneRo.Project.Assets.Scripts.GameLogic.Skill.SkillEffect.Invokers
{
    using selneRo.Project.Assets.Scripts.DataManager;
    using selneRo.Project.Assets.Scripts.DataManager.AbnormalAction;
    using selneRo.Project.Assets.Scripts.GameLogic.ConcreteController.FSMController.AbnormalAction;
    using selneRo.Project.Assets.Scripts.GameLogic.Skill;
    using selneRo.Project.Assets.Scripts.LevelScript.LevelUtility;
    using xGameUtility;
    using xGameData.SkillEffect;
    using selneRo.Generic.Assets.Scripts.GameLogic.Buff.Action;

    internal class BuffGiddyHeroEffectCmd : AutoSkillEffectInvokerCmd<BuffGiddyHeroEffectCmd>
    {
        public static bool Process(DamageInfo info)
        {
            return true;
        }
        #region Constructor
        public BuffGiddyHeroEffectCmd()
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
            // Only min(count, MaxCounter) targets are stunned and buffed. An empty list returned
            // false above, so no request or base call happens.
            int length = Math.Min(param.listTarget.Count, data.MaxCounter);
            for (int kCounter = 0
                ; kCounter < length
                ; ++kCounter)
            {
                BaseBuffParam buffParam = new BaseBuffParam(data, param.EffectIntanceID, param.raiser.InstanceID, param.listTarget[kCounter].InstanceID, param.SkillSourceType, param.SkillIntanceID);
                AddAbnormalArgs abnomalArgs = TEventArgs<AddAbnormalArgs>.AutoCreate();
                abnomalArgs.buffEffect = SkillEffectDataDefine.EBuffEffectType.EBUFF_GRIDDY_HERO;
                abnomalArgs.Abnormal = AbnormalActionDefine.AbnormalType.ABL_DIZZY;
                // The dizzy state lasts the effect's ConsistTime. Effect params 1 and 2 travel as
                // Value1 and Value2, and the whole SkillParam is attached, so the abnormal handler
                // sees the same raiser and targets.
                abnomalArgs.fMaxTime = data.ConsistTime;
                abnomalArgs.skillparam = param;
                abnomalArgs.Value1 = data.GetParam(1);
                abnomalArgs.Value2 = data.GetParam(2);
                abnomalArgs.animName = "GriddyEffectAnimation";
                abnomalArgs.AttackID = param.raiser.InstanceID;
                // For each target the abnormal request is made first, then the buff is added, each
                // under the raiser's role type and team.
                AbnormalManager.GetInstance().RequestAddAbnormal(param.listTarget[kCounter], abnomalArgs);
                CharactorBuffActionMgr.GetInstance().AddBuff(data.ID, param.raiser.staticData.RoleType, param.raiser.TeamID, buffParam);

            }

            return base._CmplEffect(data, param);
        }
    }
}
