/*
 * Carries the rewards sent when teaching finishes. Read builds a fresh list of TeachRewardData
 * from a short count followed by three ints per entry. Invoke passes that list as the argument of
 * the teach-reward UI event.
 */
using System;
using System.Collections.Generic;
using selneRo.GameLogic.UILogic;
using selneRo.Project.Assets.Scripts.DataManager.Error;
using selneRo.Project.Assets.Scripts.RemoteScript;
using xGameUtility;

namespace selneRo.Generic.Assets.Scripts.RemoteScript.Struct.UserDataRev
{
    /// <summary>
    /// Value type for one reward entry, with its fields in the same order they are read from the
    /// wire: item ID, count, time limit.
    /// </summary>
    public struct TeachRewardData
    {
        public int ItemID;
        public int ItemCount;
        public int TimeLimit;

        public TeachRewardData(int itemId, int itemCount, int timeLimit)
        {
            ItemID = itemId;
            ItemCount = itemCount;
            TimeLimit = timeLimit;
        }
    }

    class TeachFinishRewardRev : AutoIReceriver<TeachFinishRewardRev>, IReceriver
    {
        private List<TeachRewardData> rewardList;

        public TeachFinishRewardRev()
        {
        }

        public bool Read(BaseStructRev mRev)
        {
            try
            {
                rewardList = null;
                // Each Read creates a new list, so a list already handed to an earlier UI event is
                // not changed by a later message.
                rewardList = new List<TeachRewardData>();
                // The count is read as a short. A negative value makes the loop run zero times and
                // yields an empty list.
                int count = mRev.ReadShort();
                for (int i = 0; i < count; i++)
                {
                    int id = mRev.ReadInt();
                    int rewardCount = mRev.ReadInt();
                    int time = mRev.ReadInt();
                    TeachRewardData data = new TeachRewardData(id, rewardCount, time);
                    // If a read throws partway through, the partly filled list stays in
                    // rewardList.
                    rewardList.Add(data);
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
            xGameUtility.TSingleton<UILogicManager>.GetInstance().RaiseUIEvent(UILogicEventDefine.EUILogicEvent.UILogicEvent_TeachReward, rewardList);
        }

        public bool ShouldInvoke()
        {
            return true;
        }

    }
}
