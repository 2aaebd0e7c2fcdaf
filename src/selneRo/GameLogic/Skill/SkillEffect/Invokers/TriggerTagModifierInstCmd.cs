/*
 * Applies one tag operation, chosen by effect parameter 0, to the tag whose ID is parameter 1 on
 * each skill target, up to MaxCounter targets. All operations go through the shared
 * CharactorTagManager. Adding creates a tag on the target and passes the raiser's InstanceID.
 * Every other operation first looks up the target's existing tag and then acts on that tag
 * instance directly.
 */
using System;
using selneRo.Project.Assets.Scripts.DataManager;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
using selneRo.Project.Assets.Scripts.GameLogic.Helper;
using selneRo.Project.Assets.Scripts.GameLogic.Skill.SkillEffect.Invokers;
using xGameData.SkillEffect;
using xGameUtility;
using UnityEngine;
using selneRo.GameLogic.CharactorEventTrigger;
using selneRo.GameLogic.CharactorTriggerTag;

namespace selneRo.GameLogic.Skill.SkillEffect.Invokers
{
    using SkillEffectData = xGameData.SkillEffect.SkillEffectData;
    using SkillParam      = selneRo.Project.Assets.Scripts.DataManager.SkillParam;

    /// <summary>
    /// 为目标添加、移除标签或修改标签叠加层数
    /// </summary>
    class TriggerTagModifierInstCmd : AutoSkillEffectInvokerCmd<TriggerTagModifierInstCmd>
    {
        /// <summary>
        /// Values are cast straight from effect parameter 0 in declaration order, so None is 0 and
        /// ResetCount is 5.
        /// </summary>
        enum ModifyType
        {
            TriggerTagModifyType_None,
            TriggerTagModifyType_Add,
            TriggerTagModifyType_Remove,
            TriggerTagModifyType_IncreaseCount,
            TriggerTagModifyType_DecreaseCount,
            TriggerTagModifyType_ResetCount,
        };

        /// <summary>
        /// Overrides the base gate, so this effect also runs in PVP when BuffType is BET_INVALID.
        /// </summary>
        protected override bool _ShouldInvoker(SkillEffectData data, SkillParam param)
        {
            return true;
        }

        protected override bool _CmplEffect(SkillEffectData data, SkillParam param)
        {
            ModifyType type = (ModifyType)(data.GetParam(0));
            Int32 iTagID = data.GetParam(1);
            int count = 0;

            for (int i = 0; i < param.listTarget.Count; i++)
            {
                if (type == ModifyType.TriggerTagModifyType_Add)
                {
                    // The tag is attached at the target's transform with a zero offset vector,
                    // together with the raiser's InstanceID.
                    TSingleton<CharactorTagManager>.GetInstance().AddTagToActor(param.listTarget[i].InstanceID, iTagID, param.listTarget[i].transform, new Vector3(), param.raiser.InstanceID);
                }
                else
                {
                    // Finds the target's tag whose data ID equals iTagID. If the target has no
                    // such tag, remove and overlap changes are skipped for that target.
                    CharactorTagActor tag = TSingleton<CharactorTagManager>.GetInstance().GetActorTagByFilter(param.listTarget[i].InstanceID, tagActor => tagActor.Data.ID == iTagID);

                    if (null != tag)
                    {
                        if (type == ModifyType.TriggerTagModifyType_Remove)
                        {
                            TSingleton<CharactorTagManager>.GetInstance().RemoveTag(tag);
                        }
                        else if (type == ModifyType.TriggerTagModifyType_IncreaseCount)
                        {
                            tag.IncreaseTagOverlap();
                        }
                        else if (type == ModifyType.TriggerTagModifyType_DecreaseCount)
                        {
                            tag.DecreaseTagOverlap();
                        }
                        else if (type == ModifyType.TriggerTagModifyType_ResetCount)
                        {
                            tag.ResetTagOverlap();
                        }
                    }
                }

                // Targets are counted even when no tag was found or the type is None, so skipped
                // targets still use up MaxCounter.
                ++count;

                if (count >= data.MaxCounter)
                {
                    break;
                }
            }

            return true;
        }
    };
}
