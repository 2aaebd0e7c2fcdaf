/*
 * Singleton that holds the shared state of the ban and select phase: a state manager, the ban and
 * select operation managers, the per-player selection table, the global ban list, per-team ban
 * lists and the final countdown. Init resets every part and must run before use, because
 * BanPlayerSelectInfo.Init builds the player table from the current combat data.
 */
using System.Collections.Generic;
using xGameUtility;
using System;
using selneRo.Project.Assets.Scripts.DataManager;
using selneRo.GameLogic.GameHallLogic.Utility;


namespace selneRo.GameLogic.GameHallLogic.SelectHero
{
	public class BanSelHeroModel : TSingleton<BanSelHeroModel>, IDisposable
	{
		BanModeStateMgr mBanModeStateMgr = new BanModeStateMgr();
		BanOperationMgr mBanOpMgr = new BanOperationMgr();
        SelOperationMgr mSelOpMgr = new SelOperationMgr();
        BanPlayerSelectInfo mPlayerSelectInfo = new BanPlayerSelectInfo();
		NotifiableList<int> mAllBanList = new NotifiableList<int>();
        /// <summary>
        /// Both countdown values start at 10; UpdateFinalCountdownTime sets them together, and
        /// FinalLastTime can also be changed on its own through its setter.
        /// </summary>
        int mFinalCountdownTime = 10;
        int mFinalLastTime = 10;

	    Dictionary<int, List<int>> mTeamBanDic = new Dictionary<int, List<int>>();
        public NotifiableList<int> AllBanList { get { return mAllBanList; } }
        public Dictionary<int, List<int>> TeamBanDic { get { return mTeamBanDic; } }

        public int FinalCountdownTime 
        {
            get { return mFinalCountdownTime; }
        }

        public int FinalLastTime
        {
            get { return mFinalLastTime; }
            set { mFinalLastTime = value; }
        }

		public void Dispose()
		{}

		public  void Init()
		{
			mBanModeStateMgr.Init();
			mBanOpMgr.Reset();
		    mSelOpMgr.Reset();
            mPlayerSelectInfo.Init();
			mAllBanList.Clear();
            mTeamBanDic.Clear();
		}

		public BanModeStateMgr GetStateMgr()
		{
			return mBanModeStateMgr;
		}

		public BanOperationMgr GetBanOpMgr()
		{
			return mBanOpMgr;
		}

        public SelOperationMgr GetSelOpMgr()
        {
            return mSelOpMgr;
        }

        public BanPlayerSelectInfo GetSelectInfo()
        {
            return mPlayerSelectInfo;
        }

		/// <summary>
		/// A null list is ignored, leaving the previous ban list in place.
		/// </summary>
		public void UpdateBanList(List<int> banList)
		{
            if (banList == null)
            {
                return;
            }
			mAllBanList.UpdateList(banList);
		}

        public void UpdateFinalCountdownTime(int time)
        {
            mFinalCountdownTime = time;
            mFinalLastTime = time;
        }

		public void Update()
		{
			
		}

        /// <summary>
        /// The dictionary stores the caller's list itself, so later changes to that list show
        /// through GetTeamBanList; a null list leaves any existing entry unchanged.
        /// </summary>
        public void UpdateTeamBanList(int teamId, List<int> list)
        { 
            if (list == null)
            {
                return;
            }
            if (mTeamBanDic.ContainsKey(teamId))
            {
                mTeamBanDic[teamId] = list;
            }
            else
            {
                mTeamBanDic.Add(teamId, list);
            }
        }

        /// <summary>
        /// Returns null for a team with no entry, including every team after Init.
        /// </summary>
        public List<int> GetTeamBanList(int teamId)
        {
            if (mTeamBanDic.ContainsKey(teamId))
            {
                return mTeamBanDic[teamId];
            }
            return null;
        }
	}
}
