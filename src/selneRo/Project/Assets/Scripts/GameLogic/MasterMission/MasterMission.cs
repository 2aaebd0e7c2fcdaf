/*
 * Builds one shared list of mission records from pairs of mission ID and finished count: each pair
 * is looked up in MissionDataManager, cloned, and given a completion percent. Callers read the
 * list, filter it by type with finished missions first, count finished ones, or remove one by ID.
 * Dispose clears the list and drops the lazily created instance, so the next Instance access
 * builds a new empty one.
 */
using System;
using System.Collections.Generic;
using selneRo.Project.Assets.Scripts.DataManager.MissionData;
using xGameUtility;

namespace selneRo.Project.Assets.Scripts.GameLogic.MasterMission
{
    public class MissionParam
    {
        public int MissionID;
        public int CurFinishCount;
    }

    public class MasterMission : IDisposable
    {
        private static MasterMission _instance = null;
        public static MasterMission Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new MasterMission();
                }
                return _instance;
            }
        }
        private List<MissionData> _missionList = new List<MissionData>();

        public MasterMission()
        {
            
        }

        public void UpdateMissionList(List<MissionParam> paramList)
        {
            // A null list keeps the previous missions; any other list replaces them all.
            if (paramList == null)
                return;
            _missionList.Clear();
            for (int i = 0; i < paramList.Count;i++)
            {
                MissionData dt = TSingleton<MissionDataManager>.GetInstance().GetData(paramList[i].MissionID);
                if(dt == null)
                {
                    // IDs the manager does not know are dropped without notice.
                    continue;
                }
                // Percent is set on the clone rather than on the object GetData returned.
                MissionData md = dt.Clone();
                int needCount = md.FinishNeedCount;
                if (paramList[i].CurFinishCount >= needCount)
                {
                    md.Percent = 100;
                }
                else
                {
                    // Reached only when the count is below the need, so this guard matters just
                    // for a zero or negative need. Example: a need of 3 and a count of 2 gives
                    // 66.67, truncated to 66.
                    if (needCount <= 0)
                        needCount = 1;
                    md.Percent = (int)(((float)paramList[i].CurFinishCount/needCount) * 100);
                }
                _missionList.Add(md);
            }
        }
        public IList<MissionData> GetMissions()
        {
            // A read-only wrapper over the live list, so later updates show through it.
            return _missionList.AsReadOnly();
        }
        public IList<MissionData> GetMissions(MissionType type)
        {
            List<MissionData> filterList = new List<MissionData>();
            for (int i = 0; i < _missionList.Count;i++)
            {
                if(_missionList[i].Class == type)
                    filterList.Add(_missionList[i]);
            }
            
            // Two passes put 100 percent missions first and keep the list order within each group.
            List<MissionData> sortList = new List<MissionData>();
            for (int i = 0; i < filterList.Count; i++)
            {
                if (filterList[i].Percent == 100)
                    sortList.Add(filterList[i]);
            }
            for (int i = 0; i < filterList.Count; i++)
            {
                if (filterList[i].Percent < 100)
                    sortList.Add(filterList[i]);
            }
            return sortList.AsReadOnly();
        }
        public int GetFinishCount()
        {
            int finishCount = 0;
            for (int i = 0; i < _missionList.Count;i++)
            {
                if (_missionList[i].Percent >= 100)
                    finishCount++;
            }
            return finishCount;
        }
        public int GetTypeFinishCount(MissionType type)
        {
            int finishCount = 0;
            for (int i = 0; i < _missionList.Count; i++)
            {
                if (_missionList[i].Percent >= 100 && _missionList[i].Class == type)
                    finishCount++;
            }
            return finishCount;
        }

        public void RemoveMission(int missionID)
        {
            // Only the first mission with that ID is removed.
            MissionData md = _missionList.Find(item => item.ID == missionID);
            if(md != null)
            {
                _missionList.Remove(md);
            }
        }

        public void Dispose()
        {
            _missionList.Clear();
            _instance = null;
        }
        
    }
}
