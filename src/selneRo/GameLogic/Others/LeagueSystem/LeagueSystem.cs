/*
 * Singleton entry point that owns the league sub-managers and builds each one lazily on first
 * access through its property. The match manager also loads its XML match table when it is
 * created. Dispose disposes only the managers already built and keeps the fields, so the getters
 * hand back the same disposed objects afterwards instead of new ones.
 */
using selneRo.GameLogic.UILogic;
using static selneRo.GameLogic.UILogic.UILogicEventDefine;
using xGameUtility;
using System;

namespace selneRo.GameLogic.Others.LeagueSystem
{
    public class LeagueSystem : TSingleton<LeagueSystem>, IDisposable
    {

        #region 属性和字段
        private LeagueMatchManager mMatchMgr;
        /// <summary>
        /// On first access this creates the manager and runs InitData, so GetMatchData works on the
        /// first instance obtained here.
        /// </summary>
        public LeagueMatchManager matchMgr
        {
            get
            {
                if (mMatchMgr == null)
                {
                    mMatchMgr = new LeagueMatchManager();
                    mMatchMgr.InitData();
                }
                return mMatchMgr;
            }
        }

        
        private LeagueRankMgr mLeagueRankMgr;
        public LeagueRankMgr leagueRankMgr
        {
            get
            {
                if (mLeagueRankMgr == null)
                {
                    mLeagueRankMgr = new LeagueRankMgr();
                }
                return mLeagueRankMgr;
            }
        }

        private TestLeagueMatch mtestMatch;
        /// <summary>
        /// Created on first access like the others, but Dispose does not touch it.
        /// </summary>
        public TestLeagueMatch testMatch
        {
            get
            {
                //应邀对战测试逻辑
                if (mtestMatch == null)
                {
                    mtestMatch = new TestLeagueMatch();
                }
                return mtestMatch;
            }
        }
        
        private LeagueLuaManager mLuaMgr;
        public LeagueLuaManager luaMgr
        {
            get
            {
                if (mLuaMgr == null)
                {
                    mLuaMgr = new LeagueLuaManager();
                }
                return mLuaMgr;
            }
        }

        private LeagueUserData mUserData;
        /// <summary>
        /// Lazily created per-user league data; the property name is used as it stands by callers.
        /// </summary>
        public LeagueUserData userDate
        {
            get
            {
                if(mUserData == null)
                {
                    mUserData = new LeagueUserData();
                }
                return mUserData;
            }
        }

        #endregion

        #region 生命周期
        /// <summary>
        /// Null checks skip managers that were never accessed, so disposing does not create them.
        /// </summary>
        public void Dispose()
        {
            if(mMatchMgr != null)
            {
                mMatchMgr.Dispose();
            }
            if(mLeagueRankMgr != null)
            {
                mLeagueRankMgr.Dispose();
            }
            if(mLuaMgr != null)
            {
                mLuaMgr.Dispose();
            }
            if(mUserData != null)
            {
                mUserData.Dispose();
            }
        }
        #endregion
    }
}
