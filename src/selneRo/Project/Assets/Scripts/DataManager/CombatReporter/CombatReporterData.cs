/*
 * Collects the outcome of one combat so it can travel as event data: a table of integer counters,
 * battle end and drop reward tables, reward amounts, MVP ids and the winning camp. The constructor
 * seeds the counter table, and the counter methods then work only on those keys plus any added
 * later. The winning camp is found in two steps: character to team through the remote combat data
 * manager, then team to camp through the level info manager.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
using xGameUtility;
using selneRo.Project.Assets.Scripts.DataManager.Combat;
using selneRo.Project.Assets.Scripts.LevelScript.LevelConfig;

namespace selneRo.Project.Assets.Scripts.DataManager.CombatReporter
{
    public class CombatReporterData : EventArgs
    {
        /// <summary>
        /// Counter keys: the highest combo.
        /// </summary>
        public static class DataKey
        {
            public const int k_Combo = (int)COMBAT_REPORTER_DATA_ENM.MAX_COMBO;
        }

        private Dictionary<int, int> mValue = new Dictionary<int, int>();
        private Dictionary<int, BattleEndData> mDicBattleEndData = new Dictionary<int, BattleEndData>();
        private Dictionary<int, int> mDicDropRewardData = new Dictionary<int, int>();

        public CombatReporterData(int id)
        {
            // Seeds 26 counters at zero: eleven keys from 1 to 11 and fifteen from 1001 to 1015.
            // The insertion order differs from numeric order, but lookups by key do not depend on
            // it.
            combat_id = id;
            AddValue(3, 0);
            AddValue(2, 0);
            AddValue(1, 0);
            AddValue(5, 0);
            AddValue(4, 0);
            AddValue(6, 0);
            AddValue(7, 0);
            AddValue(8, 0);
            AddValue(9, 0);
            AddValue(10, 0);
            AddValue(11, 0);

            AddValue(1003, 0);
            AddValue(1001, 0);
            AddValue(1002, 0);
            AddValue(1004, 0);
            AddValue(1005, 0);
            AddValue(1006, 0);
            AddValue(1007, 0);
            AddValue(1008, 0);
            AddValue(1009, 0);
            AddValue(1010, 0);
            AddValue(1011, 0);
            AddValue(1012, 0);
            AddValue(1013, 0);
            AddValue(1014, 0);
            AddValue(1015, 0);
        }
        public int GetValue(int type)
        {
            // Unknown keys read as 0, so a missing counter and a zero counter look the same to
            // callers.
            if (mValue.ContainsKey(type))
                return mValue[type];
            else
                return 0;
        }
        public bool AddValue(int type, int Initvalue)
        {
            // An existing key is left untouched and false is returned, so AddValue never resets a
            // counter that already holds a value.
            if (mValue.ContainsKey(type))
                return false;
            else
                mValue.Add(type, Initvalue);

            return true;
        }
        public void ModifyValue(int type, TCalulatorI1 modifier)
        {
            // The delegate gets the current value and its result replaces it, so v => v + 1 turns
            // 4 into 5. For a key that was never added, nothing happens and no entry is created.
            if (mValue.ContainsKey(type))
            {
                mValue[type] = modifier(mValue[type]);
            }
        }

        public int combat_id { get; private set; }

        public int Stars { get; set; }
        public int DefendCount { get; set; }
        public int NoPowerCoinCount { get; internal set; }
        public int FirstWinCoinCount { get; internal set; }
        public int PromiseFirstWinCoinCount { get; internal set; }
        public bool IsIdle { get; internal set; }

        public bool IsDouble { get; internal set; }

        public bool isCorpsTeam { get; internal set; }

        public float coinTimes { get; internal set; }

        public float activityAwardTimes { get; internal set; }
        public CampType winCamp { get; internal set; }

        internal void SetWinCampByCharID(int charId)
        {
            int winTeamID = CombatDataRemoteManager.GetInstance().GetTeamIDByCharID(charId);
            SetWinCampByTeamID(winTeamID);
            DevDebug.Log("Win Team ID ....=" + winTeamID);
        }

        internal void SetWinCampByTeamID(int teamId)
        {
            TeamStatics ts;
            // If no team statistics exist for the id, winCamp keeps its previous value, which is
            // the enum default if it was never set.
            if (LevelInfoManager.GetInstance().GetTeamStatics(teamId, out ts))
            {
                winCamp = ts.TeamCamp;
            }
            DevDebug.Log(" winCamp ....=" + winCamp);
        }

        public Dictionary<int, BattleEndData> DicBattleEndData
        {
            get
            {
                return mDicBattleEndData;
            }
            set
            {
                // Entries are copied into the existing dictionary instead of replacing it, so a
                // reference taken earlier from the getter sees the new contents. A null value
                // throws in the foreach after Clear has already emptied the dictionary.
                mDicBattleEndData.Clear();
                foreach (KeyValuePair<int, BattleEndData> item in value)
                {
                    mDicBattleEndData.Add(item.Key, item.Value);
                }
            }
        }

        public Dictionary<int, int> DropRewardDataDic
        {
            get
            {
                return mDicDropRewardData;
            }
            set
            {
                // Copies in place the same way as DicBattleEndData, so earlier references from the
                // getter stay live.
                mDicDropRewardData.Clear();
                foreach (KeyValuePair<int, int> item in value)
                {
                    mDicDropRewardData.Add(item.Key, item.Value);
                }
            }
        }
        

        public int MVPCharID { get; internal set; }
        public int LoseMVPCharID { get; internal set; }
        public int MVPCoinAward { get; internal set; }
        public int HeroExp { get; internal set; }

        public bool isShowInLeague { get; set; }

        public PraiseType GetPlayerPraise(int charId)
        {
            
           PraiseType real = PraiseType.None;

           // Only MVPCharID is compared; every other id, LoseMVPCharID included, gets None.
           if (charId == MVPCharID)
           {
               real = PraiseType.MVP;
           }
           else
           {
               real = PraiseType.None;
           }
           return real;
        }
    }
}
