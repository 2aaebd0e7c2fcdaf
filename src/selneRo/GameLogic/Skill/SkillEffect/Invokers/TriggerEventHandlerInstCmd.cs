/*
 * Adds or removes one event trigger on skill targets through the shared
 * DynamicCharEventTriggerMgr, stopping once MaxCounter targets have been handled. The trigger ID
 * comes from effect parameter 1, and the effect is still subject to the base PVP gate in
 * SkillEffectInvokerCmd.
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
    using SkillEffectData = SkillEffectData;

    /// <summary>
    /// 为目标添加或移除事件触发器
    /// </summary>
    class TriggerEventHandlerInstCmd : AutoSkillEffectInvokerCmd<TriggerEventHandlerInstCmd>
    {
        private enum ModifyType
        {
            TriggerEventModifyType_None,
            TriggerEventModifyType_Add,
            TriggerEventModifyType_Remove,
        };

        /// <summary>
        /// Parameter 0 selects the operation. Add passes the whole character, while remove passes
        /// only its InstanceID. With None or any other value nothing changes, but targets are still
        /// counted.
        /// </summary>
        protected override bool _CmplEffect(SkillEffectData data, SkillParam param)
        {
            ModifyType type = (ModifyType)(data.GetParam(0));
            Int32 triggerID = data.GetParam(1);
            int count = 0;
            for (int i=0; i<param.listTarget.Count; i++)
            {
                if (type == ModifyType.TriggerEventModifyType_Add)
                {
                    TSingleton<DynamicCharEventTriggerMgr>.GetInstance().AddTriggerToCharactor(param.listTarget[i], triggerID);
                }
                else if (type == ModifyType.TriggerEventModifyType_Remove)
                {
                    TSingleton<DynamicCharEventTriggerMgr>.GetInstance().RemoveTriggerFromCharactor(param.listTarget[i].InstanceID, triggerID);
                }
                // The count rises after every target, so MaxCounter 2 with five targets touches
                // only the first two. A MaxCounter of 0 or less still handles the first target
                // before the break.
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
