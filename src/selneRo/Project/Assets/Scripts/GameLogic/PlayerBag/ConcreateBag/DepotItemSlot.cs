/*
 * Keeps one equippable battle prop in a depot slot, and only when the prop's sub-class matches the
 * slot's body part. Server updates arrive in OnServerNotifyUpdateSlot, which deletes, restacks,
 * replaces or fills the slot. To fill an empty slot it first reuses a matching instance from
 * UserData's item list, and only otherwise builds one through AddProp from a DepotPropInfo. The
 * item left in the slot then gets the server's instance, strengthen and bag fields and is reported
 * to UserData.
 */
using System.Collections;

using selneRo.Generic.Assets.Scripts.RemoteScript.Struct.CombatRev;
using selneRo.Project.Assets.Scripts.DataManager;
using selneRo.Project.Assets.Scripts.GameLogic.PlayerDepot;
using selneRo.Project.Assets.Scripts.Prop.GameProp;
using selneRo.Project.Assets.Scripts.Prop.GameProp.ConcreteProp;

using xGameUtility;

namespace selneRo.Project.Assets.Scripts.GameLogic.PlayerBag.ConcreateBag
{
    public class DepotItemSlot : PlayerBagSlot
    {
       // Type of this slot
        public EquipBodyPart SlotType { get; protected set; }

        public DepotItemSlot() { }

        public DepotItemSlot(int part) : base(part)
        {
            // The slot index is shifted by one to get the body part: slot 0 maps to the
            // EquipBodyPart with value 1, and slot 1 to value 2.
            SlotType = (EquipBodyPart)(part + 1);
        }
        protected override AbstractProp _CreateProp(int iPropID)
        {
            BattleProp prop = TSingleton<BattlePropManager>.GetInstance().GetData(iPropID);
            if (prop == null)
            {
                return null;
            }

            var clazz = prop.GetType();
            // This compares the exact runtime type, so a prop whose class derives from
            // EquipableBattleProp is rejected like any other kind.
            if (clazz != typeof(EquipableBattleProp))
            {
                return null;
            }
            
            // The slot keeps a clone rather than the manager's entry, because the PropItem setter
            // disposes whatever it replaces.
            return prop.Clone();
        }
        public override void OnServerNotifyUpdateSlot(UpdateBackPackItemRev mInfo)
        {
            // An empty stack clears an occupied slot before any table lookup, so removal works
            // even when the model id is unknown.
            if (PropItem != null && mInfo.itemStack <= 0)
            {
                DeleteProp();
                return;
            }

            BattleProp dataitem = TSingleton<BattlePropManager>.GetInstance().GetData(mInfo.itemModelId);
            // Updates for unknown models, or for a sub-class that is not this slot's body part,
            // are ignored and leave the slot as it was.
            if (dataitem == null || dataitem.SubClass != (int)SlotType)
            {
                return;
            }

            // A stackable item (MaxCount above 1) with the same model only takes the server's
            // stack. A single-count item with the same id falls through, so its properties are
            // refreshed at the end.
            if (PropItem != null
                && mInfo.itemModelId == PropItem.ID
                && PropItem.MaxCount > 1)
            {
                _ModifyItemCount((int curr) =>

                                 {
                                     return mInfo.itemStack;
                                 });
                return;
            }

            // A different non-zero model replaces the current item: deleting it here lets the
            // empty-slot branch below fill the slot.
            if (PropItem != null && mInfo.itemModelId != PropItem.ID && mInfo.itemModelId != 0)
            {
                DeleteProp();
            }
            //If PropItem == null and Server message no empty
            if (PropItem == null && mInfo.itemModelId != 0 && mInfo.itemStack > 0)
            {

                // The search runs on MoveNext, and only the first item whose instance id matches
                // the server's is used.
                IEnumerator finder = TSingleton<UserData>.GetInstance().FinderItemByFun(
                    delegate (AbstractProp item)
                    {
                        return item.InstanceID == mInfo.itemInstanceId;
                    }
                    );
                if (finder.MoveNext())
                {
                    // The cast does not copy, so the slot holds the same object as UserData's list
                    // and the updates below reach both.
                    PropItem = finder.Current as AbstractProp;
                    this._ModifyItemCount((int curr) =>
                                          {
                                              return mInfo.itemStack;
                                          });
                    
                }
                else
                {
                    // With no existing instance, the prop is built from server fields; strengthen
                    // values are left for the property block at the end.
                    DepotPropInfo propinfo = new DepotPropInfo();
                    propinfo.iItemID = mInfo.itemModelId;
                    propinfo.InstaceID = mInfo.itemInstanceId;
                    propinfo.iCount = mInfo.itemStack;
                    propinfo.bDelete = false;
                    if (mInfo.extraAttrList != null)
                    {
                        propinfo.extraAttrList = mInfo.extraAttrList;
                    }

                    AddProp(propinfo);
                    // AddProp fails when the model is not an ExtraAttrEquipableProp, so PropItem
                    // stays null and UserData is not told.
                    if (PropItem != null)
                    {
                        TSingleton<UserData>.GetInstance().OnServerNotifyUpdateItemList(PropItem);
                    }
                }


            }

            // update property 
            if (PropItem != null)
            {
                // This runs for every accepted update that leaves an item in the slot, so server
                // values override whatever was found or built above.
                PropItem.InstanceID = mInfo.itemInstanceId;
                PropItem.StrengthenLevel = mInfo.curStrengthLevel;
                PropItem.CurStrengthenExp = mInfo.curStrengthExp;
                PropItem.BagId = mInfo.backPackId;
                PropItem.BagType = mInfo.backPackType;
                ExtraAttrEquipableProp extraProp = PropItem as ExtraAttrEquipableProp;
                if (extraProp != null)
                {
                    extraProp.UpdateExtraAttribute(mInfo.extraAttrList);
                }
                TSingleton<UserData>.GetInstance().OnServerNotifyUpdateItemList(PropItem);
            }

        }

        /// <summary>
        /// Builds the slot's item from depot data and returns false, with the slot untouched, when
        /// the model is not an ExtraAttrEquipableProp; unlike _CreateProp it accepts any class of
        /// that kind.
        /// </summary>
        public bool AddProp(DepotPropInfo info)
        {
            
            //Create New Prop
            ExtraAttrEquipableProp pro = TSingleton<BattlePropManager>.GetInstance().GetData(info.iItemID) as ExtraAttrEquipableProp;
            if (pro == null)
            {
                return false;
            }
            AbstractProp iata = pro.Clone();
            iata.InstanceID = info.InstaceID;
            iata.TimeLimited = info.iRemainTime;
            iata.Count = info.iCount;
            // Bag type starts at 0; OnServerNotifyUpdateSlot then overwrites it with the server's
            // backpack type.
            iata.BagType = 0;
            ExtraAttrEquipableProp item = iata as ExtraAttrEquipableProp;
            if (item != null)
            {
                item.UpdateExtraAttribute(info.extraAttrList);
            }


            // The setter disposes any previous item and silently resets ItemCount to 0, so the
            // change below is reported from 0.
            PropItem = item;


            if (PropItem == null)
            {
                return false;
            }

            // Going through _ModifyItemCount fires both listener chains; a count of 1 reports old
            // 0 and new 1.
            this._ModifyItemCount((int curr) =>

                                  {
                                      return info.iCount;
                                  });

            return true;
        }
    }
}
