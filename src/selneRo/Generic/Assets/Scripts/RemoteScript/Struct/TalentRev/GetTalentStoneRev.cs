/*
 * Receives talent stone totals as a short count of id/count pairs and turns each pair into a
 * HeroTalentInfo for the talent system. Read appends the pairs to a list field. Invoke resolves
 * each stone id through the battle prop table to its hero, reports the total for that hero, and
 * then empties the list. Because Read appends instead of replacing, the Invoke after each Read is
 * what keeps old pairs from being sent again.
 */
using System;
using System.Collections.Generic;
using selneRo.Project.Assets.Scripts.RemoteScript;
using selneRo.GameLogic.Others.TalentSystem;
using xGameUtility;

namespace selneRo.Generic.Assets.Scripts.RemoteScript.Struct.TalentRev
{
    /// <summary>
    /// Pairs a stone id with the total number held of it.
    /// </summary>
    public struct TalentStoneCount
    {
        public int TalentStoneID;
        public int Count;

        public TalentStoneCount(int stoneId, int count)
        {
            TalentStoneID = stoneId;
            Count = count;
        }
    }
    
    class GetTalentStoneRev : IReceriver
    {
        List<TalentStoneCount> mStoneCountList = new List<TalentStoneCount>();

        public GetTalentStoneRev() { }

        public bool Read(selneRo.Project.Assets.Scripts.RemoteScript.BaseStructRev mRev)
        {
            try
            {
                int stoneEntryCount = mRev.ReadShort();
                for (int i = 0; i < stoneEntryCount; i++ )
                {
                    int stoneId = mRev.ReadInt();
                    int count = mRev.ReadInt();
                    TalentStoneCount stoneCount = new TalentStoneCount(stoneId, count);
                    mStoneCountList.Add(stoneCount);
                }
            }catch(Exception ex)
            {
                ConnectProtocoolHelper.ReadError(this,ex);
                return false;
            }

            return true;
        }

        public void Invoke()
        {
            int len = mStoneCountList.Count;
            for (int i = 0; i < len; i++ )
            {
                TalentStoneCount count = mStoneCountList[i];
                // Ids of 0 or below are skipped, and so are ids with no battle prop entry.
                if (count.TalentStoneID > 0)
                {
			        int battlePropId = count.TalentStoneID;

                    global::selneRo.Project.Assets.Scripts.Prop.GameProp.ConcreteProp.BattleProp battleProp = TSingleton<global::selneRo.Project.Assets.Scripts.Prop.GameProp.ConcreteProp.BattlePropManager>.GetInstance().GetData(battlePropId);
                    if (battleProp != null)
                    {
                        int userHeroId = battleProp.UserHero;
                        // A new HeroTalentInfo is built for each entry from the hero id, with the
                        // stone total set on it.
                        HeroTalentInfo talentInfo = new HeroTalentInfo(userHeroId);
                        talentInfo.TalentStoneTotalCount = count.Count;//服务器下发的是该魂spirit的总个数

						TSingleton<TalentSystem>.GetInstance().OnServerNotifyGetPlayerTalentInfo(userHeroId, talentInfo);
                    }
                }
		    }

            mStoneCountList.Clear();
        }

        public bool ShouldInvoke()
        {
            return true;
        }
    }
}
