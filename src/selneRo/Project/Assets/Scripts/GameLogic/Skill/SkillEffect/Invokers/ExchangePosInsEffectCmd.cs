/*
 * For each target in list order, and only while the raiser is alive, builds an AddAbnormalArgs
 * carrying the raiser's instance id, the exchange-position effect type, the sprint abnormal and
 * the original skill parameters, and hands it to the AbnormalManager singleton for that target.
 * The loop stops once MaxCounter requests have gone out, and the result then comes from the base
 * class.
 */
namespace selneRo.Project.Assets.Scripts.GameLogic.Skill.SkillEffect.Invokers
{
    using System;
    using UnityEngine;
    using selneRo;
    using selneRo.Project.Assets.Scripts.DataManager;
    using selneRo.Project.Assets.Scripts.DataManager.AbnormalAction;
    using selneRo.Project.Assets.Scripts.GameLogic.ConcreteController.FSMController.AbnormalAction;
    using selneRo.Project.Assets.Scripts.GameLogic.GameStrategy.Combat;
    using selneRo.Project.Assets.Scripts.LevelScript.LevelUtility;
    using xGameData.SkillEffect;
    using xGameUtility;

    /// <summary>
    /// Puts a sprint abnormal tagged as a position exchange on up to MaxCounter living targets.
    /// </summary>
    internal class ExchangePosInsEffectCmd : AutoSkillEffectInvokerCmd<ExchangePosInsEffectCmd>
    {
        /// <summary>
        /// Returns true for any input, so the checks in _CmplEffect alone decide which targets are
        /// affected.
        /// </summary>
        protected override bool _ShouldInvoker(xGameData.SkillEffect.SkillEffectData data, selneRo.Project.Assets.Scripts.DataManager.SkillParam param)
        {
            return true;
        }

        protected override bool _CmplEffect(xGameData.SkillEffect.SkillEffectData data, selneRo.Project.Assets.Scripts.DataManager.SkillParam param)
        {
            // A missing raiser is an error, since its Alive flag and InstanceID are read for every
            // target.
            if (param.raiser == null)
            {
                throw new ArgumentNullException("Need raise DynamicActor got null");
            }
            if (param.listTarget.Count <= 0)
            {
                // An empty list returns false without calling the base class.
                return false;
            }
            int handledCount = 0;
            for (int i = 0; i < param.listTarget.Count; i++)
            {
                // The raiser and the target must both be alive. Skipped targets do not count
                // toward MaxCounter.
                if (param.listTarget[i].Alive.Value && param.raiser.Alive.Value)
                {
                    AddAbnormalArgs args = TEventArgs<AddAbnormalArgs>.AutoCreate();
                    args.instEffect = xGameData.SkillEffect.SkillEffectDataDefine.EInstEffectType.ST_EXCHANGEPOS;
                    args.AttackID = param.raiser.InstanceID;
                    // Parameter 0 is passed straight through as the time, without the /1000 the
                    // other effects apply.
                    args.fMaxTime = data.GetParam(0);
                    args.Abnormal = AbnormalActionDefine.AbnormalType.ABL_SPRINT;
                    args.skillparam = param;
                    TSingleton<AbnormalManager>.GetInstance().RequestAddAbnormal(param.listTarget[i], args);
                    handledCount++;
                    // The check runs after the increment, so a MaxCounter of 3 with five living
                    // targets sends three requests, and a MaxCounter of 0 or less still sends one.
                    if (handledCount >= data.MaxCounter)
                    {
                        break;
                    }
                }
            }
            // Reached even when no target qualified, for example when the raiser is dead.
            return base._CmplEffect(data, param);
        }
    }
}
