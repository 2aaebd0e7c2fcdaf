/*
 * Applies an equipment prop's attribute modifiers to a DynamicCharactor and takes them off again.
 * Equip looks up each ID in m_listAttriubteModifier. Attribute modifiers become data decorators on
 * the actor, recorded in m_dicData. Skill-effect modifiers are invoked, and their buff effect IDs
 * and trigger IDs are kept in two lists. UpdateSkilleffect re-invokes skill effects the actor no
 * longer has, and UnEquip removes the recorded decorators, buffs and triggers. The actor stored by
 * Equip links these calls, so Equip must run first; without it, UnEquip and UpdateSkilleffect do
 * nothing.
 */
using System.Collections.Generic;
using selneRo.Project.Assets.Scripts.DataManager;
using selneRo.Project.Assets.Scripts.DataManager.SkillEffect;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
using selneRo.Project.Assets.Scripts.GameLogic.PlayerBag;
using selneRo.Project.Assets.Scripts.GameLogic.PlayerBag.ConcreateBag;
using selneRo.Project.Assets.Scripts.GameLogic.Skill.SkillEffect;
using selneRo.Project.Assets.Scripts.Prop.GameProp.AttributeModifier;
using xGameData.Charactor;
using xGameEngine.DataComponet;
using xGameUtility;
using xGameUtility.Generic.DataComponet;
using selneRo;
using selneRo.Generic.Assets.Scripts.GameLogic.Buff.Action;
using xGameData.SkillEffect;
using selneRo.GameLogic.CharactorEventTrigger;
namespace selneRo.Project.Assets.Scripts.Prop.GameProp.ConcreteProp
{

    public class EquipableBattleProp : BattleProp
    {
        /// <summary>
        /// Maps each attribute to the decorator this prop added to the actor, so UnEquip removes
        /// exactly those instances. It is null until the first Equip.
        /// </summary>
        Dictionary<CharactorDataDefine.EACTORDATA, DataValueComponet> m_dicData;
        /// <summary>
        /// Actor passed to the last Equip; a non-actor context sets it to null. UnEquip doesn't
        /// reset it.
        /// </summary>
        DynamicCharactor actor;

        /// <summary>
        /// 玩家身上的装备技能的列表
        /// </summary>
        List<int> skillidlist = new List<int>();

        /// <summary>
        /// 玩家身上的被触发技能列表
        /// </summary>
        List<int> Triggleidlist = new List<int>();
        public EquipableBattleProp()
        {
        }

        #region IAction implement

        /// <summary>
        /// Requests the AttrModifierSkill skill for the actor and runs the after-use step only when
        /// the request succeeds. Returns true for any DynamicCharactor context, even if the request
        /// is refused.
        /// </summary>
        public override bool Use(object context, object param)
        {
            DynamicCharactor charactor = context as DynamicCharactor;
            if (null == charactor)
            {
                return false;
            }
            
            if (PropUseSkillHelper.RequestUseSkill(AttrModifierSkill, charactor))
            {
                PropUseSkillHelper.AfterUseSKill(AttrModifierSkill, charactor);
            }  
            
            return true;
        }

        /// <summary>
        /// 获得装备技能属性
        /// </summary>
        /// <param name="context"></param>
        /// <param name="param"></param>
        /// <returns></returns>
        public override bool Equip(object context, object param)
        {
            // The record is cleared on each call, so calling Equip twice without UnEquip loses
            // track of decorators added the first time. UnEquip can then remove only the latest
            // ones.
            if (null == m_dicData)
            {
                m_dicData = new Dictionary<CharactorDataDefine.EACTORDATA, DataValueComponet>();
            }
            m_dicData.Clear();

            actor = context as DynamicCharactor;
            if (null == actor)
            {
                return false;
            }
            for (int i = 0; i < m_listAttriubteModifier.Count; ++i)
            {
                AttributeModifierData modifierData = TSingleton<AttributeModifierDataMgr>.GetInstance().GetData(m_listAttriubteModifier[i]);
                if (null == modifierData)
                {
                    continue;
                }
                if (AttributeModifierData.MODIFIER_BASICEFFECT_TYPE.EME_Attribute == modifierData.EffectType)
                {  
                    //判定防御装备轻装效果加成
                    if (modifierData.ModifyTypeValue == (int)CharactorDataDefine.EACTORDATA.ANTIATTACK && modifierData.ModifyType == AttributeModifierData.MODIFIER_MODIFY_TYPE.EMM_PRECENT)
                    {
                        int nDefendChange = 0;
                        // A percent ANTIATTACK modifier is dropped when the actor's
                        // ANTIATTACK_CHANGE base value can be read and isn't 0.
                        if (actor.DynamicData.GetBaseValue((int)CharactorDataDefine.EACTORDATA.ANTIATTACK_CHANGE, ref nDefendChange))
                        {
                            if (nDefendChange != 0)
                            {
                                continue;
                            }
                        } 
                    }
                     
                    //判定攻击力装备轻装效果加成
                    DataValueComponet valueComponet = null;
                    // A percent ATTACK modifier is applied only when ATTACK_CHANGE reads as
                    // non-zero, and that value is passed to the decorator. Otherwise valueComponet
                    // stays null and the modifier is skipped. Every other attribute modifier gets
                    // a plain decorator built from its modify type and effect value.
                    if (modifierData.ModifyTypeValue == (int)CharactorDataDefine.EACTORDATA.ATTACK 
                        && modifierData.ModifyType == AttributeModifierData.MODIFIER_MODIFY_TYPE.EMM_PRECENT)
                    {
                        int nAttackChange = 0;
                        if (actor.DynamicData.GetBaseValue((int)CharactorDataDefine.EACTORDATA.ATTACK_CHANGE, ref nAttackChange))
                        {
                            if (nAttackChange != 0)
                            {
                                valueComponet = DataCompentHelper.CreatDataComponet((int)modifierData.ModifyType, (int)modifierData.EffectTypeValue, nAttackChange);
                            }
                        }
                    }
                    else
                    {
                        valueComponet = DataCompentHelper.CreatDataComponet((int)modifierData.ModifyType, (int)modifierData.EffectTypeValue);
                    }

                    if (null == valueComponet)
                    {
                        continue;
                    }

                    // A later modifier on an attribute that already has a decorator is skipped,
                    // so one prop can hold at most one decorator per attribute.
                    if (!m_dicData.ContainsKey((CharactorDataDefine.EACTORDATA)modifierData.ModifyTypeValue)
                        && actor.DynamicData.AddDataDecorate(modifierData.ModifyTypeValue, valueComponet))
                    {
                        // 将装备技能的效果值写入表中
                        m_dicData.Add((CharactorDataDefine.EACTORDATA)modifierData.ModifyTypeValue, valueComponet);
                    }
                }
                else if (AttributeModifierData.MODIFIER_BASICEFFECT_TYPE.EME_SKILL_EFFECT == modifierData.EffectType)
                {
                    // The actor is both the raiser and the only target of the effect.
                    SkillParam param_ = SkillParam.AutoCreate();
                    
                    param_.raiser = actor;
                    param_.listTarget.Add(actor);
                    param_.Targetloc = param_.raiser.transform.position;
                    param_.Targetloc = param_.loc;

                    SkillEffectData data;
                    // Only effects that were invoked and have data are recorded. An Effect_38
                    // instant effect records data.GetParam(1) as a trigger ID for UnEquip to
                    // remove. Other effects with a buff type record the effect ID for RemoveBuff.
                    // Effects matching neither are not tracked, so UnEquip can't undo them.
                    if (TSingleton<SkillEffectInvoker>.GetInstance().InvokeEffect(modifierData.ModifyTypeValue, param_) &&
                        TSingleton<SkillEffectDataManager>.GetInstance().GetData(modifierData.ModifyTypeValue, out data))
                    {
                        if (data.InstantType == SkillEffectDataDefine.EInstEffectType.Effect_38)
                        {
                            Triggleidlist.Add(data.GetParam(1));
                        }
                        else if (data.BuffType != SkillEffectDataDefine.EBuffEffectType.NONE)
                        {
                            skillidlist.Add(modifierData.ModifyTypeValue);
                        }
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// 更新装备技能属性
        /// 主要是为读取技能栏是的最新状态而存在的
        /// </summary>
        /// <param name="context"></param>
        /// <param name="param"></param>
        public override void UpdateSkilleffect(object context, object param)
        {
            // Works only for the actor stored by Equip, compared by InstanceID. Another actor, or
            // no earlier Equip, leaves everything unchanged. Attribute modifiers are not touched
            // here.
            DynamicCharactor actorj = context as DynamicCharactor;
            if (null == actorj || null == actor || actorj.InstanceID != actor.InstanceID)
            {
                return;
            }
            for (int i = 0; i < m_listAttriubteModifier.Count; ++i)
            {
                AttributeModifierData modifierData = TSingleton<AttributeModifierDataMgr>.GetInstance().GetData(m_listAttriubteModifier[i]);
                if (null == modifierData)
                {
                    continue;
                }
                //readd skill
                if (AttributeModifierData.MODIFIER_BASICEFFECT_TYPE.EME_SKILL_EFFECT == modifierData.EffectType)
                {
                    SkillParam param_ = SkillParam.AutoCreate();
                    param_.raiser = actor;
                    param_.listTarget.Add(actor);
                    param_.Targetloc = param_.raiser.transform.position;
                    param_.Targetloc = param_.loc;

                    SkillEffectData data;
                    // The effect is re-invoked only when the buff manager reports it missing on
                    // the actor, so a buff that is still active isn't applied twice. Buff IDs
                    // added here go into skillidlist again even if already listed.
                    if (!TSingleton<CharactorBuffActionMgr>.GetInstance().HasEffect(actor.InstanceID, modifierData.ModifyTypeValue) &&
                        TSingleton<SkillEffectInvoker>.GetInstance().InvokeEffect(modifierData.ModifyTypeValue, param_) &&
                        TSingleton<SkillEffectDataManager>.GetInstance().GetData(modifierData.ModifyTypeValue, out data))
                    {
                        if (data.InstantType == SkillEffectDataDefine.EInstEffectType.Effect_38)
                        {
                            if(!Triggleidlist.Contains(modifierData.ModifyTypeValue))
                            Triggleidlist.Add(data.GetParam(1));
                        }
                        else if (data.BuffType != SkillEffectDataDefine.EBuffEffectType.NONE)
                        {
                            skillidlist.Add(modifierData.ModifyTypeValue);
                        }
                    }
                    
                }
            }
        }

        /// <summary>
        /// 卸载装备技能属性
        /// </summary>
        public override void UnEquip()
        {
            // actor is set only after m_dicData exists, so passing this check means the loop below
            // has a dictionary to walk.
            if (null == actor)
            {
                return;
            }
            
            foreach (var data in m_dicData)
            {
                // A decorator is removed only while the actor still has data and that attribute.
                if (actor.DynamicData != null
                    && actor.DynamicData.HasData((int)data.Key))
                {
                    actor.DynamicData.RemoveDataDecorate((int)data.Key, data.Value);
                }
            }
            
            // The predicate counts slots in the actor's battle equip bag that hold a prop with
            // this ID. Once the count passes 1, isfind is set, and buffs and triggers are left on
            // the actor. Attribute decorators were already removed above.
            PlayerBag bag= TSingleton<BattlePlayerBagManager>.GetInstance().GetPlayerBag(actor.InstanceID, BattleBagType.BattleEquipBag);
            int i=0;
            bool isfind = false;
            if (bag != null)
            {
                var cor = bag.FindSlotByFun((PlayerBagSlot slot) =>
                    {
                        if (slot.PropItem != null && slot.PropItem.ID == ID)
                        {
                            i++;
                            return true;
                        }
                        return false;
                    });
                while (cor.MoveNext())
                {
                    if (i > 1)
                        isfind = true;
                }
                    
            }

            for (int j = 0; j < skillidlist.Count; j++)
            {
                if (TSingleton<CharactorBuffActionMgr>.GetInstance().HasEffect(
                    actor.InstanceID, skillidlist[j])&&!isfind)
                {
                    TSingleton<CharactorBuffActionMgr>.GetInstance().RemoveBuff(
                        actor.InstanceID, skillidlist[j], actor.InstanceID);
                }
            }
            for (int j = 0; j < Triggleidlist.Count; j++)
            {
                if (!isfind)
                {
                    TSingleton<DynamicCharEventTriggerMgr>.GetInstance().RemoveTriggerFromCharactor(
                        actor.InstanceID, Triggleidlist[j]);
                }
            }

            // All records are cleared so the next Equip starts fresh, while the actor field is
            // kept.
            m_dicData.Clear();
            skillidlist.Clear();
            Triggleidlist.Clear();
        }

        #endregion

        /// <summary>
        /// The clone gets template data only; it starts unequipped, with no actor and no recorded
        /// effects.
        /// </summary>
        public override AbstractProp Clone()
        {
            EquipableBattleProp prop = new EquipableBattleProp();
            _Assign(prop);
            return prop;
        }

        /// <summary>
        /// Takes the prop's effects off its actor before disposing; a prop that was never equipped
        /// goes straight to base.Dispose.
        /// </summary>
        public override void Dispose()
        {
            UnEquip();
            base.Dispose();
        }

        /// <summary>
        /// Actor this prop was last equipped to, or null before any Equip.
        /// </summary>
        public virtual DynamicCharactor Context
        {
            get { return actor; }
        }
    }
}
