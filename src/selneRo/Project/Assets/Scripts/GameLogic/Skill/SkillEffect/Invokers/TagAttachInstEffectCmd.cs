/*
 * Consumes a stacking buff that the raiser placed on each target and triggers a follow-up effect
 * chosen by its layer count. Param 0 names the buff type, and params 1 to 9 give the effect for 1
 * to 9 layers. For each target the buff is looked up by target, type and raiser, the matching
 * effect is invoked on the raiser and target, and then the buff is removed. Processing stops once
 * MaxCounter targets have triggered.
 */
using System;
using UnityEngine;
using selneRo.Generic.Assets.Scripts.GameLogic.Buff.Action;
using xGameData.SkillEffect;
using xGameData.Charactor.ConcreteCharactor.AICharactor;
using selneRo.Project.Assets.Scripts.LevelScript.LevelUtility;

using selneRo.Project.Assets.Scripts.DataManager;
using selneRo.Project.Assets.Scripts.DataManager.AbnormalAction;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteController.FSMController.AbnormalAction;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
using selneRo.Project.Assets.Scripts.AIObject;
using selneRo.Project.Assets.Scripts.GameLogic.Buff.Action.ConcreteBuff;

namespace selneRo.Project.Assets.Scripts.GameLogic.Skill.SkillEffect.Invokers
{
    class TagAttachInstEffectCmd : AutoSkillEffectInvokerCmd<TagAttachInstEffectCmd>
    {
        public TagAttachInstEffectCmd()
        {
        }
        /// <summary>
        /// Number of layer slots, and so the highest layer count that has its own effect.
        /// </summary>
        private static int maxLayerNum = 9;
        protected override bool _ShouldInvoker(SkillEffectData data, SkillParam param)
        {
            return true;
        }
        protected override bool _CmplEffect(SkillEffectData data, SkillParam param)
        {
            if (null == param.raiser) { throw new System.ArgumentNullException("Need raise DynamicActor got null"); }
            if (param.listTarget.Count <= 0) { return false; }
            int invokeAbnoramlType = data.GetParam(0);
            int[] Effectids = new int[maxLayerNum];
            for (int i = 0; i < maxLayerNum; i++)
            {
                Effectids[i] = data.GetParam(i + 1);
            }
            int invokeCount = 0;
            for (int j = 0; j < param.listTarget.Count; j++)
            {
                DynamicCharactor attcharactor = param.raiser;
                DynamicCharactor defcharactor = param.listTarget[j];
                System.Collections.IEnumerator enumerator = xGameUtility.TSingleton<CharactorBuffActionMgr>.GetInstance().GetBuff(defcharactor.InstanceID, invokeAbnoramlType, attcharactor.InstanceID);
                int layerCount = 0;
                // A null enumerator ends the whole call with false, even after earlier targets
                // triggered; an empty one only skips this target.
                if (null == enumerator) { return false;}
                if (enumerator.MoveNext())
                {
                    DynamicActorBuff buff = enumerator.Current as DynamicActorBuff;
                    if (null != buff){layerCount = buff.Overlay;}
                }
                else
                {
                    continue;
                }
                if (layerCount < 1) { continue; }
                // Layers above 9 use the ninth effect: 12 layers read Effectids[8], and 3 layers
                // read Effectids[2], which is param 3.
                if (layerCount > Effectids.Length) { layerCount = Effectids.Length;}
                int effectid = Effectids[layerCount-1];
                // A layer that maps to an effect of 0 or below leaves the buff in place and does
                // not count toward MaxCounter.
                if (effectid <= 0) {continue;}
                    SkillParam SubSkillparam = SkillParam.AutoCreate();
                    SubSkillparam.raiser = attcharactor;
                    SubSkillparam.listTarget.Add(attcharactor);
                    SubSkillparam.listTarget.Add(defcharactor);
                    xGameUtility.TSingleton<SkillEffectInvoker>.GetInstance().InvokeEffect(effectid, SubSkillparam);
               
                // The buff is removed only after its effect has been invoked.
                xGameUtility.TSingleton<CharactorBuffActionMgr>.GetInstance().RemoveBuff(param.listTarget[j].InstanceID, invokeAbnoramlType, attcharactor.InstanceID);

                invokeCount++;
                // The count is checked after the increment, so a MaxCounter of 1 or below still
                // lets one target trigger.
                if (invokeCount >= data.MaxCounter)
                {
                    break;
                }
            }

           
            return base._CmplEffect(data, param);
        }
    }

}
