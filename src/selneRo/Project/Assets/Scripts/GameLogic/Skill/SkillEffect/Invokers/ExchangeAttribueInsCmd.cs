/*
 * Turns an amount read from one character's attribute into a fixed HP heal, and can then zero that
 * attribute. _CmplEffect resets the instance fields, copies nine skill-effect parameters into them
 * and picks a source and a current character from the target list. exchangeAttribute reads
 * attributes through those fields, scales the amount by the configured ratios, sends a HealParam
 * to CombatStrategy and, if enabled, resets the source attribute. The two methods share state only
 * through fields, so exchangeAttribute depends on _CmplEffect having filled them earlier in the
 * same call.
 */
namespace selneRo.Project.Assets.Scripts.GameLogic.Skill.SkillEffect.Invokers
{
    using System;
    using UnityEngine;
    using selneRo;
    using selneRo.Project.Assets.Scripts.DataManager;
    using selneRo.Project.Assets.Scripts.DataManager.AbnormalAction;
    using selneRo.Project.Assets.Scripts.GameLogic;
    using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
    using selneRo.Project.Assets.Scripts.GameLogic.ConcreteController.FSMController.AbnormalAction;
    using selneRo.Project.Assets.Scripts.GameLogic.GameStrategy.Combat;
    using selneRo.Project.Assets.Scripts.LevelScript.LevelUtility;
    using xGameData.SkillEffect;
    using xGameUtility;

    internal class ExchangeAttribueInsCmd : AutoSkillEffectInvokerCmd<ExchangeAttribueInsCmd>
    {
        /// <summary>
        /// Target types: 1 takes the list entry itself and 2 takes its CurrentEnemy; any other
        /// value leaves the matching target field null after Reset.
        /// </summary>
        private int m_SourceTargettype = -1;
        /// <summary>
        /// A negative source attribute id selects the missing-amount mode in exchangeAttribute: its
        /// absolute value is the attribute read, and that attribute is paired with a counterpart.
        /// </summary>
        private int m_SourceAttribute = -1;
        /// <summary>
        /// Amount types: 1 is an absolute amount and 2 is a fraction; each pairing of source and
        /// current types selects one of four heal formulas.
        /// </summary>
        private int m_SourceAttributetype = -1;
        private int m_CurrentTargettype = -1;
        private int m_CurrentAttibute = -1;
        private int m_CurrentAttibutetype = -1;
        private selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor.DynamicCharactor m_Sourcetarget;
        private selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor.DynamicCharactor m_Currenttarget;
        /// <summary>
        /// These are the divisor (source) and multiplier (current) that exchangeAttribute's
        /// formulas apply to the amount.
        /// </summary>
        private int m_SourceAttributevalue;
        private int m_CurrentAttibutevalue;
        private bool m_Reduce;
        private int m_skillid;

        protected override bool _CmplEffect(xGameData.SkillEffect.SkillEffectData data, selneRo.Project.Assets.Scripts.DataManager.SkillParam param)
        {
            if (param.raiser == null)
            {
                throw new ArgumentNullException("Need raise DynamicActor got null");
            }
            // Reset runs before the empty-list check, so targets stored by an earlier call on this
            // instance cannot leak into this one, even when it returns false.
            this.Reset();
            if (param.listTarget.Count <= 0)
            {
                return false;
            }
            this.m_skillid = data.ID;
            this.m_SourceTargettype = data.GetParam(0);
            this.m_SourceAttribute = data.GetParam(1);
            this.m_SourceAttributetype = data.GetParam(2);
            this.m_SourceAttributevalue = data.GetParam(3);
            this.m_CurrentTargettype = data.GetParam(4);
            this.m_CurrentAttibute = data.GetParam(5);
            this.m_CurrentAttibutetype = data.GetParam(6);
            this.m_CurrentAttibutevalue = data.GetParam(7);
            // Only the value 1 enables zeroing the source attribute; any other value disables it.
            this.m_Reduce = data.GetParam(8) == 1 ? true : false;
            int index = 0;
            // At most MaxCounter entries are scanned. The fields are assigned on every pass, so
            // each later matching entry replaces the earlier choice.
            int count = Math.Min(param.listTarget.Count, data.MaxCounter);
            while (index < count)
            {
                // Type 2 is skipped when the entry has no CurrentEnemy, which keeps whatever an
                // earlier pass stored.
                if (this.m_SourceTargettype == 1)
                {
                    this.m_Sourcetarget = param.listTarget[index];
                }
                else if ((this.m_SourceTargettype == 2) && (param.listTarget[index].CurrentEnemy != null))
                {
                    this.m_Sourcetarget = param.listTarget[index].CurrentEnemy;
                }
                if (this.m_CurrentTargettype == 1)
                {
                    this.m_Currenttarget = param.listTarget[index];
                }
                else if ((this.m_CurrentTargettype == 2) && (param.listTarget[index].CurrentEnemy != null))
                {
                    this.m_Currenttarget = param.listTarget[index].CurrentEnemy;
                }
                index++;
            }
            // exchangeAttribute does nothing unless both targets were found.
            this.exchangeAttribute();
            return base._CmplEffect(data, param);
        }

        private void exchangeAttribute()
        {
            float sourceAmount = 0f;
            float currentAmount = 0f;
            int sourceAttrId = 0;
            int healAmount = 0;
            // If either list scan found nothing, the effect produces no heal and no reduction.
            if ((this.m_Sourcetarget != null) && (this.m_Currenttarget != null))
            {
                int sourceValue;
                // In missing-amount mode HP pairs with MaxHP, STA with LostSTA and MP with MaxMP.
                // Example: with HP 600 of MaxHP 1000, type 1 gives 400 and type 2 gives 1 -
                // 600/1000 = 0.4.
                if (this.m_SourceAttribute < 0)
                {
                    sourceValue = 0;
                    sourceAttrId = Math.Abs(this.m_SourceAttribute);
                    // If the character lacks the attribute, the whole effect is skipped without
                    // healing.
                    if (!this.m_Sourcetarget.DynamicData.GetValue(sourceAttrId, out sourceValue))
                    {
                        return;
                    }
                    int pairedValue = 0;
                    int attribute = -1;
                    if (sourceAttrId == (int) ePropID.HP)
                    {
                        attribute = (int) ePropID.MaxHP;
                    }
                    else if (sourceAttrId == (int) ePropID.STA)
                    {
                        attribute = (int) ePropID.LostSTA;
                    }
                    else if (sourceAttrId == (int) ePropID.MP)
                    {
                        attribute = (int) ePropID.MaxMP;
                    }
                    if (!this.m_Sourcetarget.DynamicData.GetValue(attribute, out pairedValue))
                    {
                        return;
                    }
                    if (this.m_SourceAttributetype == 1)
                    {
                        sourceAmount = pairedValue - sourceValue;
                    }
                    else if (this.m_SourceAttributetype == 2)
                    {
                        sourceAmount = 1f - (((float) sourceValue) / ((float) pairedValue));
                    }
                }
                else
                {
                    if ((this.m_Sourcetarget == null) || (this.m_Currenttarget == null))
                    {
                        return;
                    }
                    sourceValue = 0;
                    if (!this.m_Sourcetarget.DynamicData.GetValue(this.m_SourceAttribute, out sourceValue))
                    {
                        return;
                    }
                    // A non-negative id uses the raw attribute value as the amount, whatever the
                    // amount type.
                    sourceAmount = sourceValue;
                }
                int currentAttrValue = 0;
                if (!this.m_Sourcetarget.DynamicData.GetValue(this.m_CurrentAttibute, out currentAttrValue))
                {
                    return;
                }
                currentAmount = currentAttrValue;
                // Example with amount 400, source value 100 and current value 50: type 1/1 gives
                // 400/100*50 = 200. Type 1/2 treats that 200 as a percentage of currentAmount, so
                // a currentAmount of 300 gives 200/100*300 = 600. Any other type pairing leaves
                // healAmount at 0, and the heal is still requested.
                if ((this.m_SourceAttributetype == 1) && (this.m_CurrentAttibutetype == 1))
                {
                    healAmount = (int) ((sourceAmount / ((float) this.m_SourceAttributevalue)) * this.m_CurrentAttibutevalue);
                }
                else if ((this.m_SourceAttributetype == 2) && (this.m_CurrentAttibutetype == 2))
                {
                    healAmount = (int) (((sourceAmount / ((float) this.m_SourceAttributevalue)) / ((float) this.m_CurrentAttibutevalue)) * currentAmount);
                }
                else if ((this.m_SourceAttributetype == 1) && (this.m_CurrentAttibutetype == 2))
                {
                    healAmount = (int) ((((sourceAmount / ((float) this.m_SourceAttributevalue)) * this.m_CurrentAttibutevalue) / 100f) * currentAmount);
                }
                else if ((this.m_SourceAttributetype == 2) && (this.m_CurrentAttibutetype == 1))
                {
                    healAmount = (int) (((sourceAmount / ((float) this.m_SourceAttributevalue)) * this.m_CurrentAttibutevalue) * currentAmount);
                }
                // The heal is a fixed value with an int.MaxValue cap, tagged with this effect's
                // id.
                HealParam param = new HealParam();
                param.raiser = this.m_Sourcetarget;
                param.healTarget = this.m_Sourcetarget;
                param.healType = HealParam.HealType.HP;
                param.healMethod = HealParam.HealMethod.FIX_VALUE;
                param.healValue = healAmount;
                param.healMaxValue = int.MaxValue;
                param.skillEffectId = this.m_skillid;
                TSingleton<CombatStrategy>.GetInstance().RequestHeal(param);
                // The calculator ignores the value it receives and returns 0. It is applied to the
                // absolute attribute id that was used for the source.
                if (this.m_Reduce)
                {
                    this.m_Sourcetarget.DynamicData.ModifyCurrentValue(Math.Abs(this.m_SourceAttribute), new TCalulatorI1(delegate (int subvalue) {
                        return 0;
                    }));
                }
            }
        }

        /// <summary>
        /// Restores the sentinel values -1, 0, null and false. The fields it leaves alone are all
        /// reassigned by _CmplEffect before exchangeAttribute reads them.
        /// </summary>
        protected void Reset()
        {
            this.m_Sourcetarget = null;
            this.m_Currenttarget = null;
            this.m_SourceTargettype = -1;
            this.m_SourceAttribute = -1;
            this.m_SourceAttributetype = -1;
            this.m_CurrentAttibute = -1;
            this.m_CurrentAttibutetype = -1;
            this.m_CurrentAttibutevalue = 0;
            this.m_Reduce = false;
            this.m_skillid = 0;
        }
    }
}
