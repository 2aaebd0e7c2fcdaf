/*
 * Keeps a flat list of trigger records for scene GameObjects and finds them by a linear search on
 * the Unity instance ID. AddTrigger and RemoveTrigger both look records up through FindTrigger, so
 * every lookup walks the list. Dispose only empties the list, so the singleton stays usable
 * afterward.
 */
namespace selneRo.Project.Assets.Scripts.GameLogic.LevelTrigger
{
    using System;
    using System.Collections.Generic;
    using UnityEngine;
    using xGameUtility;

    /// <summary>
    /// Triggers are keyed by the Unity object's instance ID, so each GameObject is registered only
    /// once.
    /// </summary>
    public class LevelTriggerDataManager : TSingleton<LevelTriggerDataManager>, IDisposable
    {
        protected List<LevelTriggerData> m_listDatas;

        public LevelTriggerDataManager()
        {
            this.m_listDatas = new List<LevelTriggerData>();
        }

        public void Dispose()
        {
            this.m_listDatas.Clear();
        }

        public LevelTriggerData FindTrigger(int InstanceID)
        {
            // Find returns the first matching record, or null when none matches, and AddTrigger
            // relies on that null to detect duplicates.
            return this.m_listDatas.Find(delegate(LevelTriggerData data)
            {
                return data.InstanceID == InstanceID;
            });
        }

        public LevelTriggerData AddTrigger(GameObject gameObject)
        {
            if (null == gameObject)
            {
                return null;
            }

            // The ID is read once and used both for the duplicate check and as the new record's
            // key, so the stored key matches what later lookups compute.
            int instanceID = gameObject.GetInstanceID();
            LevelTriggerData data = FindTrigger(instanceID);
            if (data != null)
            {
                // A duplicate returns null, the same as a null object, so callers cannot tell the
                // two apart.
                return null;
            }
            LevelTriggerData newTrigger = new LevelTriggerData(instanceID, gameObject);
            this.m_listDatas.Add(newTrigger);
            return newTrigger;
        }

        public void RemoveTrigger(GameObject gameObject)
        {
            if (null == gameObject)
            {
                return;
            }

            // Removing an object that was never added does nothing.
            LevelTriggerData data = FindTrigger(gameObject.GetInstanceID());
            if (data != null)
            {
                this.m_listDatas.Remove(data);
            }
        }
    }
}
