/*
 * Tracks how many enemy heroes one hero kills, for battle notices. Create returns a listener only
 * when the hero exists. AddKillHeroListener then subscribes OnKillHero to that hero's KillHeroNum
 * statistic, and RemoveKillHeroListener unsubscribes it using the same instance id. The first
 * positive kill total seeds the kill time and both counters at 1. Each later kill adds to the
 * no-death count and passes through UpdateKillCountInTime, which compares battle-clock times
 * against a window read from a global parameter at construction.
 */
using UnityEngine;
using UnityEngine.Events;
using selneRo.Project.Assets.Scripts.DataManager;
using selneRo.Project.Assets.Scripts.LevelScript.LevelConfig;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
using BattleStatistic = selneRo.Project.Assets.Scripts.LevelScript.LevelConfig.PlayerStatics;

namespace selneRo.GameLogic.Others.BattleNoticeSystem
{
    /// <summary>
    /// 英雄杀死敌方英雄的数量变换监听器
    /// </summary>
    public class HeroKillNumListener
    {
        private float mPreKillHeroTime; //前一次杀死英雄的时间
        private float mCurKillHeroTime; //当前击杀英雄时间
        /// <summary>
        /// Stays true until the first positive kill total arrives, so the first kill seeds state
        /// instead of counting as a follow-up.
        /// </summary>
        private bool mInitKill = true;
        /// <summary>
        /// The 30 is always replaced in InitData, because the global-parameter lookup assigns this
        /// field through an out argument.
        /// </summary>
        private int mDoubleKillTime = 30;

        /// <summary>
        /// Does not check that the hero exists; heroTeamID stays 0 if InitData cannot find it.
        /// </summary>
        public HeroKillNumListener(int heroInsId)
        {
            this.heroInstanceID = heroInsId;
            InitData();
        }

        public int heroInstanceID
        {
            get;
            private set;
        }

        public int heroTeamID
        {
            get;
            private set;
        }

        public int deadInstanceID
        { 
            get;
            set; 
        }

        public int killCountInTime
        {
            get;
            set;
        }

        public int killCountNoDead
        {
            get;
            set;
        }

        /// <summary>
        /// Returns null when no character has this instance id, so callers must check before adding
        /// listeners.
        /// </summary>
        public static HeroKillNumListener Create(int heroInsId)
        {
            DynamicCharactor heroActor = DynamicCharactorMgr.GetInstance().FindCharactor(heroInsId);
            if (heroActor != null)
            {
                return new HeroKillNumListener(heroInsId);
            }

            return null; 
        }

        //添加击杀英雄数量监听器
        public void AddKillHeroListener()
        {
            BattleStatistic battleStat = LevelInfoManager.GetInstance().GetPlayerStatics(heroInstanceID);
            battleStat.KillHeroNum.AddListener(OnKillHero);
        }

        //移除击杀英雄数量监听器
        public void RemoveKillHeroListener()
        {
            BattleStatistic battleStat = LevelInfoManager.GetInstance().GetPlayerStatics(heroInstanceID);
            battleStat.KillHeroNum.RemoveListener(OnKillHero);
        }

        void InitData()
        {
            LevelInfoManager.GetInstance().GetGloableParam(GlobalDefine.LUA_PARAM_DOUBLE_KILL_INTERVAL_TIMS, out mDoubleKillTime);

            var hero = DynamicCharactorMgr.GetInstance().FindCharactor(heroInstanceID);
            if (hero != null)
            {
                heroTeamID = hero.TeamID;
            }
        }

        /// <summary>
        /// Only a positive new total counts as a kill; a total of 0 changes nothing.
        /// </summary>
        void OnKillHero(int iCur, int iLast)
        {
            if (iCur > 0)
            {
                // The first kill starts both counts at 1 rather than incrementing them from 0.
                if (mInitKill)
                {
                    InitFirstKillData();
                    mInitKill = false;
                }
                else
                {
                    ++killCountNoDead;
                    UpdateKillCountInTime();
                }
            }
        }

        void InitFirstKillData()
        {
            // Times are taken from the level's integer battle clock and stored as floats.
            mPreKillHeroTime = LevelInfoManager.GetInstance().m_BattleTime.ValueInt;
            mCurKillHeroTime = mPreKillHeroTime;
            killCountInTime = 1;
            killCountNoDead = 1;    
        }

        void UpdateKillCountInTime()
        {
            // The previous current time becomes the previous time, so the two latest kills can be
            // compared.
            mPreKillHeroTime = mCurKillHeroTime;
            mCurKillHeroTime = LevelInfoManager.GetInstance().m_BattleTime.ValueInt;

            // A count set to 0 through the public setter restarts at 1 on the next kill, without
            // any window check.
            if (killCountInTime == 0)
            {
                killCountInTime += 1;
            }
            else if (-(mCurKillHeroTime - mPreKillHeroTime) < GetIntervalTimeOfKillHeroInTime(this.killCountInTime+1))
            {
                killCountInTime += 1;
            }
            else
            {
                killCountInTime = 1;
            }
        }

        /// <summary>
        /// A count of 2 gets the configured double-kill window, while 1 and every other count get
        /// 0; for example, 3 returns 0.
        /// </summary>
        public int GetIntervalTimeOfKillHeroInTime(int killCount)
        {
            switch (killCount)
            {
                case 1:
                    return 0;
                case 2:
                    return mDoubleKillTime;
                default:
                    return 0;
            }
        }

    }
}
