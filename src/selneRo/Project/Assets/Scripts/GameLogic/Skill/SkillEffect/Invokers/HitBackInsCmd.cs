/*
 * Pushes enemies away from the raiser by adding a hitback abnormal state to each of them, with
 * speed, distance and duration taken from the skill-effect parameters.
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

    internal class HitBackInsCmd : AutoSkillEffectInvokerCmd<HitBackInsCmd>
    {
        /// <summary>
        /// This command never filters out an invocation.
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
                // Targets on the raiser's own team are skipped and do not count toward MaxCounter.
                if (param.listTarget[i].TeamID == param.raiser.TeamID)
                {
                    continue;
                }
                AddAbnormalArgs args = TEventArgs<AddAbnormalArgs>.AutoCreate();
                args.instEffect = SkillEffectDataDefine.EInstEffectType.ST_HITBACK;
                args.Abnormal = AbnormalActionDefine.AbnormalType.ABL_HITBACK;
                args.AttackID = param.raiser.InstanceID;
                args.MaxDistance = data.GetParam(1);
                args.Speed = data.GetParam(0);
                // Parameter 2 is in milliseconds, so 500 becomes 0.5 seconds.
                args.fMaxTime = ((float) data.GetParam(2)) / 1000f;
                // The direction runs from the raiser to the target. y is cleared after
                // normalizing, so when there is a height difference the stored vector is shorter
                // than 1.
                Vector3 pushDir = param.listTarget[i].transform.position - param.raiser.transform.position;
                pushDir.Normalize();
                args.targetLoc = pushDir;
                args.targetLoc.y = 0f;
                args.skillparam = param;
                TSingleton<AbnormalManager>.GetInstance().RequestAddAbnormal(param.listTarget[i], args);
                handledCount++;
                // The check comes after the push, so at least one enemy is pushed even when
                // MaxCounter is 0 or less.
                if (handledCount >= data.MaxCounter)
                {
                    break;
                }
            }
            // The base result is returned even when every target was an ally.
            return base._CmplEffect(data, param);
        }
    }
}
