/*
 * A fixed-size bag whose slots are made by derived classes through _CreateSlot, once per index, in
 * the sizing constructor. The query methods scan the slot array and treat a null slot, or one
 * without a PropItem, as empty. Save writes the slot count followed by each slot's own record.
 * Load needs the bag to already have that many slots. Dispose releases every slot and nulls its
 * entry, and the scans skip such entries afterwards.
 */
using System;
using System.Collections;
using System.IO;

using selneRo.Project.Assets.Scripts.DataManager;
using xGameUtility;

namespace selneRo.Project.Assets.Scripts.GameLogic.PlayerBag
{
    public abstract class PlayerBag : IDisposable
    {
        /// <summary>
        /// FindSlotByFun filters out null slots before calling this predicate.
        /// </summary>
        public delegate bool TFindSlotByFun(selneRo.Project.Assets.Scripts.GameLogic.PlayerBag.PlayerBagSlot arg0);

        private PlayerBagSlot[] m_listSlots;

        public int Index { get; private set; }

        // MaxCount 
        public int MaxCount
        {
            get { return m_listSlots.Length; }
        }
        
        public PlayerBagSlot[] Slots
        {
            get
            { return m_listSlots; }
        }
        /// <summary>
        /// An out-of-range index returns null instead of throwing, so callers must check the
        /// result.
        /// </summary>
        public PlayerBagSlot getSlot(int index)
        {
            if (index < 0 || index >= m_listSlots.Length)
            {
                return null;
            }

            return m_listSlots[index];
        }


        //构造函数
        protected PlayerBag()
        {
        }

        //构造函数
        public PlayerBag(int SlotCount, int BagIndex)
        {
            m_listSlots = new PlayerBagSlot[SlotCount];

            Index = BagIndex;

            for (int i = 0; i < SlotCount; ++i)
            {
                // _CreateSlot is a virtual call from the base constructor, so a derived override
                // runs before the derived constructor body and cannot rely on fields that body
                // sets.
                m_listSlots[i] = this._CreateSlot(i);
            }
        }
        public void Save(BinaryWriter bw)
        {
            // A bag made with the parameterless constructor has no array and is written as a count
            // of 0, which Load reads back as nothing to restore.
            if (m_listSlots == null)
            {
                bw.Write(0);
                return;
            }

            bw.Write(m_listSlots.Length);

            for (int i = 0; i < m_listSlots.Length; i++ )
            {
                m_listSlots[i].Save(bw);
            }
        }
        public bool Load(BinaryReader br)
        {
            int read = br.ReadInt32();
            // A stored count of 0 or less succeeds without touching the slots, so they keep their
            // current items.
            if (read <= 0)
            {
                return true;
            }

            // Only a record of the same size is accepted; a 20-slot save loaded into a 30-slot bag
            // logs an error and returns false before any slot is read.
            if (read != m_listSlots.Length)
            {
                DevDebug.LogError("PlayerBat Load error: l not match");
                return false;
            }

            for (int i = 0; i < m_listSlots.Length; i++)
            {
                // Loading stops at the first failing slot; earlier slots are already reloaded and
                // later ones keep their old items.
                if (!m_listSlots[i].Load(br))
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Called with each index from 0 to SlotCount-1; the query methods tolerate a null result.
        /// </summary>
        protected abstract PlayerBagSlot _CreateSlot(int iSlotIndex);

        public abstract bool AddProp(int iPropID, int iCount);

        //返回道具包内物品数量
        public int Count()
        {
            if (m_listSlots == null) return 0;
            int count = 0;
            for (int i = 0; i < m_listSlots.Length; i++)
            {
                if ((m_listSlots[i] != null) && (m_listSlots[i].PropItem != null))
                {
                    count++;
                }
            }
            return count;
        }

        //根据固定规则查询
        public IEnumerator FindSlotByFun(TFindSlotByFun fun)
        {
            // The body runs lazily: each MoveNext advances to the next non-null slot the predicate
            // accepts, so the predicate is evaluated during enumeration.
            int iIndex = 0;
            while ( iIndex < m_listSlots.Length )
            {
                if( ( m_listSlots[ iIndex ] != null ) && fun(m_listSlots[iIndex]))
                {
                    yield return m_listSlots[iIndex];
                }

                iIndex++;
            }
        }

        //Has max sell it or not
        public bool HasMaxSell(int proId)
        {
            int count = 0;
            // count sums the stacks of every slot holding proId, and ms takes MaxSell from the
            // last such slot. With no match, count stays 0 and ms stays 999, so the result is
            // false. Stacks of 3 and 4 with MaxSell 6 give 7 >= 6, which is true.
            int ms = 999;
            for (int i = 0; i < m_listSlots.Length; i++)
            {
                if ((m_listSlots[i] != null) && (m_listSlots[i].PropItem != null))
                {
                    if (m_listSlots[i].PropItem.ID == proId)
                    {
                        count += m_listSlots[i].ItemCount;
                        ms = m_listSlots[i].PropItem.MaxSell;
                    }
                }
            }
            if (count >= ms)
            {
                return true;
            }
            return false;
        }
        //判断背包中是否有道具
        public bool HasItem()
        {
            for (int i = 0; i < m_listSlots.Length; i++)
            {
                if ((m_listSlots[i] != null) && (m_listSlots[i].PropItem != null))
                {
                    return true;
                }
            }
            return false;
        }

        //判断背包中是否有编号为haveID的装备
        public bool HasItem(int haveID)
        {
            for (int i = 0; i < m_listSlots.Length; i++)
            {
                PlayerBagSlot slot = m_listSlots[i];
                if ((slot != null) && (slot.PropItem != null))
                {
                    if (slot.PropItem.ID == haveID)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        //Is the bag are all full use??
        public bool ISFullItem()
        {
            // Any null or empty slot means the bag is not full, so a bag with zero slots counts as
            // full.
            for (int i = 0; i < m_listSlots.Length; i++)
            {
                PlayerBagSlot slot = m_listSlots[i];
                if (slot == null || slot.PropItem == null)
                {
                    return false;
                }
            }
            return true;
        }

        //Update Prop Status
        public void UpdateSlotSkillEffect(object context, object param)
        {
            // Only occupied slots are visited, and each receives the same context and param.
            IEnumerator findSlots = this.FindSlotByFun((slot) => slot != null && slot.PropItem != null);
            while (findSlots.MoveNext())
            {
                PlayerBagSlot tempSlot = findSlots.Current as PlayerBagSlot;
                tempSlot.updateProp(context, param);
            }
        }

        //DisPose item when leave use
        public void Dispose()
        {
            for (int i = 0; i < m_listSlots.Length; ++i )
            {
                if( m_listSlots[ i ] != null )
                {
                    m_listSlots[ i ].Dispose();
                    // Cleared entries are skipped by every later scan, and getSlot returns null
                    // for them.
                    m_listSlots[ i ] = null;
                }
            }
        }

    }
}
