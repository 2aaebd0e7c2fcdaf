/*
 * A singleton that owns every live ItemUnit and drives its per-frame calls. Removal is deferred:
 * RemoveItemUnit only queues a unit and plays a sound. Update then removes, plays the vanish
 * effect for, and disposes each queued unit whose EnableRemove is true, and carries the others
 * into the next frame. FixUpdate moves every unit along its flight, and Update also runs pickup
 * checks unless PVP is set. The manager also keeps a list of picked item IDs, filled by
 * AddPickItem and read through PickList.
 */
namespace selneRo.GameLogic.ItemUnit
{
    using System.Collections.Generic;
    using UnityEngine;
    using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
    using xGameUtility;



    public class ItemUnitMgr : TSingleton<ItemUnitMgr>, System.IDisposable
    {
        protected List<ItemUnit> m_listItemUnit = null;
        /// <summary>
        /// Units waiting for removal. Entries stay here across frames until their flight has
        /// landed.
        /// </summary>
        protected List<ItemUnit> m_listRemoveItemUnit = null;
        /// <summary>
        /// A scratch list reused by each Update to carry units that are still flying back into the
        /// removal queue.
        /// </summary>
        protected List<ItemUnit> m_listRemoveTmpItemUnit = null;
        protected List<int> m_listPickItem = null;

        public ItemUnitMgr()
        {
            m_listItemUnit = new List<ItemUnit>();
            m_listRemoveItemUnit = new List<ItemUnit>();
            m_listRemoveTmpItemUnit = new List<ItemUnit>();
            m_listPickItem = new List<int>();
        }

        public int ItemUnitCount
        {
            get
            {
                return m_listItemUnit.Count;
            }
        }

        /// <summary>
        /// Queued units are removed and disposed first, then every remaining live unit is disposed,
        /// and all three lists are emptied.
        /// </summary>
        public virtual void Dispose()
        {
            for (int i = 0; i < m_listRemoveItemUnit.Count; i++)
            {
                m_listItemUnit.Remove(m_listRemoveItemUnit[i]);
                m_listRemoveItemUnit[i].Dispose();
            }
            m_listRemoveItemUnit.Clear();

            for (int i = 0; i < m_listItemUnit.Count; i++)
            {
                m_listItemUnit[i].Dispose();
            }
            m_listItemUnit.Clear();
            m_listPickItem.Clear();
        }

        public virtual void Update(float fTime, float fElapseTime, bool bPVP = false)
        {
            // The queue is rebuilt each frame. It is cleared, then refilled with only the units
            // that have not landed, so a landed unit is disposed exactly once here.
            m_listRemoveTmpItemUnit.Clear();

            lock (m_listItemUnit)
            {
                for (int i = 0; i < m_listRemoveItemUnit.Count; i++)
                {
                    if (m_listRemoveItemUnit[i].EnableRemove)
                    {
                        m_listItemUnit.Remove(m_listRemoveItemUnit[i]);

                        //播放 删除效果
                        m_listRemoveItemUnit[i].playeffect();

                        m_listRemoveItemUnit[i].Dispose();
                    }
                    else
                    {
                        m_listRemoveTmpItemUnit.Add(m_listRemoveItemUnit[i]);
                    }
                }
            }


            lock (m_listRemoveItemUnit)
            {
                m_listRemoveItemUnit.Clear();
            }

            for (int i = 0; i < m_listRemoveTmpItemUnit.Count; i++)
            {
                lock (m_listRemoveItemUnit)
                {
                    m_listRemoveItemUnit.Add(m_listRemoveTmpItemUnit[i]);
                }
            }

            // In PVP, pickup checks are skipped, but queued removals above are still processed.
            if (!bPVP)
            {
                for (int i = 0; i < m_listItemUnit.Count; i++)
                {
                    m_listItemUnit[i].Update(fTime, fElapseTime);
                }
            }
        }

        public virtual void FixUpdate(float fTime, float fElapseTime)
        {
            for (int i = 0; i < m_listItemUnit.Count; i++)
            {
                m_listItemUnit[i].FixUpdate(fTime, fElapseTime);
            }
        }

        /// <summary>
        /// A linear search that returns the first unit with this ID, or null.
        /// </summary>
        public ItemUnit FindItemUnit(int InstanceID)
        {
            ItemUnit differentFactionItemUnit = m_listItemUnit.Find((ItemUnit itemUnit) =>
            {
                return (itemUnit.InstanceID == InstanceID);
            });
            return differentFactionItemUnit;
        }

        /// <summary>
        /// 提供一个可以查询符合条件的ItemUnit unit filter接口
        /// </summary>
        /// <param name="arg0"></param>
        public delegate bool TGetItemUnitByFilterFun(ItemUnit arg0);

        /// <summary>
        /// Evaluated lazily by index. If the list changes between MoveNext calls, later results
        /// shift.
        /// </summary>
        public IEnumerator<ItemUnit> GetItemUnitByFilterFun(TGetItemUnitByFilterFun fun)
        {
            int iIndex = 0;
            while (iIndex < m_listItemUnit.Count)
            {
                if (fun(m_listItemUnit[iIndex]))
                {
                    yield return m_listItemUnit[iIndex];
                }
                iIndex++;
            }
        }

        /// <summary>
        /// Rejects null units and any unit whose InstanceID is already registered, returning false
        /// in both cases.
        /// </summary>
        public bool AddItemUnit(ItemUnit itemUnit)
        {
            if (null == itemUnit)
            {
                return false;
            }

            ItemUnit outItemUnit = FindItemUnit(itemUnit.InstanceID);
            if (null != outItemUnit)
            {
                return false;
            }

            if (null == m_listItemUnit)
            {
                return false;
            }

            lock (m_listItemUnit)
            {
                m_listItemUnit.Add(itemUnit);
            }

            return true;
        }

        /// <summary>
        /// Unknown IDs are ignored without any sound or error.
        /// </summary>
        public void RemoveItemUnit(int instanceID)
        {
            ItemUnit itemUnit = FindItemUnit(instanceID);
            if (null == itemUnit)
            {
                return;
            }

            RemoveItemUnit(itemUnit);
        }

        /// <summary>
        /// Queues the unit without checking whether it is already queued. The sound plays on every
        /// call.
        /// </summary>
        public void RemoveItemUnit(ItemUnit itemUnit)
        {
            if (null == itemUnit)
            {
                return;
            }

            lock (m_listRemoveItemUnit)
            {
                m_listRemoveItemUnit.Add(itemUnit);
            }
            TSingleton<xGameEngine.Audio.AudioController>.GetInstance().PlayAudio(3808);
        }
        public List<int> PickList { get { return this.m_listPickItem; } }
        public void AddPickItem(int itemId)
        {
            this.m_listPickItem.Add(itemId);
        }
    }
}
