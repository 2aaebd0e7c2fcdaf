/*
 * Counts one hero's kills in a row and raises a double-kill battle notice. KillHeroTimes
 * subscribes _OnChangedKillHeroNum to the KillHeroNum statistic for this hero's instance ID in
 * LevelInfoManager, and RemoveListener detaches it again. Each positive change adds one to
 * IncessantKillHeroNum, which keeps PreContinueKillHeroNum one lower, and stamps the battle time.
 * The second kill compares its time gap with DoubleKill_IntervalTime and, in PVE combat only,
 * sends the notice through BattleNoticeEventManager.
 */
using UnityEngine;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
using selneRo.Project.Assets.Scripts.LevelScript.LevelConfig;
using selneRo.Project.Assets.Scripts.DataManager;
using selneRo.GameLogic.Others.BattleNoticeSystem;
using selneRo.Project.Assets.Scripts.DataManager.Combat;
using xGameUtility;

namespace selneRo.GameLogic.UILogic.BattleLogic
{
    public class KillHeroTimesListener
    {
        #region private variable
        int _heroInstanceID = 0;
        int _iPreContinueKillHeroNum = 0;

        /// <summary>
        /// False until the first counted kill; after that, each kill is timed against the one
        /// before it.
        /// </summary>
        bool b_start = false;

        /// <summary>
        /// Double-kill window, 30 by default; _Init can replace it with a global Lua parameter.
        /// </summary>
        float DoubleKill_IntervalTime = 30.0f;
        float CurrentKillHeroTime = 0.0f;
        float PreKillHeroTime = 0.0f;
        #endregion

        #region public variable
        public int DeadHeroInstanceID
        {
            get;
            set;
        }

        public int AttackTeamID
        {
            get;
            set;
        }

        private int i_EndlessKillCount = 0;

        //记录前几次连杀
        public int PreContinueKillHeroNum
        {
            get { return _iPreContinueKillHeroNum; }
            set { _iPreContinueKillHeroNum = value; }
        }

        //无间杀人数-无间杀人数-无间杀人数-无间杀人数-无间杀人数-无间杀人数-无间杀人数-无间杀人数
        public int EndlessKillNum
        {
            get { return i_EndlessKillCount; }
            set { i_EndlessKillCount = value;}
        }

        //连续杀人数-连续杀人数-连续杀人数-连续杀人数-连续杀人数-连续杀人数-连续杀人数-连续杀人数
        int _iIncessantKillHeroNum = 0;
        /// <summary>
        /// Kills counted so far. The setter keeps PreContinueKillHeroNum one lower, so setting 3
        /// makes it 2, while a value below 1 leaves it as it was.
        /// </summary>
        public int IncessantKillHeroNum
        {
            get { return _iIncessantKillHeroNum; }
            set
            {
                _iIncessantKillHeroNum = value;

                if (_iIncessantKillHeroNum >= 1)
                {
                    _iPreContinueKillHeroNum = _iIncessantKillHeroNum - 1;
                }
            }
        }

        #endregion
        public KillHeroTimesListener(int iHeroInstanceID)
        {
            _heroInstanceID = iHeroInstanceID;
        }

        public void KillHeroTimes()
        {
            // Nothing is counted until this runs; RemoveListener detaches the same handler from
            // the same statistic.
            TSingleton<LevelInfoManager>.GetInstance().GetPlayerStatics(this._heroInstanceID).KillHeroNum.AddListener(this._OnChangedKillHeroNum);
        }

        public static KillHeroTimesListener Create(int iInstanceID)
        {
            // Returns null when DynamicCharactorMgr has no charactor with this instance ID, so
            // callers must check the result before calling KillHeroTimes.
            DynamicCharactor aCharactor = DynamicCharactorMgr.GetInstance().FindCharactor(iInstanceID);

            if (aCharactor != null)
            {
                return new KillHeroTimesListener(iInstanceID);
            }

            return null;
        }

        public void RemoveListener()
        {
            TSingleton<LevelInfoManager>.GetInstance().GetPlayerStatics(this._heroInstanceID).KillHeroNum.RemoveListener(this._OnChangedKillHeroNum);
        }

        #region 私有成员
        void _Init()
        {
            int gDoubleKillInterval = 0;

            // If the lookup fails, the 30 default stays; a found integer is stored as a float.
            if (TSingleton<LevelInfoManager>.GetInstance().GetGloableParam(GlobalDefine.LUA_PARAM_DOUBLE_KILL_INTERVAL_TIMS, out gDoubleKillInterval))
            {
                DoubleKill_IntervalTime = gDoubleKillInterval;
            }
        }

        void _OnChangedKillHeroNum(int iCur,int iLast)
        {
            // Only a positive new total counts as a kill; a zero or negative value changes
            // nothing.
            if(iCur > 0)
            {
                this.IncessantKillHeroNum = this.IncessantKillHeroNum + 1;

                if(!b_start)
                {
                    i_EndlessKillCount++;
                    this.CurrentKillHeroTime = TSingleton<LevelInfoManager>.GetInstance().m_BattleTime.Value;
                    b_start = true;
                }
                else
                {
                    
                    // Shifting the previous stamp before reading the clock keeps the times of the
                    // last two kills.
                    this.PreKillHeroTime = this.CurrentKillHeroTime;
                    this.CurrentKillHeroTime = TSingleton<LevelInfoManager>.GetInstance().m_BattleTime.Value;
                    // Only the second kill of a run is timed. Once the run reaches 2, every later
                    // kill just adds one with no time check.
                    if (i_EndlessKillCount == 1)
                    {
                        // The gap is taken as Pre minus Current. With Pre 100 and Current 85 it is
                        // 15, which is under the 30 default, so the run becomes 2.
                        if (-(this.CurrentKillHeroTime - this.PreKillHeroTime) < this._GetContinusouKillTime(i_EndlessKillCount))
                        {
                            i_EndlessKillCount++;

                            if (TSingleton<CombatDataRemoteManager>.GetInstance().comBatModel == CombatModel.PVE)
                            {
                                // The fourth argument is the main hero master ID when this hero is
                                // someone else, and the enemy hero instance ID when this hero is
                                // the main hero master.
                                BNoticeEventArgs eventArgs = new BNoticeEventArgs(BattleNoticeDefine.MainNoticeID.KillHero,
                                    BattleNoticeDefine.SubNoticeID.DoubleKill,
                                    this._heroInstanceID,
                                    this._heroInstanceID != TSingleton<LevelInfoManager>.GetInstance().GetMainHeroMasterID() ? TSingleton<LevelInfoManager>.GetInstance().GetMainHeroMasterID() : TSingleton<LevelInfoManager>.GetInstance().GetEnemyHeroInstanceID(),
                                    this.AttackTeamID);
                                TSingleton<BattleNoticeEventManager>.GetInstance().RaiseEvent(BattleNoticeEventDefine.BNoticeEvent.BNE_KILL_HERO, eventArgs);
                            }
                        }
                        else
                        {
                            // The kill was too slow, so it starts a new run of one, and its time
                            // becomes the base for the next check.
                            i_EndlessKillCount = 1;
                        }

                    }
                    else
                    {
                        i_EndlessKillCount++;
                    }
                }
            }
        }

        /// <summary>
        /// Gives the window for a run length: DoubleKill_IntervalTime for 1, and 0 for any other
        /// value, including zero or negatives.
        /// </summary>
        float _GetContinusouKillTime( int iContinueKillCount)
        {
            float retTime = 0.0f;
            
            if (iContinueKillCount > 0)
            {
                switch (iContinueKillCount)
                {
                    case 1:
                        retTime = DoubleKill_IntervalTime;
                        break;
                    default:
                        retTime = 0.0f;
                        break;
                }
            }

            return retTime;
        }
        #endregion
    }
}
