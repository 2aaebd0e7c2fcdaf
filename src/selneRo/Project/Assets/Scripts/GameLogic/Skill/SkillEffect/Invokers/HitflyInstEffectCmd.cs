/*
 * For each target on another team, in list order, sends the AbnormalManager singleton a launch
 * request. The request carries speed, range, duration and two extra values from config, plus an
 * aim point above the target. The loop ends after MaxCounter requests, and the result then comes
 * from the base class.
 */
namespace selneRo.Project.Assets.Scripts.GameLogic.Skill.SkillEffect.Invokers
{
    using System;
    using UnityEngine;
    using selneRo;
    using selneRo.Project.Assets.Scripts.DataManager;
    using selneRo.Project.Assets.Scripts.DataManager.AbnormalAction;
    using selneRo.Project.Assets.Scripts.GameLogic.ConcreteController.FSMController.AbnormalAction;
    using selneRo.Project.Assets.Scripts.LevelScript.LevelUtility;
    using xGameData.SkillEffect;
    using xGameUtility;

    /// <summary>
    /// Launches up to MaxCounter enemy targets. Allies are skipped without counting.
    /// </summary>
    internal class HitflyInstEffectCmd : AutoSkillEffectInvokerCmd<HitflyInstEffectCmd>
    {
        /// <summary>
        /// Returns true for any input, leaving all filtering to _CmplEffect.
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
                // Only the team is checked. Dead enemies are still launched, unlike in
                // HitDownInsEffectCmd.
                if (param.listTarget[i].TeamID == param.raiser.TeamID)
                {
                    continue;
                }
                AddAbnormalArgs args = TEventArgs<AddAbnormalArgs>.AutoCreate();
                args.instEffect = SkillEffectDataDefine.EInstEffectType.ST_HITFLY;
                args.Abnormal = AbnormalActionDefine.AbnormalType.ABL_HITFLY;
                args.AttackID = param.raiser.InstanceID;
                args.Speed = data.GetParam(0);
                args.MaxDistance = data.GetParam(1);
                // Milliseconds to seconds.
                args.fMaxTime = data.GetParam(2) / 1000.0f;
                // Parameters 3 and 4 are forwarded as Value1 and Value2 without being read here.
                args.Value1 = data.GetParam(3);
                args.Value2 = data.GetParam(4);
                args.skillparam = param;
                // The aim point is one unit above the target along the raiser's up axis.
                args.targetLoc = param.listTarget[i].transform.position + param.raiser.transform.up;
                TSingleton<AbnormalManager>.GetInstance().RequestAddAbnormal(param.listTarget[i], args);
                handledCount++;
                // The check follows the increment, so a MaxCounter of 1 launches only the first
                // enemy in the list.
                if (handledCount >= data.MaxCounter)
                {
                    break;
                }
            }
            // Reached even when every target was an ally.
            return base._CmplEffect(data, param);
        }
    }
}
