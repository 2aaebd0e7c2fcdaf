/*
 * Defines the request object that heal effects fill in, and a skill effect that builds one such
 * request for each same-team target and passes it to the CombatStrategy singleton. The amount is a
 * flat config value plus a percentage of an attribute read from either the raiser or the target.
 * Type, method and cap come straight from config. Targets are taken in list order until MaxCounter
 * requests have been sent.
 */
namespace selneRo.Project.Assets.Scripts.GameLogic.Skill.SkillEffect.Invokers
{
    using System;
    using UnityEngine;
    using selneRo.Project.Assets.Scripts.DataManager;
    using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
    using selneRo.Project.Assets.Scripts.GameLogic.GameStrategy.Combat;
    using xGameData.Charactor;
    using xGameUtility;

    /// <summary>
    /// Describes one heal request sent to CombatStrategy.RequestHeal.
    /// </summary>
    public class HealParam
    {
        public DynamicCharactor raiser;
        public DynamicCharactor healTarget;
        public CharactorDataDefine.EACTORROLETYPE sourcetype;
        public HealType healType;
        public HealMethod healMethod;
        public int healValue;
        /// <summary>
        /// The constructor starts this at 0, so callers set it. ExchangeAttribueInsCmd uses
        /// int.MaxValue and HealInstEffectCmd uses parameter 3.
        /// </summary>
        public int healMaxValue;
        /// <summary>
        /// Records which skill effect data produced the heal, and stays 0 unless a caller sets it.
        /// </summary>
        public int skillEffectId;
        /// <summary>
        /// Defaults to 1, and the constructor repeats this.
        /// </summary>
        public int BuffLayerAdd = 1;

        public HealParam()
        {
            this.BuffLayerAdd = 1;
            this.skillEffectId = 0;
            this.healValue = 0;
            this.healMaxValue = 0;
        }

        /// <summary>
        /// Values start at 0, so a config value of 1 selects FIX_VALUE and 2 selects MAX_HP_RATIO.
        /// </summary>
        public enum HealMethod : int
        {
            NONE,
            FIX_VALUE,
            MAX_HP_RATIO,
            MAX_MP_RATIO,
            MP_RATIO
        }

        /// <summary>
        /// Config parameter 0 maps as 1 to HP, 2 to MP and 3 to XP.
        /// </summary>
        public enum HealType : int
        {
            NONE,
            HP,
            MP,
            XP
        }
    }
    
    internal class HealInstEffectCmd : AutoSkillEffectInvokerCmd<HealInstEffectCmd>
    {
        protected override bool _CmplEffect(xGameData.SkillEffect.SkillEffectData data, selneRo.Project.Assets.Scripts.DataManager.SkillParam param)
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
                // Heals allies only. Enemies are skipped and do not count toward MaxCounter.
                if (param.listTarget[i].TeamID != param.raiser.TeamID)
                {
                    continue;
                }
                DynamicCharactor charactor = param.listTarget[i];
                // These reads do not depend on the target, so every request uses the same flat
                // value, attribute choice and ratio.
                int healValue = data.GetParam(2);
                int iBaseAttribute = data.GetParam(4);
                int iRatio = data.GetParam(5);
                // Any non-zero value keeps the attribute lookup on the target itself.
                int target = data.GetParam(6);
                // When target is 0, only the scaling attribute is read from the raiser. The heal
                // still goes to listTarget[i].
                if (target == 0)
                {
                    charactor = param.raiser;
                }
                int currvalue = 0;
                // Values 1 and 2 map to fixed attribute ids. Any other value is used directly as
                // an attribute id.
                if (iBaseAttribute == 1)
                {
                    charactor.DynamicData.GetValue((int)CharactorDataDefine.EACTORDATA.ACTORDATA2401, out currvalue);
                }
                else if (iBaseAttribute == 2)
                {
                    charactor.DynamicData.GetValue((int)CharactorDataDefine.EACTORDATA.ACTORDATA2411, out currvalue);
                }
                else
                {
                    charactor.DynamicData.GetValue(iBaseAttribute, out currvalue);
                }
                // For example, 200 + 1500 * 40 / 100 = 800.
                healValue += (int) ((currvalue * iRatio) / 100f);

                HealParam healParam = new HealParam();
                healParam.raiser = param.raiser;
                healParam.healTarget = param.listTarget[i];
                // Config integers are cast directly, so they must follow the enum order below.
                healParam.healType = (HealParam.HealType) data.GetParam(0);
                healParam.healMethod = (HealParam.HealMethod) data.GetParam(1);
                healParam.healValue = healValue;
                // Parameter 3 is passed through unchanged as the cap.
                healParam.healMaxValue = data.GetParam(3);
                healParam.skillEffectId = data.ID;
                TSingleton<CombatStrategy>.GetInstance().RequestHeal(healParam);
                // Only requests actually sent count. With a MaxCounter of 2 and allies at indexes
                // 0, 2 and 3, indexes 0 and 2 are healed.
                handledCount++;
                if (handledCount >= data.MaxCounter)
                {
                    break;
                }
            }
            // Reached even when every target was an enemy, so the result then rests on the base
            // class alone.
            return base._CmplEffect(data, param);
        }
    }
}
