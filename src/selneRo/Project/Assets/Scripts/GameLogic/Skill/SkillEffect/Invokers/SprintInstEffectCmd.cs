/*
 * Applies a sprint abnormal state to up to MaxCounter targets, building one SpriteActionArgs per
 * target from effect params 0 to 9 and sending it to AbnormalManager. The IsTartget value from
 * param 4 selects how the destination is found: from the target, the raiser or the skill's target
 * location, and for some values it depends on PVE or PVP. Values 8 and 9 are rewritten to 3 and 1
 * before sending.
 */
using System;
using UnityEngine;
using xGameUtility;

using selneRo.Generic.Assets.Scripts.GameLogic.Buff.Action;
using xGameData.SkillEffect;
using xGameData.Charactor.ConcreteCharactor.AICharactor;
using selneRo.Project.Assets.Scripts.DataManager;
using selneRo.Project.Assets.Scripts.DataManager.AbnormalAction;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteController.FSMController.AbnormalAction;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
using selneRo.Project.Assets.Scripts.AIObject;
using selneRo.Project.Assets.Scripts.DataManager.Combat;

namespace selneRo.Project.Assets.Scripts.GameLogic.Skill.SkillEffect.Invokers
{
    class SprintInstEffectCmd : AutoSkillEffectInvokerCmd<SprintInstEffectCmd>
    {
        public SprintInstEffectCmd()
        {
        }
        protected override bool _ShouldInvoker(SkillEffectData data, SkillParam param)
        {
            return true;
        }
        protected override bool _CmplEffect(SkillEffectData data, SkillParam param)
        {
            if (null == param.raiser) { throw new System.ArgumentNullException(string.Format("Need raise DynamicActor got null")); }

            // Example: 5 targets with MaxCounter 2 sprint only the first two; a MaxCounter of 0 or
            // below sprints none.
            int minCount = System.Math.Min(param.listTarget.Count, data.MaxCounter);
            for (int i = 0; i < minCount; i++)
            {
                SpriteActionArgs args = new SpriteActionArgs();
                args.instEffect = SkillEffectDataDefine.EInstEffectType.EIET_TYPE_SPRIT;
                args.MaxDistance = data.GetParam(1);
                // Param 2 is in milliseconds: 1500 becomes 1.5 seconds.
                args.fMaxTime = (float)data.GetParam(2) / 1000f;
                args.IsAccoss = data.GetParam(3);
                args.IsTartget = data.GetParam(4);
                args.IsEffect = data.GetParam(5);
                args.targetintance = data.GetParam(6);
                args.Value1 = data.GetParam(7);
                args.Value2 = data.GetParam(8);
                args.Value3 = data.GetParam(9);
                args.Value4 = param.raiser.InstanceID;
                // Values below 3 and 10: in PVP, mode 1 uses the skill's target location;
                // otherwise the destination is one unit ahead of the target along its facing.
                if (args.IsTartget < 3 || args.IsTartget == 10)
                {
                    args.Speed = data.GetParam(0);
                    if (args.IsTartget == 1 && TSingleton<CombatDataRemoteManager>.GetInstance().comBatModel == CombatModel.PVP)
                    {
                        args.targetLoc = param.Targetloc;
                    }
                    else
                    {
                        args.targetLoc = param.listTarget[i].transform.position + param.listTarget[i].transform.forward;
                    }
                }
                else if (args.IsTartget == 3 || args.IsTartget == 8)
                {
                    args.Speed = data.GetParam(0);
                    args.targetLoc = param.Targetloc;
                    args.IsTartget = 3;
                }
                else if (args.IsTartget == 4)
                {
                    args.Speed = data.GetParam(0);
                    // Value 4 goes one unit ahead of the raiser along its facing.
                    args.targetLoc = param.raiser.transform.position + param.raiser.transform.forward;

                }
                else if (args.IsTartget == 5 || args.IsTartget == 6)
                {
                    // Values 5 and 6 set only speed; targetLoc keeps the value a new
                    // SpriteActionArgs starts with.
                    args.Speed = data.GetParam(0);

                }
                else if (args.IsTartget == 7)
                {
                    args.Speed = data.GetParam(0);
                    if (TSingleton<CombatDataRemoteManager>.GetInstance().comBatModel == CombatModel.PVE)
                    {
                        // Example: raiser at (0,0,0), target at (3,0,4) and MaxDistance 10 give
                        // direction (0.6,0,0.8) and destination (9,0,12); a raiser standing on the
                        // target gives a zero direction, so the destination is the target's
                        // position.
                        args.targetLoc = param.listTarget[i].transform.position + Vector3.Normalize(param.listTarget[i].transform.position - param.raiser.transform.position) * args.MaxDistance;
                    }
                    else
                    {
                        args.targetLoc = param.Targetloc;
                    }
                }
                else if (args.IsTartget == 9) //冲锋指定人
                {
                    // Value 9 uses the target-forward point in PVE and the skill's target location
                    // otherwise, then is sent as 1.
                    args.Speed = data.GetParam(0);
                    if (TSingleton<CombatDataRemoteManager>.GetInstance().comBatModel == CombatModel.PVE)
                    {
                        args.targetLoc = param.listTarget[i].transform.position + param.listTarget[i].transform.forward * 1;
                    }
                    else
                    {
                        args.targetLoc = param.Targetloc;
                    }
                    args.IsTartget = 1;
                }
                // Values matched by no branch, such as 11, leave Speed and targetLoc unset, but
                // still get the attacker id, the sprint type and the caller's param.
                args.AttackID = param.raiser.InstanceID;
                args.Abnormal = AbnormalActionDefine.AbnormalType.ABL_SPRINT;
                args.skillparam = param;
                TSingleton<AbnormalManager>.GetInstance().RequestAddAbnormal(param.listTarget[i], args);
            }
            return base._CmplEffect(data, param);
        }
    }

}
