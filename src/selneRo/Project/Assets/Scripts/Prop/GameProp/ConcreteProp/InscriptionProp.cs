/*
 * Applies an inscription's modifiers to a DynamicCharactor in two ways. Character-attribute
 * modifiers become data decorates that are added to the wearer's DynamicData and kept in m_dicData
 * by attribute. Skill-ID modifiers are invoked as skill effects that the wearer casts on itself,
 * and the resulting buff effect IDs or trigger IDs are recorded. UnEquip uses these three records
 * to remove the decorates, buffs and triggers, then clears them. Dispose runs UnEquip before the
 * base cleanup, so equipped effects do not outlive the prop.
 */
using System.Collections.Generic;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
using selneRo.Project.Assets.Scripts.Prop.GameProp.AttributeModifier;
using selneRo.Project.Assets.Scripts.Prop.GameProp;
using xGameData.Charactor;
using xGameUtility.Generic.DataComponet;
using xGameEngine.DataComponet;
using xGameUtility;
using selneRo.Generic.Assets.Scripts.GameLogic.Buff.Action;
using EACTORDATA = xGameData.Charactor.CharactorDataDefine.EACTORDATA;

namespace selneRo.Project.Assets.Scripts.Prop.GameProp.ConcreteProp {
    public class InscriptionProp : BattleProp
    {
        /// <summary>
        /// Decorates that AddDataDecorate accepted, keyed by attribute type, for UnEquip to remove.
        /// </summary>
        Dictionary<EACTORDATA, DataValueComponet> m_dicData;

        DynamicCharactor actor;

        /// <summary>
        /// IDs of invoked skill effects that carry a buff; UnEquip removes these buffs from the
        /// wearer.
        /// </summary>
        private List<int> skillidlist = new List<int>();

        /// <summary>
        /// Trigger IDs taken from param 1 of INST_ADD_POSBOUNCE effects; UnEquip removes these
        /// triggers from the wearer.
        /// </summary>
        private List<int> Triggleidlist = new List<int>();

        public InscriptionProp()
            : base()
        {

        }

        public override bool Equip(object context, object param)
        {
            if (null == m_dicData)
            {
                m_dicData = new Dictionary<EACTORDATA, DataValueComponet>();
            }
            // Only the attribute record is reset here; the buff and trigger lists are cleared in
            // UnEquip.
            m_dicData.Clear();
            actor = context as DynamicCharactor;
            if (null == actor)
                return false;
            for (int i = 0; i < m_listAttriubteModifier.Count; i++)
            {
                AttributeModifierData modifierData = TSingleton<AttributeModifierDataMgr>.GetInstance().GetData(m_listAttriubteModifier[i]);
                if (null != modifierData)
                {
                    if (modifierData.EffectType == AttributeModifierData.MODIFIER_BASICEFFECT_TYPE.CHARACTOR_ATTRIBULE)
                    {
                        DataValueComponet dataDecorate = null;

                        // For attribute 2441 with BONUS_RATIO, the decorate takes the wearer's
                        // base value of attribute 2445 as an extra argument. If that value can't
                        // be read or is 0, dataDecorate stays null and the modifier is skipped.
                        if (modifierData.ModifyTypeValue==2441 && modifierData.ModifyType == AttributeModifierData.MODIFIER_MODIFY_TYPE.BONUS_RATIO)
                        {
                            int maxspeed = 0;
                            if (actor.DynamicData.GetBaseValue(2445, ref maxspeed) && maxspeed != 0)
                            {
                                dataDecorate = DataCompentHelper.CreatDataComponet((int)modifierData.ModifyType, (int)modifierData.EffectTypeValue, maxspeed);
                            }
                        }
                        else
                        {
                            dataDecorate = DataCompentHelper.CreatDataComponet((int)modifierData.ModifyType, (int)modifierData.EffectTypeValue);
                        }

                        if (null == dataDecorate)
                        {
                            continue;
                        }
                        // Only decorates that AddDataDecorate reports as added are recorded, so
                        // UnEquip never tries to remove a refused one.
                        if (actor.DynamicData.AddDataDecorate(modifierData.ModifyTypeValue, dataDecorate))
                        {                           
                            m_dicData.Add((EACTORDATA)modifierData.ModifyTypeValue, dataDecorate);
                        }

                    }
                    else if (modifierData.EffectType == AttributeModifierData.MODIFIER_BASICEFFECT_TYPE.CHARACTOR_SKILLID)
                    {
                        //这里是效果设定                                        

                        selneRo.Project.Assets.Scripts.DataManager.SkillParam skillParam = selneRo.Project.Assets.Scripts.DataManager.SkillParam.AutoCreate();
                        // The wearer is both caster and sole target, and the effect is placed at
                        // its current position.
                        skillParam.raiser = actor;
                        skillParam.listTarget.Add(actor);
                        skillParam.Targetloc = skillParam.raiser.transform.position;
                        skillParam.loc = skillParam.Targetloc;

                        // Effect data is read only when the invocation succeeds; a failed
                        // invocation records nothing.
                        if (xGameUtility.TSingleton<selneRo.Project.Assets.Scripts.GameLogic.Skill.SkillEffect.SkillEffectInvoker>.GetInstance().InvokeEffect(
                                modifierData.ModifyTypeValue, skillParam))
                        {
                            //buff
                            xGameData.SkillEffect.SkillEffectData skilldata;
                            TSingleton<selneRo.Project.Assets.Scripts.DataManager.SkillEffect.SkillEffectDataManager>.GetInstance().GetData(modifierData.ModifyTypeValue, out skilldata);
                            // Position-bounce effects register a trigger whose ID is param 1.
                            // Other effects with a buff type keep their effect ID so the buff can
                            // be removed later.
                            if (skilldata.InstantType == xGameData.SkillEffect.SkillEffectDataDefine.EInstEffectType.INST_ADD_POSBOUNCE)
                            {
                                Triggleidlist.Add(skilldata.GetParam(1));
                            }
                            else if (skilldata.BuffType != xGameData.SkillEffect.SkillEffectDataDefine.EBuffEffectType.NONE)
                            {
                                skillidlist.Add(modifierData.ModifyTypeValue);
                            }
                        }

                    }
                }
            }
            return true;
        }


        public override void UnEquip()
        {
            if (null == actor)
            {
                return;
            }
            foreach (KeyValuePair<EACTORDATA, DataValueComponet> data in m_dicData)
            {
                // Each decorate is removed only if the wearer's DynamicData still has that
                // attribute.
                if (null != actor.DynamicData && actor.DynamicData.HasData((int)data.Key))
                {
                    actor.DynamicData.RemoveDataDecorate((int)data.Key, data.Value);
                }
            }

            for (int i = 0; i < skillidlist.Count; ++i)
            {
                // A buff is removed only while the wearer still has that effect.
                if(TSingleton<CharactorBuffActionMgr>.GetInstance().HasEffect(actor.InstanceID, skillidlist[i]))
                {
                    TSingleton<CharactorBuffActionMgr>.GetInstance().RemoveBuff(actor.InstanceID, skillidlist[i], actor.InstanceID);
                }
            }
            
            for (int i = 0; i < Triggleidlist.Count; i++)
            {
                TSingleton<selneRo.GameLogic.CharactorEventTrigger.DynamicCharEventTriggerMgr>.GetInstance().RemoveTriggerFromCharactor(actor.InstanceID, Triggleidlist[i]);
            }

            // Clearing all three records means a repeat UnEquip, such as the one Dispose runs,
            // removes nothing more.
            m_dicData.Clear();
            skillidlist.Clear();
            Triggleidlist.Clear();
        
        }

        public override AbstractProp Clone()
        {
            // The copy gets base state through _Assign; its own wearer and effect records start
            // empty.
            InscriptionProp newprop = new InscriptionProp();

            _Assign(newprop);
            return newprop;
        }

        public override void Dispose()
        {
            UnEquip();
            base.Dispose();
        }
        /// <summary>
        /// Returns whatever the last Equip cast its context to, or null if that context was not a
        /// DynamicCharactor; UnEquip leaves it set.
        /// </summary>
        public DynamicCharactor Context
        {
            get { return actor; }
        }

    }
}
