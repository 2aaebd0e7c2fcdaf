/*
 * Applies one server update to an item instance held either in a hero's equipment depot or in the
 * player's own depot. Read decodes an operation code, then either a short level-up record
 * (instance, template, level, exp) or a full record with stack, container id and type, slot
 * position and a byte-counted list of extra attributes. Invoke branches on the same code: level-up
 * edits the existing prop in place, while the other codes are routed by container type to the
 * matching hero slot or to the player depot, then a delete notification is sent when needed. Both
 * paths end by raising UPDATE_ITEM.
 */
using System;
using System.Collections.Generic;
using xGameUtility;
using selneRo.GameLogic.Store;
using selneRo.Project.Assets.Scripts.DataManager;
using selneRo.Project.Assets.Scripts.RemoteScript;
using selneRo.Project.Assets.Scripts.GameLogic.PlayerBag.ConcreateBag;
using selneRo.Project.Assets.Scripts.GameLogic.PlayerBag;
using selneRo.Project.Assets.Scripts.GameLogic.PlayerDepot;
using selneRo.Project.Assets.Scripts.Prop.GameProp;
using selneRo.Project.Assets.Scripts.Prop.GameProp.ConcreteProp;
using selneRo.Generic.Assets.Scripts.RemoteScript.Struct.CombatRev;

namespace selneRo.Generic.Assets.Scripts.RemoteScript.Struct.UserDataRev
{
    class UpdatePlayerDepotRev : AutoIReceriver<UpdatePlayerDepotRev>
    {
        /// <summary>
        /// Operation codes read as the first int; any value other than 4 goes through the
        /// full-record branch of Read and the container-routing branch of Invoke.
        /// </summary>
        enum UpType
        {
            add = 1,
            update = 2,
            delete = 3,
            levelUp = 4,
        }

        /// <summary>
        /// Container types compared with back_type: 0 routes to a hero's equipment depot, 3 to the
        /// player depot; other values update neither.
        /// </summary>
        enum BackType
        {
            type_hero = 0,
            type_char        = 3
        }

        int update_type;
        int m_instanceID;
        int mTmpId;
        int m_stack;
        /// <summary>
        /// Id of the owning container; on the hero path it is matched against hero_instance_id.
        /// </summary>
        int backId;
        int back_type;
        /// <summary>
        /// Slot index inside the hero equipment depot, matched against SlotIndex.
        /// </summary>
        int m_pos;
        int level;
        int currentExp;
        List<EquipExtraAttibute> extraAttrList;// 武器额外属性

        public bool Read(BaseStructRev mRev)
        {
            // A new list per message, because Invoke hands the list to the depot objects and then
            // drops the field instead of clearing it.
            extraAttrList = new List<EquipExtraAttibute>(); // 武器额外属性
            try
            {
                update_type=mRev.ReadInt(); // 操作类型
                // The level-up record has no stack, container, position or attribute fields, so
                // Read leaves m_stack, backId, back_type and m_pos untouched; PropLevelUp does not
                // use them.
                if (update_type == (int)UpType.levelUp)
                {
                    m_instanceID = mRev.ReadInt();
                    mTmpId = mRev.ReadInt();
                    level = mRev.ReadInt();
                    currentExp = mRev.ReadInt();
                }
                else
                {
                    m_instanceID = mRev.ReadInt();
                    mTmpId = mRev.ReadInt();
                    m_stack = mRev.ReadInt();
                    backId = mRev.ReadInt();//personalBag
                    back_type = mRev.ReadInt();
                    m_pos = mRev.ReadInt();
                    level = mRev.ReadInt();
                    currentExp = mRev.ReadInt();
                    // The count is a single byte, so at most 255 attributes follow, each as two
                    // ints: type, then value.
                    int extraAttrNum = mRev.ReadByte();// 武器额外属性

                    for (int i = 0; i < extraAttrNum; i++)// 武器额外属性
                    {// 武器额外属性
                        EquipExtraAttibute extraAttr = new EquipExtraAttibute();// 武器额外属性
                        extraAttr.attrType = (xGameData.Charactor.CharactorDataDefine.EACTORDATA)mRev.ReadInt();// 武器额外属性
                        extraAttr.attrValue = mRev.ReadInt();// 武器额外属性
                        extraAttrList.Add(extraAttr);// 武器额外属性
                    }
                }
            }
            catch (Exception e)
            {
                Project.Assets.Scripts.RemoteScript.ConnectProtocoolHelper.ReadError(this, e);
                return false;
            }

            return true;
        }

        public void Invoke()
        {
            if (update_type == (int)UpType.levelUp)
            {
                // Level-up touches only the prop found by instance id and skips container routing;
                // its event carries no argument, unlike the other branch.
                PropLevelUp();

                UserData.GetInstance().RaiseEvent("UPDATE_ITEM", UserData.GetInstance(), null);
            }
            else
            {
                // Built for every non-level-up message but consumed only on the player-depot path,
                // when back_type is 3.
                DepotPropInfo depotInfo = new DepotPropInfo();
                depotInfo.iItemID = mTmpId;
                depotInfo.InstaceID = m_instanceID;
                depotInfo.iStrengthLevel = level;
                depotInfo.iCurrentExp = currentExp;
                depotInfo.iCount = m_stack;
                depotInfo.bDelete = false;
                depotInfo.extraAttrList = extraAttrList;// 武器额外属性

                // Looks up the existing prop by instance id before any container changes; its
                // Current is what the delete notification below reports.
                var findProp = UserData.GetInstance().FinderItemByFun(item => item.InstanceID == m_instanceID);
                if (findProp.MoveNext())
                {
                    // nothing
                }

                if (back_type == (int)BackType.type_hero)
                {
                    var bag = UserData.GetInstance().FinderHeroByFun(hero => hero.hero_instance_id == backId);
                    if (bag.MoveNext())
                    {
                        //英雄背包
                        var slotEnumerator = (bag.Current as Project.Assets.Scripts.DataManager.Char.CharHeroData).mEquipDepot.FindSlotByFun(slot => { return slot.SlotIndex == m_pos; });
                        // Only the slot whose SlotIndex equals m_pos is updated; if the hero or
                        // slot is not found, no depot changes, but the notifications below still
                        // run.
                        if (slotEnumerator.MoveNext())
                        {
                            UpdateBackPackItemRev backpackItemData = new Generic.Assets.Scripts.RemoteScript.Struct.CombatRev.UpdateBackPackItemRev();
                            backpackItemData.itemInstanceId = m_instanceID;
                            backpackItemData.itemModelId = mTmpId;
                            backpackItemData.curStrengthLevel = level;
                            backpackItemData.curStrengthExp = currentExp;
                            backpackItemData.itemStack = m_stack;
                            // The slot learns of a delete as a stack of zero rather than a flag,
                            // e.g. a delete of a stack of 5 reaches the slot as itemStack 0.
                            if (update_type == (int)UpType.delete)
                            {
                                backpackItemData.itemStack = 0;
                            }
                            backpackItemData.itemIndex = m_pos;
                            backpackItemData.backPackId = backId;
                            // Type 0 here matches type_hero, the only container type that reaches
                            // this branch.
                            backpackItemData.backPackType = 0;
                            backpackItemData.extraAttrList = extraAttrList;// 武器额外属性

                            (slotEnumerator.Current as DepotItemSlot).OnServerNotifyUpdateSlot(backpackItemData);
                        }
                    }
                }
                else if (back_type == (int)BackType.type_char)
                {
                    // The player depot gets an explicit bDelete flag instead, with the stack left
                    // as read.
                    depotInfo.bDelete = (update_type == (int)UpType.delete);
                    PlayerDepot.GetInstance().OnNetUpdate(depotInfo);
                }
                // 删除物品事件
                if(update_type == (int)UpType.delete)
                {
                    UserData.GetInstance().OnServerNotifyDeleteItemList(findProp.Current as AbstractProp);
                }
                
                // The argument carries the instance id so listeners can tell which item changed.
                UserData.GetInstance().RaiseEvent("UPDATE_ITEM", UserData.GetInstance(), new UpdatePlayerDepotArg() { UpdatedItemInstanceID= m_instanceID });
            }

            // Dropped after dispatch; Read allocates a new list for the next message.
            extraAttrList = null;// 武器额外属性
        }

        public bool ShouldInvoke()
        {
            return true;
        }
        // 装备强化升级
        void PropLevelUp()
        {
            // The as-cast yields null both for an unknown id and for a prop that is not a
            // BattleProp, and either case ends the level-up silently.
            BattleProp prop = UserData.GetInstance().GetPropItemByInstanceID(m_instanceID) as BattleProp;
            if (prop == null)
            {
                return;
            }

            prop.StrengthenLevel = level;
            prop.CurStrengthenExp = currentExp;

            // A changed template id means the item became another template, so template data for
            // mTmpId is copied onto the same instance; if no template exists, the new level and
            // exp stay but the template does not change.
            if (prop.ID != mTmpId)
            {
                BattleProp upgradePropData = BattlePropManager.GetInstance().GetData(mTmpId);
                if (upgradePropData==null)
                {
                    return;
                }

                upgradePropData.CopyTempletDataTo(prop);
            }
        }
    }

    /// <summary>
    /// Argument for UPDATE_ITEM on the non-level-up path, identifying the changed instance.
    /// </summary>
    public class UpdatePlayerDepotArg : System.EventArgs
    {
        public int UpdatedItemInstanceID;
    }
}
