/*
 * Receives a list of talent stone counts and maps each stone to its hero through the battle prop
 * table. It then forwards the hero id and the count to the talent system. Read fills
 * mStoneCountList and Invoke drains it.
 */
using System;
using System.Collections.Generic;
using selneRo.Project.Assets.Scripts.RemoteScript;
using xGameUtility;
using selneRo.GameLogic.UILogic;
using static selneRo.GameLogic.UILogic.UILogicEventDefine;
using selneRo.Project.Assets.Scripts.Prop.GameProp.ConcreteProp;
using selneRo.GameLogic.Others.TalentSystem;
namespace selneRo.Generic.Assets.Scripts.RemoteScript.Struct.TalentRev
{
    class UpdateTalentStoneRev : IReceriver
    {
        private List<TalentStoneCount> mStoneCountList = new List<TalentStoneCount>();
        public bool Read(BaseStructRev mRev)
        {
            try
            {
                // The count is a 16-bit value on the wire, and each entry after it is two ints,
                // stone id then count. For example, a count of 2 means four ints follow.
                int listCount = mRev.ReadShort();
                for (int i = 0; i < listCount; i++)
                {
                    int stoneId = mRev.ReadInt();
                    int count = mRev.ReadInt();

                    TalentStoneCount stoneInfo = new TalentStoneCount(stoneId, count);
                    mStoneCountList.Add(stoneInfo);
                }
            }
            catch (Exception e)
            {
                ConnectProtocoolHelper.ReadError(this, e);
                return false;
            }
            return true;
        }

        public void Invoke()
        {
            int count = mStoneCountList.Count;
            for (int i = 0; i < count; i++)
            {
                TalentStoneCount stoneInfo = mStoneCountList[i];
                // Entries with a stone id of zero or below are skipped, and so are ids that have
                // no battle prop entry.
                if (stoneInfo.TalentStoneID > 0)
                {
                    int propId = stoneInfo.TalentStoneID;
                    BattleProp mBattleData = TSingleton<BattlePropManager>.GetInstance().GetData(propId);
                    if (mBattleData != null)
                    {
                        // The stone id is used as a prop id, and the prop's UserHero field names
                        // the hero whose talent info is updated.
                        int heroId = mBattleData.UserHero;
                        TSingleton<TalentSystem>.GetInstance().OnServerNotifyUpdatePlayerTalentInfo(heroId, stoneInfo.Count);
                    }
                }
            }
            // Read appends without clearing, so this Clear keeps the next message from replaying
            // these entries.
            mStoneCountList.Clear();
        }

        public bool ShouldInvoke()
        {
            return true;
        }
    }
}
