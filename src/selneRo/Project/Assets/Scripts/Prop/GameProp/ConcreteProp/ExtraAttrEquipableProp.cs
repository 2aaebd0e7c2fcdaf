/*
 * Applies an equipment item's attribute bonuses to a DynamicCharactor and takes them off again.
 * Equip builds one data decorate for each base attribute from GetBaseAttrList, which reads the
 * item's modifiers and scales them by the strengthen table. It also builds one decorate for each
 * stored extra attribute. Each decorate is added to the wearer's DynamicData and recorded in
 * _totalAttributeDecorate, and UnEquip walks that record to remove those same decorates. Extra
 * attributes are set through UpdateExtraAttribute, which Clone also uses to give the copy its own
 * list.
 */
using System;
using System.Collections.Generic;
using selneRo.Project.Assets.Scripts.Prop.GameProp.AttributeModifier;
using selneRo.Project.Assets.Scripts.Prop.GameProp;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteController.SuitController;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
using xGameUtility;
using selneRo.Project.Assets.Scripts.DataManager.Strengthen;
using xGameData.Charactor;
using xGameEngine.DataComponet;
using xGameUtility.Generic.DataComponet;
using EACTORDATA = xGameData.Charactor.CharactorDataDefine.EACTORDATA;

namespace selneRo.Project.Assets.Scripts.Prop.GameProp.ConcreteProp
{
    public class ExtraAttrEquipableProp : EquipableBattleProp
    {
        /// <summary>
        /// Set by Equip and kept after UnEquip, so Context still returns it.
        /// </summary>
        DynamicCharactor actor;

        /// <summary>
        /// Extra attribute entries whose values Equip divides by 100; only UpdateExtraAttribute
        /// replaces them.
        /// </summary>
        private List<EquipExtraAttibute> _extraAttrList = new List<EquipExtraAttibute>();
        /// <summary>
        /// Every decorate Equip added, paired with its attribute type; UnEquip passes these same
        /// instances to RemoveDataDecorate.
        /// </summary>
        private List<AttributeDecorateData> _totalAttributeDecorate = new List<AttributeDecorateData>();
        public ExtraAttrEquipableProp()
        {

        }

        public override bool Equip(object context, object param)
        {
            if (null == _totalAttributeDecorate)
            {
                _totalAttributeDecorate = new List<AttributeDecorateData>();
            }
           
            // Old records are dropped before the context is checked, so a failed Equip leaves
            // nothing for UnEquip to remove.
            _totalAttributeDecorate.Clear();
            actor = context as DynamicCharactor;
            if (null == actor)
            {               
               return false;
            }

            List<EquipAttribute> baseAttrList = GetBaseAttrList();
            for (int i = 0; i < baseAttrList.Count; i++)
            {
                // The base attribute's own modifyType is the first argument, and its value is
                // truncated to int.
                DataValueComponet dataDecorate = DataCompentHelper.CreatDataComponet((int)baseAttrList[i].modifyType, (int)baseAttrList[i].attrValue);
                actor.DynamicData.AddDataDecorate((int)baseAttrList[i].attrType, dataDecorate);
                _totalAttributeDecorate.Add(new AttributeDecorateData() { attributeType = baseAttrList[i].attrType, decorateData = dataDecorate });
            }

            for (int i = 0; i < _extraAttrList.Count; i++)
            {
                // Extra values are divided by 100 and truncated: an attrValue of 250 gives rate
                // 2.5 and passes 2, and any value under 100 passes 0.
                float rate = _extraAttrList[i].attrValue / 100f;
                // Extra attributes always use flag 1 rather than a per-entry modify type.
                int modifierFlag = 1;
                DataValueComponet dataDecorate = DataCompentHelper.CreatDataComponet(modifierFlag, (int)rate);
                actor.DynamicData.AddDataDecorate((int)_extraAttrList[i].attrType, dataDecorate);
                _totalAttributeDecorate.Add(new AttributeDecorateData() { attributeType = _extraAttrList[i].attrType, decorateData = dataDecorate });
            }


            return true;
        }
   

        public override void UnEquip()
        {
            // Does nothing if no earlier Equip found a DynamicCharactor.
            if (null == actor||_totalAttributeDecorate==null)
            {
                return;
            }

            for (int i = 0; i < _totalAttributeDecorate.Count; i++)
            {
                // A decorate is removed only for attribute types the wearer's DynamicData still
                // holds; the others are skipped.
                if (  null != actor.DynamicData && actor.DynamicData.HasData((int)_totalAttributeDecorate[i].attributeType))
                {
                    actor.DynamicData.RemoveDataDecorate((int)_totalAttributeDecorate[i].attributeType, _totalAttributeDecorate[i].decorateData);
                }
            }

            // Clearing the record makes a second UnEquip do nothing until the next Equip.
            _totalAttributeDecorate.Clear();

        }

        /// <summary>
        /// copy自身一份
        /// </summary>
        public override AbstractProp Clone()
        {
            ExtraAttrEquipableProp newProp = new ExtraAttrEquipableProp();

            _Assign(newProp);
            // Extra attributes are copied entry by entry, so the clone's list is separate from
            // this one.
            newProp.UpdateExtraAttribute(_extraAttrList);
            return newProp;

        }

        public override void Dispose()
        {
            base.Dispose();
        }

        /// <summary>
        /// The wearer that this class's own Equip stores.
        /// </summary>
        public override DynamicCharactor Context
        {
            get { return actor; }
        }


        /// <summary>
        /// 更新额外属性随机加成
        /// </summary>
        public void UpdateExtraAttribute(List<EquipExtraAttibute> attrList)
        {
            if (null == attrList)
	        {
                return;
	        }
            // Existing entries are replaced, not merged, and a null list leaves them untouched.
            _extraAttrList.Clear();
            for (int i = 0; i < attrList.Count; i++)
            {
                EquipExtraAttibute attr = new EquipExtraAttibute { attrType = attrList[i].attrType, attrValue = attrList[i].attrValue };
                _extraAttrList.Add(attr);
            }
        }

        /// <summary>
        /// 获取额外属性列表
        /// </summary>
        public IList<EquipExtraAttibute> GetExtraAttrList()
        {
            // Read-only wrapper over the live list, so callers see later updates but cannot change
            // it.
            return _extraAttrList.AsReadOnly();
        }
        
        /// <summary>
        /// 获取基础属性列表
        /// </summary>
        public List<EquipAttribute> GetBaseAttrList()
        {
            List<EquipAttribute> list = new List<EquipAttribute>();

            IList<int> modifies = Modifiers();
            // Strengthen data is looked up by the item's StrengthenLevel and Quality; when none is
            // found, values are not scaled.
            StrengthenData curStrengthenLevel = TSingleton<StrengthenManager>.GetInstance().GetData(StrengthenLevel, Quality);
            for (int i = 0; i < modifies.Count; ++i)
            {
                xGameEngine.DataComponet.AttributeModifierData modifierData = xGameUtility.TSingleton<AttributeModifierDataMgr>.GetInstance().GetData(modifies[i]);

                // Modifiers with no data, or whose effect is not a character attribute, are left
                // out.
                if (null == modifierData)
                {
                    continue;
                }
                if (modifierData.EffectType != AttributeModifierData.MODIFIER_BASICEFFECT_TYPE.CHARACTOR_ATTRIBULE)
                {
                    continue;
                }

                float oldAttrValue = modifierData.EffectTypeValue;
                float newAttrValue = oldAttrValue;
                if (curStrengthenLevel != null)
                {

                    // Strengthen Attribute is a percentage: an EffectTypeValue of 200 with an
                    // Attribute of 15 gives 200 × 1.15 = 230.
                    newAttrValue = oldAttrValue * (1 + curStrengthenLevel.Attribute / 100f);
                }


                // ModifyTypeValue is read as the attribute type to change.
                EquipAttribute attr = new EquipAttribute
                                      {
                                          attrType = (EACTORDATA)modifierData.ModifyTypeValue,
                                          attrValue = newAttrValue,
                                          modifyType = modifierData.ModifyType
                                      };
                list.Add(attr);


            }
            return list;
        }
    }




}
