/*
 * Heals each live target by an amount based on its own attack stat and scaled up by how much
 * health it is missing. It then plays the effect's hit visuals on targets whose visibility mask is
 * zero. _CmplEffect walks the targets up to data.MaxCounter and calls AbsorbTargetValue. That
 * method reads the stats, computes the heal, and hands a HealParam to CombatStrategy.RequestHeal
 * with the target as both raiser and heal target. A failed stat read stops the whole call with
 * false, after any earlier targets have already been healed.
 */
using System;
using System.Linq;
using xGameData.SkillEffect;

using selneRo.Project.Assets.Scripts.LevelScript.LevelUtility;
using selneRo.Project.Assets.Scripts.GameLogic.GameStrategy.Combat;
using selneRo.Project.Assets.Scripts.GameLogic.Helper;
using xGameUtility;
using xGameEngine.FX;
using selneRo.Project.Assets.Scripts.LevelScript.LevelConfig;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
using EACTORDATA = xGameData.Charactor.CharactorDataDefine.EACTORDATA;

namespace selneRo.Project.Assets.Scripts.GameLogic.Skill.SkillEffect.Invokers
{
    class ThinkingHealInsEffectCmd : AutoSkillEffectInvokerCmd<ThinkingHealInsEffectCmd>
    {

        protected override bool _ShouldInvoker(xGameData.SkillEffect.SkillEffectData data, Project.Assets.Scripts.DataManager.SkillParam param)
        {
            return true;
        }


        protected override bool _CmplEffect(xGameData.SkillEffect.SkillEffectData data, Project.Assets.Scripts.DataManager.SkillParam param)
        {
            if (param.raiser == null)
            {
                throw new ArgumentNullException("Need raise DynamicActor got null");
            }

            if (param.listTarget.Count <= 0)
            {
                return false;
            }
            int counter = 0;
            for (int i = 0; i < param.listTarget.Count; i++)
            {
                if (!param.listTarget[i].Alive.Value)
                {
                    continue;
                }
                bool bHeal = AbsorbTargetValue(param.listTarget[i], data);
                if (!bHeal)//应用 吸取生命特效
                {
                    return false;

                }
                // Visuals play only when VisibleMask is 0. Each entry of AttackedEffects gets an
                // FX parameter built from the target's transform, audio, scale, team, skin and the
                // current quality setting.
                if (param.listTarget[i].VisibleMask == 0)
                {
                    for (int j = 0; j < data.AttackedEffects.Count; j++)//getBlood的特效
                    {
                        FXParam fxParam = TPoolClass<FXParam>.AutoCreate();
                        fxParam.targetTrans = param.listTarget[i].transform;
                        fxParam.loc = param.listTarget[i].transform.position;
                        fxParam.iPlayerInstID = param.listTarget[i].InstanceID;
                        fxParam.audioSource = param.listTarget[i].audio;
                        fxParam.iScale = param.listTarget[i].staticData.EffectScale;
                        fxParam.iQuality = (int)TSingleton<QualityManager>.GetInstance().QualitySetter;
                        fxParam.onAttachToParent = param.listTarget[i].GetAttachSfxHandler();
                        fxParam.teamId = param.listTarget[i].TeamID;
                        fxParam.TargetType = (int)param.listTarget[i].staticData.RoleType;
                        fxParam.skinId = param.listTarget[i].SkinID;
                        // IsMian is true when the target's owner ID matches the main hero's master
                        // ID.
                        fxParam.IsMian = TSingleton<LevelInfoManager>.GetInstance().GetMainHeroMasterID() == param.listTarget[i].OwnerID;
                        float maxLife;
                        FXActor finalActor = TSingleton<FXController>.GetInstance().PlayEffect(data.AttackedEffects[j], fxParam, out maxLife);
                        // An effect reported with a maxLife of -1 is logged and removed at once.
                        if (finalActor != null && maxLife == -1)
                        {
                            DevDebug.LogError("Invalid loop blood effect");
                            TSingleton<FXController>.GetInstance().RemoveLoopEffect(finalActor);
                        }
                    }
                }

                counter++;
                if (counter >= data.MaxCounter)
                {
                    break;
                }
            }
            return base._CmplEffect(data, param);
        }

        /// <summary>
        /// The character passed as attacker is both the source of the stats and the one who is
        /// healed.
        /// </summary>
        public static bool AbsorbTargetValue(DynamicCharactor attacker, SkillEffectData data)
        {
            int FV = data.GetParam((int)SkillEffectParm.ThinkingH_FixValue);
            int absType = data.GetParam((int)SkillEffectParm.ThinkingH_DType);
            int radio = data.GetParam((int)SkillEffectParm.ThinkingH_ConvertPercent);
            int alterRate = data.GetParam((int)SkillEffectParm.ThinkingH_CorrectP);
            int finalValue = 0;
            HealParam.HealType healType = HealParam.HealType.HP;
            // absType 1 uses common attack and 2 uses special attack; any other value leaves the
            // base at 0. The base is FixValue + stat * ConvertPercent / 100, truncated: 100 + 200
            // * 50 / 100 = 200.
            if (absType == 1)
            {
                int iValue = 0;
                if (!attacker.DynamicData.GetValue((int)EACTORDATA.EDT_CommonAttack, out iValue))
                {
                    return false;
                }
                finalValue = FV + (int)(iValue * radio / 100.0f);
            }
            else if (absType == 2)
            {
                int iValue = 0;
                if (!attacker.DynamicData.GetValue((int)EACTORDATA.EDT_SpAttack, out iValue))
                {
                    return false;
                }
                finalValue = FV + (int)(iValue * radio / 100.0f);
            }

           int iBlood=0;
           if (!attacker.DynamicData.GetValue((int)EACTORDATA.EDT_CurBlood, out iBlood))
           {
               return false;
           }
           int iOrigBlood = 0;
           if (!attacker.DynamicData.GetValue((int)EACTORDATA.EDT_MaxBlood, out iOrigBlood))
           {
               return false;
           }


           // The heal grows with missing health. With CorrectP 1, 300 of 1000 health left and a
           // base of 200, the factor is 1 * 0.7 + 1 = 1.7 and the heal is 340; at full health the
           // heal is just the base.
           int healVal = (int)(finalValue * ((alterRate * (1f - (float)iBlood / (float)iOrigBlood) + 1)));

           // The heal type stays HP and the method is a fixed value, with the cap set to
           // Int32.MaxValue.
           HealParam param = new HealParam();
           param.raiser = attacker;
           param.healTarget = attacker;
           param.healType = healType;
           param.healMethod = HealParam.HealMethod.FIX_VALUE;
            

           param.healValue = healVal;
           param.healMaxValue = System.Int32.MaxValue;
           param.skillEffectId = data.ID;
           TSingleton<CombatStrategy>.GetInstance().RequestHeal(param);
           return true;
        }


    }
}
