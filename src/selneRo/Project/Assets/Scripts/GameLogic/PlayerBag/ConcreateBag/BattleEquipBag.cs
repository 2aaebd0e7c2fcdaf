/*
 * Defines the in-battle bags and slots for a hero's equipment, consumables and summoner skills.
 * Each bag adds an item in two steps through FindSlotByFun: first the first slot that already
 * holds the same item id and still has room, then the first empty slot. The slot chosen then
 * creates the item through its _CreateProp override. Each slot type accepts only certain
 * BattlePropManager data types and returns null for the rest. The equip slot also applies server
 * backpack updates, replacing, recounting or clearing its item and then equipping and refreshing
 * it on the owning character.
 */
namespace selneRo.Project.Assets.Scripts.GameLogic.PlayerBag.ConcreateBag
{
    using System.Collections;

    using selneRo.Generic.Assets.Scripts.RemoteScript.Struct.CombatRev;
    using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
    using selneRo.Project.Assets.Scripts.Prop.GameProp;
    using selneRo.Project.Assets.Scripts.Prop.GameProp.ConcreteProp;

    using xGameUtility;

    /// <summary>
    /// 英雄对局装备背包
    /// </summary>
    public class BattleEquipBag : PlayerBag
    {
        protected BattleEquipBag()
        {}

        public BattleEquipBag(int SlotCount, int BagIndex)
            : base(SlotCount, BagIndex)
        {
        }

        /// <summary>
        /// Equip slots are built with their index; the consumable and summoner bags below build
        /// slots without one.
        /// </summary>
        protected override PlayerBagSlot _CreateSlot(int iSlotIndex)
        {
            return new BattleEquipItemSlot(iSlotIndex);
        }
        public override bool AddProp(int iPropID, int iCount)
        {
            // When HasMaxSell reports true for this id, nothing is added.
            if (HasMaxSell(iPropID))
            {
                return false;
            }
            // Only the first match is used, via a single MoveNext, and the room check compares
            // ItemCount with MaxCount without considering iCount.
            IEnumerator e = FindSlotByFun((PlayerBagSlot slot) =>
                {
                    if (slot != null && slot.PropItem != null && slot.PropItem.ID == iPropID
                        && slot.ItemCount < slot.PropItem.MaxCount)
                    {
                        return true;
                    }
                    return false;
                });

            if (e.MoveNext() )
            {
                return (e.Current as PlayerBagSlot).AddProp(iPropID, iCount);
            }

            // Only when no partly filled stack exists does the first empty slot get the item.
            e = FindSlotByFun((PlayerBagSlot slot) =>
                {
                    if (slot != null && slot.PropItem == null)
                    {
                        return true;
                    }
                    return false;
                });

            // No empty slot gives false without calling AddProp; otherwise the slot's own result
            // is returned.
            return (e.MoveNext() && (e.Current as PlayerBagSlot).AddProp(iPropID, iCount));
        }
    }

    /// <summary>
    /// 战斗消耗品背包（1个格子）
    /// </summary>
    public class BattleConsumeBag : PlayerBag
    {
        protected BattleConsumeBag()
        {}

        public BattleConsumeBag(int SlotCount, int BagIndex)
            : base(SlotCount, BagIndex)
        {}

        protected override PlayerBagSlot _CreateSlot(int iSlotIndex)
        {
            return new BattleConsumeItemSlot();
        }
        /// <summary>
        /// Same stack-then-empty-slot search as BattleEquipBag, without the HasMaxSell check.
        /// </summary>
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
                return (e.Current as PlayerBagSlot).AddProp(iPropID, iCount);
            }

            e = FindSlotByFun((PlayerBagSlot slot) =>
                {
                    if (slot != null && slot.PropItem == null)
                    {
                        return true;
                    }
                    return false;
                });

            // Reports the empty slot's AddProp result, like BattleEquipBag.
            if (e.MoveNext())
            {
                return (e.Current as PlayerBagSlot).AddProp(iPropID, iCount);
            }
            return false;
        }
    }

    /// <summary>
    /// 召唤师技能背包
    /// </summary>
    public class BattleSummorBag : PlayerBag
    {
        protected BattleSummorBag()
        {}

        public BattleSummorBag(int SlotCount, int BagIndex)
            : base(SlotCount, BagIndex)
        {}

        protected override PlayerBagSlot _CreateSlot(int iSlotIndex)
        {
            return new BattleSummoerItemSlot();
        }

        /// <summary>
        /// Unlike the other two bags, this one reports true once a slot is found, whatever the
        /// slot's AddProp returns.
        /// </summary>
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
                (e.Current as PlayerBagSlot).AddProp(iPropID, iCount);
                return true;
            }

            e = FindSlotByFun((PlayerBagSlot slot) =>
                {
                    if (slot != null && slot.PropItem == null)
                    {
                        return true;
                    }
                    return false;
                });

            if (e.MoveNext())
            {
                (e.Current as PlayerBagSlot).AddProp(iPropID, iCount);
                return true;
            }
            return false;
        }
    }


    /// <summary>
    /// 战斗消耗品格子
    /// </summary>
    class BattleConsumeItemSlot : PlayerBagSlot
    {
        public BattleConsumeItemSlot()
        {}

        /// <summary>
        /// Only data whose exact runtime type is UseableBattleProp is accepted; subclasses fail the
        /// GetType comparison, and unknown ids give null.
        /// </summary>
        protected override AbstractProp _CreateProp(int iPropID)
        {
            var data = TSingleton<BattlePropManager>.GetInstance().GetData(iPropID);
            if (data == null)
            {
                return null;
            }

            var type = data.GetType();

            if (type != typeof (UseableBattleProp))
            {
                return null;
            }

            return data.Clone();
        }
    }


    /// <summary>
    /// 战斗装备格子
    /// </summary>
    class BattleEquipItemSlot : PlayerBagSlot
    {

        protected BattleEquipItemSlot()
        {}

        public BattleEquipItemSlot(int slotIndex)
            : base(slotIndex)
        {}

        /// <summary>
        /// Accepts exact EquipableBattleProp or UseableBattleProp data and returns a clone from
        /// Clone().
        /// </summary>
        protected override AbstractProp _CreateProp(int iPropID)
        {
            var data = TSingleton<BattlePropManager>.GetInstance().GetData(iPropID);
            if (data == null)
            {
                return null;
            }

            var type = data.GetType();
            if (type != typeof (EquipableBattleProp) && type != typeof (UseableBattleProp))
            {
                return null;
            }

            return data.Clone();
        }

        // 处理后台背包更新道具
        public override void OnServerNotifyUpdateSlot(UpdateBackPackItemRev mInfo)
        {
            // The character is looked up by backPackId and may be null, in which case the item is
            // still stored but not equipped.
            DynamicCharactor mActor = DynamicCharactorMgr.GetInstance().FindCharactor(mInfo.backPackId);

            // When updateType is 2 the slot is emptied first, so a non-zero model id with a
            // positive stack in the same message is added fresh below.
            if (PropItem != null &&mInfo.updateType == 2)
            {
                DeleteProp();
            }

            if (PropItem != null)
            {
                // 数量更新
                if (mInfo.itemModelId == PropItem.ID ||mInfo.itemModelId == 0)
                {
                    // The server stack replaces the count outright, and a model id of 0 is treated
                    // as the current item.
                    _ModifyItemCount((int curr) =>
                            {
                                return mInfo.itemStack;
                            });
                    if(ItemCount <= 0)
                    {
                        DeleteProp();
                    }
                    // This count-only path returns before updateProp, so no equip or refresh call
                    // is made for it.
                    return;
                }
            }

            // A different non-zero model id replaces the held item: the old one is deleted and the
            // new one is added below.
            if (PropItem != null && mInfo.itemModelId != PropItem.ID && mInfo.itemModelId != 0)
            {
                // 格子内有道具，道具id变化，刷新
                DeleteProp();

            }
            // An empty slot is filled only for a non-zero model id with a positive stack; for
            // example, id 0 or a stack of 0 leaves it empty.
            if (PropItem == null && mInfo.itemModelId != 0 && mInfo.itemStack > 0)
            {

                AddProp((int)mInfo.itemModelId, (int)mInfo.itemStack);

                if (mActor != null )
                {
                    EquipProp(mActor, this);
                }
            }

            // Runs after a replace, a fresh add or a clear, with mActor possibly null.
            updateProp(mActor, this);
        }
    }

    /// <summary>
    /// 战斗召唤师技能格子
    /// </summary>
    class BattleSummoerItemSlot : PlayerBagSlot
    {
        public BattleSummoerItemSlot()
        {}

        /// <summary>
        /// Only exact EquipableBattleProp data is accepted for summoner-skill slots.
        /// </summary>
        protected override AbstractProp _CreateProp(int iPropID)
        {
            var data = TSingleton<BattlePropManager>.GetInstance().GetData(iPropID);
            if (data == null)
            {
                return null;
            }

            var type = data.GetType();
            if (type != typeof (EquipableBattleProp))
            {
                return null;
            }

            return data.Clone();
        }
    }
}
