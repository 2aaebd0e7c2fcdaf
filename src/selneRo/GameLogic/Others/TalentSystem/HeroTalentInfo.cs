/*
 * Holds one hero's talent selection: the active talent IDs, a backup copy of them, the talent
 * stones available, and a per-talent state map built from TalentDataManager's talent table.
 * Construction sets each of the hero's talents to Unlocked, FutureActived or Locked, then loads
 * the active IDs stored in UserData for the Current type. Every activation goes through
 * AddActivedTalentID, which marks that talent Actived, blocks the rest of its cluster and opens
 * the next cluster. SyncActivedList either copies the active list into the backup or rebuilds the
 * active list and stone count from the backup, then calls TalentSystem._NotifyHeroStarChanged for
 * the hero.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using selneRo.DataManager.Talent;
using selneRo.GameLogic.GameHallLogic.Chip;
using selneRo.Project.Assets.Scripts.DataManager;
using xGameUtility;

namespace selneRo.GameLogic.Others.TalentSystem
{
    public class HeroTalentInfo
    {
        #region Fields
        /// <summary>
        /// The state map keeps an entry per talent ID and is only cleared by Dispose. States are
        /// overwritten by InitHeroTalentState and _DealActivedTalent.
        /// </summary>
        private List<int> mActivedTalentList = new List<int>();
        private List<int> mActivedTalentListBackup = new List<int>();
        private Dictionary<int, HeroTalentState> mHeroTalentStateDic = new Dictionary<int, HeroTalentState>();
        #endregion //Fields

        #region Properties
        public int HeroID { get; internal set; }
        public bool IsOwn { get; internal set; }
        /// <summary>
        /// Neither constructor sets this, so it starts at 0 until a caller assigns it. Afterwards
        /// only DepleteTalentStone and RevertTalentStone change it.
        /// </summary>
        public int TalentStoneTotalCount { get; set; }

        /// <summary>
        /// 已激活以及稍后攻略的天赋ID列表
        /// </summary>
        public List<int> ActivedTalentList { get { return mActivedTalentList; } }

        /// <summary>
        /// Filled only by SyncActivedList(false). SyncActivedList(true) rebuilds the active list
        /// from it.
        /// </summary>
        public List<int> ActivedTalentListBackup { get { return mActivedTalentListBackup; } }

        /// <summary>
        /// 能否激活
        /// </summary>
        /// <value>The state of the active.</value>
        public bool couldActive
        {
            // Stops at the first talent, in table order, whose state is CanActived. Only
            // _DealActivedTalent sets that state, so a hero with no active talents yields false.
            get
            {
                bool result = false;
                List<TalentData> list = TSingleton<TalentDataManager>.GetInstance().GetDataListByHeroID(HeroID);
                if (null != list)
                {
                    for (int index = 0; index < list.Count; index++)
                    {
                        if (GetTalentState(list[index].TalentID) == HeroTalentState.CanActived)
                        {
                            // Passes if the stone total alone, or the total plus the owned
                            // TalentStone chips, covers that talent's cost. Example: total 2 and 3
                            // chips against a cost of 4 gives 5 ≥ 4, so the result is true.
                            if (TalentStoneTotalCount >= list[index].DepleteCount)
                            {
                                result = true;
                            }
                            else if (TSingleton<ChipSystem>.GetInstance().GetChipCount(ChipType.TalentStone) + TalentStoneTotalCount >= list[index].DepleteCount)
                            {
                                result = true;
                            }
                            else
                            {
                                result = false;
                            }

                            break;
                        }
                    }
                }
                else
                {
                    result = false;
                }

                return result;
            }
        }
        #endregion //Properties

        #region Constructors
        public HeroTalentInfo(int heroId)
        {
            HeroID = heroId;
            InitHeroTalentState(heroId);
            SetActiveTalentListFromUserData();
        }

        /// <summary>
        /// Only TalentType.Current loads the user's active talents. Any other type starts with an
        /// empty active list and the freshly initialized states.
        /// </summary>
        public HeroTalentInfo(int heroId, TalentType type)
        {
            HeroID = heroId;
            InitHeroTalentState(heroId);
            if (type == TalentType.Current)
            {
                SetActiveTalentListFromUserData();
            }
        }
        #endregion //Constructors

        #region Public methods
        public void AddActivedTalentID(int talentId)
        {
            // A duplicate ID is ignored, so the states are not recomputed for it.
            if (!mActivedTalentList.Contains(talentId))
            {
                mActivedTalentList.Add(talentId);
                // State changes depend on the order of adds. Adding a lower-cluster talent after a
                // higher one resets the higher cluster's states, including an Actived one, to
                // CanActived or Locked.
                _DealActivedTalent(talentId);
            }
        }

        public void DepleteTalentStone(int count)
        {
            // Nothing is deducted when the count exceeds the total. Example: total 2 and count 3
            // leave 2.
            if (TalentStoneTotalCount >= count)
            {
                TalentStoneTotalCount -= count;
            }
        }

        public void RevertTalentStone(int count)
        {
            TalentStoneTotalCount += count;
        }

        public void ClearActivedTalentList()
        {
            // States are rebuilt before the IDs are cleared. The backup list and the stone count
            // are left unchanged.
            _ResetHeroTalentState();
            mActivedTalentList.Clear();
        }

        /// <summary>
        /// 获取英雄天赋的状态
        /// </summary>
        /// <param name="talentId"></param>
        /// <returns></returns>
        public HeroTalentState GetTalentState(int talentId)
        {
            if (mHeroTalentStateDic.ContainsKey(talentId))
            {
                return mHeroTalentStateDic[talentId];
            }
            else
            {
                // Querying an unknown ID adds it to the map as None.
                mHeroTalentStateDic.Add(talentId, HeroTalentState.None);
                return HeroTalentState.None;
            }
        }

        /// <summary>
        /// 获取已添加系的最能最大阶数值加1，已到最大阶位时返回-1
        /// </summary>
        /// <returns></returns>
        public int GetCanActivedRank()
        {
            // Takes the highest Cluster among the active talents, skipping IDs with no table data.
            // Example: active clusters 1 and 2 with MaxTalentRank 3 give 3, and an active cluster
            // 3 gives -1. With no active talents the result 0 becomes 1 when MaxTalentRank is
            // above 0.
            int result = 0;

            if (null != mActivedTalentList)
            {
                for (int index = 0, count = mActivedTalentList.Count; index < count; index++)
                {
                    int talentId = mActivedTalentList[index];

                    TalentData data = TSingleton<TalentDataManager>.GetInstance().GetDataByTalentID(talentId);
                    if (null != data && result < data.Cluster)
                    {
                        result = data.Cluster;
                    }
                }
            }

            // 判断是否到最大阶位
            if (result >= TSingleton<TalentDataManager>.GetInstance().MaxTalentRank)
            {
                result = -1;
            }
            else
            {
                result++;
            }

            return result;
        }

        /// <summary>
        ///  同步英雄的天赋，将备份列表和激活列表，互相之间进行同步
        /// </summary>
        /// <param name="bConverse">False 从激活列表将天赋覆盖备份列表</param>
        public void SyncActivedList(bool bConverse)
        {
            if (!bConverse)
            {
                mActivedTalentListBackup.Clear();
                mActivedTalentListBackup.AddRange(mActivedTalentList);
            }
            else
            {
                // Refunds every active talent's cost before clearing, so the later deductions
                // start from the full total. Example: active A costing 2 and backup B costing 3
                // with 5 stones goes to 7, then B is added and the total ends at 4.
                for (int i = 0, count = mActivedTalentList.Count; i < count; i++)
                {
                    int talentId = mActivedTalentList[i];
                    int depleteCount = TSingleton<TalentDataManager>.GetInstance().GetDepleteCountByTalentID(talentId);

                    RevertTalentStone(depleteCount);
                }

                ClearActivedTalentList();

                for (int i = 0, count = mActivedTalentListBackup.Count; i < count; i++)
                {
                    int talentId = mActivedTalentListBackup[i];
                    int depleteCount = TSingleton<TalentDataManager>.GetInstance().GetDepleteCountByTalentID(talentId);

                    AddActivedTalentID(talentId);
                    // A cost larger than the remaining total is not deducted, but the talent stays
                    // active anyway.
                    DepleteTalentStone(depleteCount);
                }

                TSingleton<TalentSystem>.GetInstance()._NotifyHeroStarChanged(HeroID);
            }
        }
        #endregion //Public methods

        #region Private methods
        /// <summary>
        /// 处理已激活的天赋
        /// </summary>
        private void _DealActivedTalent(int activedTalentId)
        {
            TalentData data = TSingleton<TalentDataManager>.GetInstance().GetDataByTalentID(activedTalentId);
            if (data != null)
            {
                int cluster = data.Cluster;
                int heroId = data.HeroID;

                List<TalentData> lists = TSingleton<TalentDataManager>.GetInstance().GetDataListByCluster(heroId, cluster);
                // Within one cluster only the activated talent ends Actived, and every sibling
                // becomes CanNotActived.
                for (int j = 0, max = lists.Count; j < max; j++)
                {
                    if (lists[j].TalentID != activedTalentId)
                    {
                        _SetTalentState(lists[j].TalentID, HeroTalentState.CanNotActived);
                    }
                    else
                    {
                        _SetTalentState(activedTalentId, HeroTalentState.Actived);
                    }
                }

                // At the top rank there is no next cluster to open. Below it, every talent of the
                // next cluster is set by IsOpen, overwriting any earlier state.
                if (cluster < TSingleton<TalentDataManager>.GetInstance().MaxTalentRank)
                {
                    List<TalentData> otherCluster = TSingleton<TalentDataManager>.GetInstance().GetDataListByCluster(heroId, cluster + 1);
                    for (int j = 0, max = otherCluster.Count; j < max; j++)
                    {
                        if (otherCluster[j].IsOpen)
                        {
                            _SetTalentState(otherCluster[j].TalentID, HeroTalentState.CanActived);
                        }
                        else
                        {
                            _SetTalentState(otherCluster[j].TalentID, HeroTalentState.Locked);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 重置英雄天赋的状态信息
        /// </summary>
        private void _ResetHeroTalentState()
        {
            // Reapplies the initial states over the existing map. Entries for IDs outside the
            // hero's table remain as they were.
            InitHeroTalentState(HeroID);
        }

        /// <summary>
        /// 重置英雄天赋的某项状态
        /// </summary>
        /// <param name="talentId"></param>
        /// <param name="state"></param>
        private void _SetTalentState(int talentId, HeroTalentState state)
        {
            if (mHeroTalentStateDic.ContainsKey(talentId))
            {
                mHeroTalentStateDic[talentId] = state;
            }
            else
            {
                mHeroTalentStateDic.Add(talentId, state);
            }
        }
        #endregion

        #region Private member
        /// <summary>
        /// 初始化英雄天赋的数据状态，这里并使用服务器读取的数据，因为做了地方配表中没有添加的情况，以免服务器读取的数据和本地配表不一致
        /// </summary>
        /// <param name="heroId">Hero identifier.</param>
        public void InitHeroTalentState(int heroId)
        {
            // When the hero has no talent table, the map and IsOwn are left unchanged.
            List<TalentData> list = TSingleton<TalentDataManager>.GetInstance().GetDataListByHeroID(heroId);
            if (list != null)
            {
                bool haveHero = TSingleton<UserData>.GetInstance().CanUseHeroList.Find(find => find.hero_id == heroId) == null ? false : true;
                IsOwn = haveHero;

                for (int j = 0, max = list.Count; j < max; j++)
                {
                    // 如果天赋是第一层不是本系阶位则设置状态为解锁
                    if (list[j].Cluster == TSingleton<TalentDataManager>.GetInstance().MinTalentRank)
                    {
                        // Talents at MinTalentRank are Unlocked only if the hero appears in
                        // CanUseHeroList, and FutureActived otherwise.
                        _SetTalentState(list[j].TalentID, haveHero ? HeroTalentState.Unlocked : HeroTalentState.FutureActived);
                    }
                    else if (list[j].IsOpen)
                    {
                        _SetTalentState(list[j].TalentID, HeroTalentState.FutureActived);
                    }
                    else
                    {
                        _SetTalentState(list[j].TalentID, HeroTalentState.Locked);
                    }
                }
            }
        }
        #endregion //Private member

        #region Private methods
        /// <summary>
        /// 从用户数据中读取已激活的天赋列表
        /// </summary>
        internal void SetActiveTalentListFromUserData()
        {
            // Every heroDic entry with this hero ID replaces the list, so if there are duplicates
            // the last one wins. With no match, the current list is kept.
            for (int i = 0, length = TSingleton<UserData>.GetInstance().heroDic.Count; i < length; i++)
            {
                if (TSingleton<UserData>.GetInstance().heroDic[i].hero_id == HeroID)
                {
                    SetActiveTalentList(TSingleton<UserData>.GetInstance().heroDic[i].ActivedTalentList);
                }
            }
        }

        /// <summary>
        /// 将已激活的天赋列表，添加到本界面中 
        /// </summary>
        /// <param name="list">List.</param>
        internal void SetActiveTalentList(List<int> list)
        {
            // A null list leaves everything unchanged.
            if (null == list) return;

            // Clears only the IDs. States from earlier adds stay until the new adds overwrite
            // them.
            ActivedTalentList.Clear();

            for (int j = 0, max = list.Count; j < max; j++)
            {
                AddActivedTalentID(list[j]);
            }
        }
        #endregion

        /// <summary>
        /// Clears the active list and the state map. The backup list and the stone count are kept.
        /// </summary>
        public void Dispose()
        {
            mActivedTalentList.Clear();
            mHeroTalentStateDic.Clear();
        }
    }
}
