/*
 * A bag slot that owns at most one prop instance and a stack count; derived classes decide through
 * _CreateProp how a prop id becomes an instance. Count changes made through _ModifyItemCount
 * notify two listener chains: one gets the slot index, new count and old count, the other gets
 * only the index. Assigning PropItem directly resets the count silently instead. Save writes the
 * prop id and count, and Load rebuilds the item from them through AddProp.
 */
using System;
using System.IO;

using UnityEngine;
using UnityEngine.Events;

using selneRo.Generic.Assets.Scripts.RemoteScript.Struct.CombatRev;
using selneRo.Project.Assets.Scripts.DataManager;
using selneRo.Project.Assets.Scripts.Prop.GameProp;
using xGameUtility;

namespace selneRo.Project.Assets.Scripts.GameLogic.PlayerBag
{
    public abstract class PlayerBagSlot : IDisposable
    {
        //The index of this slot
        public int SlotIndex { get; protected set; }

        //The number of item in this slot
        public int ItemCount { get; private set; }

        public AbstractProp PropItem
        {
            get
            {
                return m_propItem;
            }
            // Replacing the prop disposes the old one and zeroes ItemCount directly, bypassing
            // _ModifyItemCount, so no listener hears this reset; DeleteProp lowers the count first
            // for that reason.
            protected set
            {
                if (m_propItem != null)
                {
                    m_propItem.Dispose();
                    m_propItem = null;
                    ItemCount = 0;
                }
                m_propItem = value;

            }
        }

        /// <summary>
        /// Set from Unity's Time.time only when AddProp creates a new prop, not when it adds to an
        /// existing stack.
        /// </summary>
        public float BuyTime { get; set; }

        private AbstractProp m_propItem;

        private UnityAction<int, int, int> m_Listeners;

        private UnityAction<int> m_SlotChangedCallback;

        protected PlayerBagSlot()
        {
            ItemCount = 0;
        }

        public PlayerBagSlot(int iSlotIndex) : this()
        {
            ItemCount = 0;
            SlotIndex = iSlotIndex;
        }

        public void Save(BinaryWriter bw)
        {
            if (m_propItem == null)
            {
                // An empty slot is written as -1 alone; an occupied slot writes two ints, its id
                // and its count.
                bw.Write(-1);
                return;
            }

            bw.Write(m_propItem.ID);
            bw.Write(ItemCount);
        }

        public bool Load(BinaryReader br)
        {
            try
            {
                // Clearing first, with listeners told the count fell to 0, means a stored empty
                // record leaves the slot empty.
                DeleteProp();

                int read = br.ReadInt32();
                if (read < 0)
                {
                    return true;
                }

                int count = br.ReadInt32();

                // The slot was just emptied, so this always creates a new prop; an unknown id
                // leaves the slot empty while Load still returns true.
                AddProp(read, count);

                return true;
            }
            catch (Exception e )
            {
                // Any exception, such as reading past the end of the stream, is logged and
                // reported as false.
                DevDebug.LogError(string.Format("PlayerBagSlot Load Error {0}", e.ToString()));
                return false;
            }
        }
        //使用道具
        public bool UseProp(object context, object param)
        {
            if (ItemCount <= 0) return false;

            if (m_propItem == null) return false;

            if (m_propItem.Use(context, param) != true) return false;

            // Only battle consumables use up a unit; other props keep their count after a
            // successful use.
            if (m_propItem.ClassType == PropClassType.BattleConsumable)
            {
                _CmplAfterUse();
            }

            return true;
        }



        //装备道具
        public bool EquipProp(object context, object param)
        {
            if (m_propItem == null) return false;

            return m_propItem.Equip(context, param);
        }

        //实时更新道具状态
        public void updateProp(object context, object param)
        {
            if (m_propItem == null) return;
            
            m_propItem.UpdateSkilleffect(context, param);
        }

        //卸载道具
        public void UnEquipProp()
        {
            if (m_propItem == null) return;

            m_propItem.UnEquip();
        }

        //物品数量变化监听
        public void AddItemCountChangeListener(UnityAction<int, int, int> listener)
        {
            if (m_Listeners == null)
            {
                m_Listeners = listener;
            }
            else
            {
                // Adding the same listener twice makes it fire twice per change.
                m_Listeners = (UnityAction<int, int, int>)Delegate.Combine(m_Listeners, listener);
            }
        }

        public void RevemoItemCountChangeListener(UnityAction<int, int, int> listener)
        {
            if (m_Listeners == null) return;

            // Removing the last listener leaves the chain null, which _ModifyItemCount checks for.
            m_Listeners = (UnityAction<int, int, int>)Delegate.Remove(m_Listeners, listener);
        }

        public void RemoveAllItemCountChangeListener()
        {
            m_Listeners = null;
        }

        public void AddSlotChangeListener(UnityAction<int> callback)
        {
            if (m_SlotChangedCallback == null)
            {
                m_SlotChangedCallback = callback;
            }
            else
            {
                m_SlotChangedCallback = (UnityAction<int>)Delegate.Combine(m_SlotChangedCallback, callback);
            }
        }

        public void RemoveSlotChangeListener(UnityAction<int> callback)
        {
            if (m_SlotChangedCallback == null) return;

            m_SlotChangedCallback = (UnityAction<int>)Delegate.Remove(m_SlotChangedCallback, callback);
        }

        public bool DeleteProp()
        {
            if (PropItem == null) return false;

            // The count drops to 0 while the prop still exists, so listeners see the old count and
            // 0 before the release.
            this._ModifyItemCount((int curr) =>

                                  {
                                      return 0;
                                  });

            PropItem.Dispose();
            PropItem = null;

            return true;
        }

        //Release all the res
        public void Dispose()
        {
            if (m_propItem != null)
            {
                m_propItem.Dispose();
                // Unlike DeleteProp, this disposes the prop before the count drop to 0 is
                // reported.
                this._ModifyItemCount((int curr) =>

                                      {
                                          return 0;
                                      });
                m_propItem = null;
            }
        }

        public virtual bool AddProp(int iPropID, int iCount)
        {
            if (PropItem != null)
            {
                if (PropItem.ID == iPropID)
                {
                    // Free space after the add: MaxCount 99, ItemCount 90 and iCount 10 give -1,
                    // so the add is refused and nothing changes.
                    int elseSpace = PropItem.MaxCount - (ItemCount + iCount);
                    if (elseSpace < 0) return false;

                    this._ModifyItemCount((int curr) =>

                                          {
                                              return curr + iCount;
                                          });

                    return true;
                }
                // For a different id the setter disposes the prop and zeroes the count silently,
                // so the following set to 0 notifies no one.
                PropItem        = null;
                this._ModifyItemCount((int curr) =>
                                      
                                      {
                                          return 0;
                                      });
            } 
            
            PropItem = _CreateProp(iPropID);
            // If _CreateProp gives null, the slot stays empty and false is returned.
            if (m_propItem == null) return false;

            this._ModifyItemCount((int curr) =>

                                  {
                                      return iCount;
                                  });

            BuyTime = Time.time;
            return true;
        }
        protected abstract AbstractProp _CreateProp(int iPropID);

        //When server  call over
        public virtual void OnServerNotifyUpdateSlot(UpdateBackPackItemRev mInfo)
        {
            // updateType 2 empties the slot first; the blocks below may then fill it again from
            // the server's model and stack.
            if (m_propItem != null && mInfo.updateType == 2) // Drop item
            {
                DeleteProp();
            }

            if (m_propItem != null)
            {
                // Model id 0 counts as the current item, so only the stack changes; a stack of 0
                // or less then deletes the item.
                if (mInfo.itemModelId == m_propItem.ID || mInfo.itemModelId == 0)
                {

                    this._ModifyItemCount((int curr) =>

                                          {
                                              return mInfo.itemStack;
                                          });

                    if (ItemCount <= 0)
                    {
                        DeleteProp(); 
                    }


                   return;
                }
            }

            if (m_propItem != null && mInfo.itemModelId != m_propItem.ID && mInfo.itemModelId != 0)
            {
                DeleteProp();
            }
            
            // An empty slot is filled only when the server names a model and gives a positive
            // stack.
            if (m_propItem == null && mInfo.itemModelId != 0 && mInfo.itemStack > 0)
            {
                AddProp(mInfo.itemModelId, mInfo.itemStack);
            }

        }

        protected virtual void _CmplAfterUse()
        {
            this._ModifyItemCount((int curr) =>

                                  {
                                      return curr - 1;
                                  });

            // The prop is deleted only when the count reaches exactly 0.
            if (ItemCount == 0)
            {
                DeleteProp();
            }
        }

        /// <summary>
        /// The modifier receives the current count and returns the new one, and no listener fires
        /// when the value is unchanged.
        /// </summary>
        protected void _ModifyItemCount(TCalulatorI1 modifier)
        {
            if (modifier == null)
            {
                return;
            }

            int oldValue    = ItemCount;
            ItemCount       = modifier(ItemCount);

            if (oldValue != ItemCount && m_Listeners != null)
            {
                // Each count listener is called in turn with slot index, new count and old count,
                // and then the slot-changed callback receives the index.
                var listeners   = m_Listeners.GetInvocationList();
                if (listeners == null)
                {
                    return;
                }

                for (int i = 0; i < listeners.Length; ++i )
                {
                    UnityAction<int, int, int> itor = (UnityAction<int, int, int>)listeners[ i ];
                    itor(SlotIndex, ItemCount, oldValue);
                }
            }

            if (oldValue != ItemCount && m_SlotChangedCallback != null)
            {
                m_SlotChangedCallback(SlotIndex);
            }
        }
    }
}
