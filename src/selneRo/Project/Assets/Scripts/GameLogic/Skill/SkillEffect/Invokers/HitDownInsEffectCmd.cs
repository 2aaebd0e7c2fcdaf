/*
 * For each living target in list order, sends the AbnormalManager singleton a knockdown request.
 * The request carries a fixed animation name, the raiser's instance id and a duration from
 * parameter 0. Allies and enemies are treated alike, and the loop ends once MaxCounter requests
 * have been sent.
 */
namespace selneRo.Project.Assets.Scripts.GameLogic.Skill.SkillEffect.Invokers
{
    using System;
    using selneRo;
    using selneRo.Project.Assets.Scripts.DataManager;
    using selneRo.Project.Assets.Scripts.DataManager.AbnormalAction;
    using selneRo.Project.Assets.Scripts.GameLogic.ConcreteController.FSMController.AbnormalAction;
    using selneRo.Project.Assets.Scripts.LevelScript.LevelUtility;
    using xGameData.SkillEffect;
    using xGameUtility;

    /// <summary>
    /// Knocks down up to MaxCounter living targets, with no team check.
    /// </summary>
    internal class HitDownInsEffectCmd : AutoSkillEffectInvokerCmd<HitDownInsEffectCmd>
    {
        /// <summary>
        /// Returns true for any input, so target selection happens entirely in _CmplEffect.
        /// </summary>
        protected override bool _ShouldInvoker(SkillEffectData data, SkillParam param)
        {
            return true;
        }

        protected override bool _CmplEffect(SkillEffectData data, SkillParam param)
        {
            if (param.raiser == null)
            {
                throw new ArgumentNullException("Need raise DynamicActor got null");
            }
            if (param.listTarget.Count <= 0)
            {
                return false;
            }
            int handledCount = 0;
            for (int i = 0; i < param.listTarget.Count; i++)
            {
                // Dead targets are skipped and do not use up MaxCounter. The raiser's own Alive
                // flag is not read here.
                if (param.listTarget[i].Alive.Value)
                {
                    AddAbnormalArgs args = TEventArgs<AddAbnormalArgs>.AutoCreate();
                    args.instEffect = SkillEffectDataDefine.EInstEffectType.ST_HITDOWN;
                    args.Abnormal = AbnormalActionDefine.AbnormalType.ABL_HITDOWN;
                    args.AttackID = param.raiser.InstanceID;
                    // The animation name is fixed in code and is not read from config.
                    args.animName = "knockdown";
                    // Milliseconds to seconds, so 800 gives 0.8.
                    args.fMaxTime = data.GetParam(0) / 1000f;
                    args.skillparam = param;
                    TSingleton<AbnormalManager>.GetInstance().RequestAddAbnormal(param.listTarget[i], args);
                    handledCount++;
                    // A MaxCounter of 2 with targets dead, alive, alive, alive knocks down indexes
                    // 1 and 2.
                    if (handledCount >= data.MaxCounter)
                    {
                        break;
                    }
                }
            }
            // Reached even when no living target was found.
            return base._CmplEffect(data, param);
        }
    }
}
