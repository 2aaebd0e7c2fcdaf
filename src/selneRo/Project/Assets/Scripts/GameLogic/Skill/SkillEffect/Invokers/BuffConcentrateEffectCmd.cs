/*
 * Places the effect's buff, raised by the caster, on up to MaxCounter targets and then completes
 * through the base invoker. Its static Process accepts any DamageInfo and reports success without
 * changing it.
 */
using System;

namespace selneRo.Project.Assets.Scripts.GameLogic.Skill.SkillEffect.Invokers
{
    using selneRo.Project.Assets.Scripts.DataManager;
    using selneRo.Project.Assets.Scripts.GameLogic.Skill;
    using selneRo.Project.Assets.Scripts.LevelScript.LevelUtility;
    using xGameUtility;
    using xGameData.SkillEffect;
    using selneRo.Generic.Assets.Scripts.GameLogic.Buff.Action;

    internal class BuffConcentrateEffectCmd : AutoSkillEffectInvokerCmd<BuffConcentrateEffectCmd>
    {
        public static bool Process(DamageInfo info)
        {
            // Returns true and leaves info untouched, so damage handling for this effect adds no
            // damage of its own.
            return true;
        }
        #region Constructor
        public BuffConcentrateEffectCmd()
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
            // With 4 targets and MaxCounter 2, only indices 0 and 1 are buffed and the rest are
            // ignored. An empty list already returned false above.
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
