/*
 * Puts the first skill target into the awake actor state as an instant effect, then ends with the
 * shared base completion, like the other invokers.
 */
using UnityEngine;
using selneRo.Project.Assets.Scripts.DataManager;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteController;
using xGameData.SkillEffect;
using selneRo.Project.Assets.Scripts.DataManager.Combat;
using xGameUtility;
using selneRo.Project.Assets.Scripts.DataManager.SkillEffect;

namespace selneRo.Project.Assets.Scripts.GameLogic.Skill.SkillEffect.Invokers
{
    /// <summary>
    /// Wakes only the first target. An empty list returns false like a null first target.
    /// </summary>
    class AwakeInstEffectCmd : AutoSkillEffectInvokerCmd<AwakeInstEffectCmd>
    {
        protected override bool _CmplEffect(SkillEffectData data, SkillParam param)
        {
            if (param.listTarget.Count == 0 || null == param.listTarget[0])
            {
                return false;
            }

            // The flag is set before the base completion, so the target is already awake when base
            // logic runs.
            param.listTarget[0].SetState(EActorState.EAS_AWAKE, true);
            return base._CmplEffect(data, param);
        }
    }
}
