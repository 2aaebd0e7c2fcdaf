/*
 * For each of up to MaxCounter targets that already carries any of five effects listed in params 0
 * to 4, invokes the positive effect ids in params 5 to 9, with the raiser and that target as the
 * target pair. Targets carrying none of the listed effects are skipped, and an empty target list
 * returns false before anything runs.
 */
using System;
using xGameData.SkillEffect;
using selneRo.Generic.Assets.Scripts.GameLogic.Buff.Action;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;

using selneRo.Project.Assets.Scripts.GameLogic.Skill.SkillEffect;
using selneRo.Project.Assets.Scripts.DataManager;

namespace selneRo.Project.Assets.Scripts.GameLogic.Skill.SkillEffect.Invokers
{
    class StateAttachInstEffectCmd : AutoSkillEffectInvokerCmd<StateAttachInstEffectCmd>
    {
        public StateAttachInstEffectCmd()
        {
        }
        protected override bool _CmplEffect(SkillEffectData data, SkillParam param)
        {
            if (null == param.raiser) { throw new System.ArgumentNullException(string.Format("Need raise DynamicActor got null")); }
            if (param.listTarget.Count <= 0)
                return false;
            int[] playids = new int[5];
            for (int i = 0; i < 5; i++)
            {
                playids[i] = data.GetParam(i);
            }

            int[] Effectids = new int[5];
            for (int i = 0; i < 5; i++)
            {
                Effectids[i] = data.GetParam(i + 5);
            }

            int minCount = System.Math.Min(param.listTarget.Count, data.MaxCounter);
            for (int i = 0; i < minCount; i++)
            {

                DynamicCharactor attcharactor = param.raiser as DynamicCharactor;
                DynamicCharactor defcharactor = param.listTarget[i] as DynamicCharactor;
                bool IsHavePlayID = false;
                // Stops at the first matching effect id, because one match is enough.
                for (int index = 0; index < playids.Length; index++)
                {
                    if (xGameUtility.TSingleton<CharactorBuffActionMgr>.GetInstance().HasEffect(defcharactor.InstanceID, playids[index]))
                    {
                        IsHavePlayID = true;
                        break;
                    }
                }
                if (IsHavePlayID)
                {


                    // One sub parameter per matching target is reused for each follow-up effect;
                    // its list is rebuilt as raiser, then target, before every invoke.
                    SkillParam SubSkillparam = SkillParam.AutoCreate();
                    SubSkillparam.raiser = attcharactor;
                    for (int k = 0; k < Effectids.Length; k++)
                    {
                        // Slots of 0 or below are skipped: params 5..9 of 30,0,0,0,0 invoke only
                        // effect 30.
                        if (Effectids[k] <= 0)
                            continue;
                        SubSkillparam.listTarget.Clear();
                        SubSkillparam.listTarget.Add(attcharactor);
                        SubSkillparam.listTarget.Add(defcharactor);
                        xGameUtility.TSingleton<SkillEffectInvoker>.GetInstance().InvokeEffect(Effectids[k], SubSkillparam);
                    }
                }
            }
            return base._CmplEffect(data, param);
        }
    }

}
