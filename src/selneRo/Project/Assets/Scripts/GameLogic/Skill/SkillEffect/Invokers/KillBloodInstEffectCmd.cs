/*
 * Heals each living target by an amount built from its own attributes and the effect parameters.
 * Param 0 is a flat amount. Param 1 picks the maximum attribute to scale: 1 for MAX_AP, 2 for
 * MAX_HP. Param 2 is a percentage of that maximum, and param 3 is a percentage of the target's
 * ATOM value. Each target is both raiser and receiver of its own heal request, which goes to the
 * CombatStrategy singleton.
 */
using System;
using selneRo.Project.Assets.Scripts.DataManager;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
using selneRo.Project.Assets.Scripts.GameLogic.GameStrategy.Combat;
using selneRo.Project.Assets.Scripts.GameLogic.Helper;
using selneRo.Project.Assets.Scripts.LevelScript;
using selneRo.Project.Assets.Scripts.LevelScript.Actor;
using selneRo.Project.Assets.Scripts.LevelScript.LevelConfig;
using selneRo.Project.Assets.Scripts.LevelScript.LevelUtility;
using xGameData.Charactor;
using xGameData.SkillEffect;
using xGameEngine.FX;
using selneRo.Generic.Assets.Scripts.GameLogic.Buff.Action;
using xGameUtility;

namespace selneRo.Project.Assets.Scripts.GameLogic.Skill.SkillEffect.Invokers
{
    class KillBloodInstEffectCmd : AutoSkillEffectInvokerCmd<KillBloodInstEffectCmd>
    {
        protected override bool _CmplEffect(xGameData.SkillEffect.SkillEffectData data, DataManager.SkillParam param)
        {
            // A null raiser throws rather than returning false. An empty target list returns false
            // without calling the base.
            if (param.raiser == null)
            {
                throw new System.ArgumentNullException("Need raise DynamicActor got null");
            }
            if (param.listTarget.Count <= 0)
            {
                return false;
            }
            int killcount = 0;
            for (int i = 0; i < param.listTarget.Count; i++)
            {
                // Dead targets, and targets whose needed attribute cannot be read, are skipped
                // without counting toward MaxCounter.
                if (!param.listTarget[i].Alive.Value)
                {
                    continue;
                }
                int curval = 0;
                if (!param.listTarget[i].DynamicData.GetValue((int)CharactorDataDefine.EACTORDATA.ATOM, out curval))
                {
                    continue;
                }
                int curval1 = 0;
                // Any other param 1 value leaves curval1 at 0, so only the flat and ATOM parts
                // apply.
                if (data.GetParam(1) == 1)
                {
                    if (!param.listTarget[i].DynamicData.GetValue((int)CharactorDataDefine.EACTORDATA.MAX_AP, out curval1))
                    {
                        continue;
                    }
                }
                else if (data.GetParam(1) == 2)
                {
                    if (!param.listTarget[i].DynamicData.GetValue((int)CharactorDataDefine.EACTORDATA.MAX_HP, out curval1))
                    {
                        continue;
                    }
                }

                // Each product is formed as an int before the division by 100.0f, and the sum is
                // then truncated. Example: flat 50, MAX_HP 1000 at 10 and ATOM 30 at 20 gives
                // (int)(50 + 100 + 6) = 156.
                int killdmg = (int)(data.GetParam(0) + curval1 * data.GetParam(2) / 100.0f + data.GetParam(3) * curval / 100.0f);
                HealParam set = new HealParam();
                set.raiser = param.listTarget[i];
                set.healTarget = param.listTarget[i];
                set.healType = HealParam.HealType.HP;
                set.healMethod = HealParam.HealMethod.FIX_VALUE;
                set.healValue = killdmg;
                set.healMaxValue = System.Int32.MaxValue;
                set.skillEffectId = data.ID;
                TSingleton<CombatStrategy>.GetInstance().RequestHeal(set);
        
                killcount++;
                // Only healed targets are counted, so the scan passes dead targets until
                // MaxCounter living ones have been healed.
                if (killcount >= data.MaxCounter)
                {
                    break;
                }
            }
            return base._CmplEffect(data, param);
        }       
    }
}
