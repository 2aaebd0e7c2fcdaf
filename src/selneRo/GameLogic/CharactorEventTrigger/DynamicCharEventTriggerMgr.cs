/*
 * Keeps every per-character event trigger that is running and recycles stopped ones through one
 * pool per trigger data ID. _AddTriggerToCharactor takes a trigger from the pool, creating it from
 * EventTriggerDataManager data on first use. It binds the trigger to the character and starts it,
 * and keeps it only if Start succeeds. Update ticks every active trigger and, after the loop,
 * removes those that report ETS_FINISHED. _RemoveTrigger is the shared exit path: it stops the
 * trigger, unbinds it and returns it to its pool.
 */
using System;
using System.Collections.Generic;
using selneRo.GameLogic.CharactorEventTrigger;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
using xGameData.TriggerEvent;
using xGameEngine.TriggerEvent;
using xGameEngine.TriggerEvent.EventTriggerLogicDefine;
using xGameUtility;

namespace selneRo.GameLogic.CharactorEventTrigger
{
    class DynamicCharEventTriggerMgr : TSingleton<DynamicCharEventTriggerMgr>, IDisposable
    {
        /// <summary>
        /// Pools of idle triggers, keyed by TriggerDataID; a pool is created the first time
        /// _PopTrigger sees an ID.
        /// </summary>
        Dictionary<int, CachePool<DynamicCharactorEventTrigger>> m_dicTriggerPool = new Dictionary<int, CachePool<DynamicCharactorEventTrigger>>();

        /// <summary>
        /// Active triggers; _AddTriggerToCharactor keeps at most one per pair of character instance
        /// ID and trigger data ID.
        /// </summary>
        List<DynamicCharactorEventTrigger> m_listTriggers;
        /// <summary>
        /// Scratch buffer that collects finished triggers during Update, so m_listTriggers is not
        /// modified while it is being iterated; it is emptied after each use.
        /// </summary>
        List<DynamicCharactorEventTrigger> m_deleteTmpList = new List<DynamicCharactorEventTrigger>();

        public DynamicCharEventTriggerMgr()
        {
            m_listTriggers = new List<DynamicCharactorEventTrigger>();
        }

        /// <summary>
        /// Disposes the active triggers directly, without stopping them or returning them to a
        /// pool, then disposes every pool.
        /// </summary>
        public void Dispose()
        {
            for (int i = 0; i < m_listTriggers.Count; ++i)
            {
                DynamicCharactorEventTrigger ret = m_listTriggers[i];
                ret.Dispose();
            }
            m_listTriggers.Clear();

            foreach (KeyValuePair<int, CachePool<DynamicCharactorEventTrigger>> pir in m_dicTriggerPool)
            {
                pir.Value.Dispose();
            }
            m_dicTriggerPool.Clear();
        }


        /// <summary>
        /// Works in two passes: tick and collect finished triggers first, then remove them, because
        /// _RemoveTrigger takes items out of m_listTriggers.
        /// </summary>
        public void Update(float fElapseTime)
        {
            for (int i = 0; i < m_listTriggers.Count; ++i)
            {
                DynamicCharactorEventTrigger trigger = m_listTriggers[i];
                trigger.Update(fElapseTime);
                if (trigger.State == EventTriggerState.ETS_FINISHED)
                {
                    m_deleteTmpList.Add(m_listTriggers[i]);
                }
            }

            for (int i = 0; i < m_deleteTmpList.Count; ++i)
            {
                _RemoveTrigger(m_deleteTmpList[i]);
            }
            m_deleteTmpList.Clear();
        }


        /// <summary>
        /// Returns true if the pair already exists or the new trigger started; returns false if no
        /// data exists for the ID or Start failed.
        /// </summary>
        public bool AddTriggerToCharactor(DynamicCharactor charactor, int tirggerID)
        {
            return _AddTriggerToCharactor(charactor, tirggerID);
        }

        /// <summary>
        /// Linear search over active triggers by character instance ID and trigger data ID; returns
        /// null when no match is found.
        /// </summary>
        public DynamicCharactorEventTrigger FindTriggerFromCharactor(int charactorInstanceID, int triggerID)
        {
            DynamicCharactorEventTrigger trigger = m_listTriggers.Find((DynamicCharactorEventTrigger cur) =>
                {
                    return cur.Context.InstanceID == charactorInstanceID && cur.TriggerDataID == triggerID;
                }
            );
            return trigger;
        }

        /// <summary>
        /// Does nothing when the character has no active trigger with this ID.
        /// </summary>
        public void RemoveTriggerFromCharactor(int charactorInstanceID, int triggerID)
        {
            DynamicCharactorEventTrigger trigger = m_listTriggers.Find((DynamicCharactorEventTrigger cur) =>
            {
                return cur.Context.InstanceID == charactorInstanceID && cur.TriggerDataID == triggerID;
            }
            );

            if (trigger == null)
                return;

            _RemoveTrigger(trigger);
        }


        private bool _AddTriggerToCharactor(DynamicCharactor charactor, int triggerID)
        {
            DynamicCharactorEventTrigger triggerFind = m_listTriggers.Find((DynamicCharactorEventTrigger cur) =>
            {
                return cur.Context.InstanceID == charactor.InstanceID && cur.TriggerDataID == triggerID;
            }
            );

            // A duplicate add counts as success and leaves the existing trigger running without
            // restarting it.
            if (triggerFind != null)
                return true;

            DynamicCharactorEventTrigger triggerPop = _PopTrigger(triggerID);
            if (triggerPop == null)
                return false;

            // Context is set before Start because the start logic, such as tag lookup, reads
            // Context.InstanceID.
            triggerPop.Context = charactor;
            if (triggerPop.Start())
            {
                m_listTriggers.Add(triggerPop);
                return true;
            }
            else
            {
                // A trigger that fails to start is stopped and pooled rather than dropped, so it
                // can be reused on a later attempt.
                triggerPop.Stop();
                _PushTrigger(triggerPop);
                return false;
            }
        }

        /// <summary>
        /// Stop runs before the context is cleared so teardown can still see the character; the
        /// trigger is then pooled and taken off the active list.
        /// </summary>
        private void _RemoveTrigger(DynamicCharactorEventTrigger trigger)
        {
            trigger.Stop();
            trigger.Context = null;
            _PushTrigger(trigger);
            m_listTriggers.Remove(trigger);
        }

        /// <summary>
        /// Builds a fresh trigger from configured data; logs and returns null when no data exists
        /// for the ID.
        /// </summary>
        private DynamicCharactorEventTrigger _CreateTrigger(int iTriggerDataID)
        {
            TriggerData data = EventTriggerDataManager.GetInstance().GetData(iTriggerDataID);
            if (data == null)
            {
                DevDebug.LogError(string.Format("创建trigger {0} 失败，未查找到指定的trigger数据", iTriggerDataID));
                return null;
            }

            DynamicCharactorEventTrigger retTrigger = new DynamicCharactorEventTrigger(data);
            return retTrigger;
        }

        private DynamicCharactorEventTrigger _PopTrigger(int triggerID)
        {
            // On first request for an ID, the new trigger is pushed into a fresh pool and popped
            // straight back out, which leaves an empty pool registered for later returns.
            if (!m_dicTriggerPool.ContainsKey(triggerID))
            {
                DynamicCharactorEventTrigger trigger = _CreateTrigger(triggerID);
                if (trigger == null)
                {
                    DevDebug.LogError(string.Format(" _PopTrigger 创建trigger {0} 失败，未查找到指定的trigger数据", triggerID));
                    return null;
                }
                CachePool<DynamicCharactorEventTrigger> pool = new CachePool<DynamicCharactorEventTrigger>();
                pool.Push(trigger);
                m_dicTriggerPool.Add(triggerID, pool);
                return pool.Pop();
            }
            else
            {
                return m_dicTriggerPool[triggerID].Pop();
            }
        }

        /// <summary>
        /// Returns a stopped trigger to the pool for its TriggerDataID, where _PopTrigger can hand
        /// it out again.
        /// </summary>
        private void _PushTrigger(DynamicCharactorEventTrigger trigger)
        {
            if (!m_dicTriggerPool.ContainsKey(trigger.TriggerDataID))
            {
                CachePool<DynamicCharactorEventTrigger> pool = new CachePool<DynamicCharactorEventTrigger>();
                pool.Push(trigger);
                return;
            }
            m_dicTriggerPool[trigger.TriggerDataID].Push(trigger);
        }
    }
}
