/*
 * Holds a hero's in-battle depot: six slots by default, and each slot takes only props whose
 * SubClass equals the slot's SlotType. AddProp first stacks onto the first slot with the same id
 * and room left. Otherwise it looks the prop up in BattlePropManager and puts it in the first
 * empty slot of the matching type.
 */
using selneRo.Project.Assets.Scripts.Prop.GameProp.ConcreteProp;

namespace selneRo.Project.Assets.Scripts.GameLogic.PlayerBag.ConcreateBag
{
    using System.Collections;
    using System.Collections.Generic;

    using xGameUtility;

    using UnityEngine;

    /// <summary>
    /// 英雄对局仓库背包
    /// </summary>
    public class DepotBag : PlayerBag
    {

        public DepotBag():
            base(6, 0)
        {

        }

        public DepotBag(int SlotCount, int BagIndex)
            : base(SlotCount, BagIndex)
        {
            
        }

        public override bool AddProp(int iPropID, int iCount)
        {
            IEnumerator e = FindSlotByFun((PlayerBagSlot slot) =>
                {
                    if (slot != null && slot.PropItem != null && slot.PropItem.ID == iPropID
                        && slot.ItemCount < slot.PropItem.MaxCount)
                    {
                        return true;
                    }
                    return false;
                });

            if (e.MoveNext())
            {
                return (e.Current as DepotItemSlot).AddProp(iPropID, iCount);
            }
            
            // Props unknown to BattlePropManager are refused before any empty slot is considered.
            BattleProp prop = TSingleton<BattlePropManager>.GetInstance().GetData(iPropID);
            if (prop == null)
            {
                return false;
            }

            e = FindSlotByFun((PlayerBagSlot slot) =>
            {
                // Slots are cast to DepotItemSlot because _CreateSlot builds only that type here.
                if (slot != null && slot.PropItem == null 
                    && (int)(slot as DepotItemSlot).SlotType == prop.SubClass)
                {
                    return true;
                }
                return false;
            });

            return (e.MoveNext() && (e.Current as DepotItemSlot).AddProp(iPropID, iCount));
        }

        protected override PlayerBagSlot _CreateSlot(int iSlotIndex)
        {
            return new DepotItemSlot(iSlotIndex);
        }
    }
}
