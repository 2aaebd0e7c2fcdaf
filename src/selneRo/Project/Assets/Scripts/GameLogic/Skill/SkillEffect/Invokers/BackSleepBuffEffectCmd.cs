/*
 * Guards a skill effect before the shared completion. It adds no buff of its own and only lets the
 * base invoker run when the target list has a non-null first entry.
 */
namespace selneRo.Project.Assets.Scripts.GameLogic.Skill.SkillEffect.Invokers
{
    using selneRo.Generic.Assets.Scripts.GameLogic.Buff.Action;
    using selneRo.Project.Assets.Scripts.DataManager;
    using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
    using selneRo.Project.Assets.Scripts.GameLogic.ConcreteController.FSMController.AbnormalAction;
    using selneRo.Project.Assets.Scripts.GameLogic.Helper;
    using selneRo.Project.Assets.Scripts.LevelScript.LevelUtility;
    using xGameUtility;
    using xGameData.Charactor;
    using selneRo.Project.Assets.Scripts.GameLogic.Skill;
    using selneRo.Project.Assets.Scripts.DataManager.AbnormalAction;
    using xGameData.SkillEffect;

    #region 被反击眩晕
    internal class BackSleepBuffEffectCmd : AutoSkillEffectInvokerCmd<BackSleepBuffEffectCmd>
    {
        #region Constructor
        public BackSleepBuffEffectCmd()
        {
        }
        #endregion
        protected override bool _CmplEffect(SkillEffectData data, SkillParam param)
        {
            // Only the head of the list is checked. An empty list or a null first entry returns
            // false, so the base completion never runs; null entries further down pass through.
            if (param.listTarget.Count <= 0 || null == param.listTarget[0])
            {
                return false;
            }
            return base._CmplEffect(data, param);
        }
    }
    #endregion
}
