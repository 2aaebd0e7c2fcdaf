/*
 * Parses the server's ranking replies and passes the results on to RankDataManager, UserData, the
 * game state manager or the UI event bus. Every receiver works in two steps. Read pulls its fields
 * from the BaseStructRev in a fixed wire order and returns false if any read throws. Invoke then
 * passes on only what Read stored, so Read has to succeed first. ShouldInvoke returns true in
 * every class here.
 */
using System.Collections.Generic;
using selneRo.Project.Assets.Scripts.DataManager;
using selneRo.Project.Assets.Scripts.DataManager.Rank;
using selneRo.Project.Assets.Scripts.RemoteScript;
using selneRo.GameLogic.UILogic;
using static selneRo.GameLogic.UILogic.UILogicEventDefine;
using selneRo.Project.Assets.Scripts.GameStates;
using xGameUtility;

namespace selneRo.Generic.Assets.Scripts.RemoteScript.Struct.RankRev
{
    /// <summary>
    /// Receives the list of characters the player can challenge; Invoke stores the list and then
    /// switches to the rank-challenge game state.
    /// </summary>
    class GetCanChallengeListRev : Project.Assets.Scripts.RemoteScript.AutoIReceriver<GetCanChallengeListRev>
    {
        private int listNo;
        private List<RankData> mList;

        public GetCanChallengeListRev()
        {
        }

        public bool Read(Project.Assets.Scripts.RemoteScript.BaseStructRev mRev)
        {
            // A new list is made on each read, so entries from an earlier reply never carry over.
            mList = new List<RankData>();
            try
            {
                // The entry count is a single byte, so one reply holds at most 255 entries.
                listNo = mRev.ReadByte();
                for (int i = 0; i < listNo; i++)
                {
                    RankData data = new RankData();
                    data.charId = mRev.ReadInt();
                    data.charRank = mRev.ReadInt();

                    // The name has a one-byte length prefix: a length of 5 reads exactly 5 bytes
                    // as the name.
                    byte charNameLen = mRev.ReadByte();
                    data.charName = mRev.ReadFixedString(charNameLen);

                    // After the name come the rank value as an int, the level as a short, then the
                    // states and head id as one byte each.
                    data.charRankValue = mRev.ReadInt();
                    data.charLevel = mRev.ReadShort();
                    data.charStates = mRev.ReadByte();
                    data.charHeadId = mRev.ReadByte();
                    mList.Add(data);
                }
            }
            catch (System.Exception)
            {
                // Any read failure, such as a truncated entry, returns false; entries added before
                // the failure stay in mList.
                return false;
            }

            return true;
        }

        public void Invoke()
        {
            // The list is stored before the state change, so it is already in RankDataManager when
            // ChangeState runs.
            TSingleton<RankDataManager>.GetInstance().UpdateMyChallengeList(mList);
            TSingleton<GameStateMgr>.GetInstance().ChangeState(GameState.GameState_RankChallenge);
            // Drops this receiver's reference to the list; the next Read allocates a new one.
            mList = null;
        }

        public bool ShouldInvoke()
        {
            return true;
        }
    }

    /// <summary>
    /// Receives the player's own standing in one ranking type.
    /// </summary>
    class GetMyRankRev : Project.Assets.Scripts.RemoteScript.AutoIReceriver<GetMyRankRev>
    {
        private int type;
        private RankData mData;

        public GetMyRankRev()
        {
        }

        public bool Read(Project.Assets.Scripts.RemoteScript.BaseStructRev mRev)
        {
            mData = new RankData();
            try
            {
                // Raw int that Invoke casts to RANK_TYPE_ENUM with no range check.
                type = mRev.ReadInt();
                mData.charRank = mRev.ReadInt();
                mData.charRankValue = mRev.ReadInt();
                // RankData fields not on the wire, such as id, name and level, keep their default
                // values.
                mData.rankChangeNo = mRev.ReadInt();
            }
            catch (System.Exception exception)
            {
                Project.Assets.Scripts.RemoteScript.ConnectProtocoolHelper.ReadError(this, exception);
                return false;
            }

            return true;
        }

        public void Invoke()
        {
            TSingleton<RankDataManager>.GetInstance().UpdateMyRank((RANK_TYPE_ENUM)type, mData);
            mData = null;
        }

        public bool ShouldInvoke()
        {
            return true;
        }
    }
    /// <summary>
    /// Receives movement counters and a remaining time for the player's ranking entry.
    /// </summary>
    class GetMyRankXDLRev : Project.Assets.Scripts.RemoteScript.AutoIReceriver<GetMyRankXDLRev>
    {
        private int _curMove;
        private int _maxMove;
        private int _curRemainTime;

        public GetMyRankXDLRev()
        {
        }

        public bool Read(Project.Assets.Scripts.RemoteScript.BaseStructRev mRev)
        {
            try
            {
                // Wire order is max, current, then remaining time, each a short widened to int.
                // Invoke passes them in the reverse order: remaining, current, max.
                _maxMove = mRev.ReadShort();
                _curMove = mRev.ReadShort();
                _curRemainTime = mRev.ReadShort();

            }
            catch (System.Exception exception)
            {
                Project.Assets.Scripts.RemoteScript.ConnectProtocoolHelper.ReadError(this, exception);
                return false;
            }

            return true;
        }

        public void Invoke()
        {
            RankDataManager.GetInstance().OnServerNotifyUpdateMyMovement(_curRemainTime, _curMove, _maxMove);
        }

        public bool ShouldInvoke()
        {
            return true;
        }
    }

    /// <summary>
    /// One reward entry holding an item type byte, an item id and an item count, as read by
    /// GetRankRewardRev.
    /// </summary>
    public class RankRewardArgs
    {
        public byte rewardItemType;

        public int rewardItemID;

        public int itemCount;
    }
    class GetRankRewardRev : Project.Assets.Scripts.RemoteScript.AutoIReceriver<GetRankRewardRev>
    {

        private List<RankRewardArgs> mList;

        public GetRankRewardRev()
        {
        }

        public bool Read(Project.Assets.Scripts.RemoteScript.BaseStructRev mRev)
        {
            mList = new List<RankRewardArgs>();
            try
            {
                // The count is one byte; a count of 0 gives an empty list, which is still raised
                // to the UI.
                byte count = mRev.ReadByte();
                for (int i = 0; i < count; i++)
                {
                    RankRewardArgs data = new RankRewardArgs();
                    data.rewardItemType = mRev.ReadByte();
                    data.rewardItemID = mRev.ReadInt();
                    data.itemCount = mRev.ReadInt();
                    mList.Add(data);
                }
            }
            catch (System.Exception)
            {
                return false;
            }
            return true;
        }

        public void Invoke()
        {
            // The UI event carries the list object itself; setting the field to null below does
            // not affect the handler's reference.
            UILogicManager.GetInstance().RaiseUIEvent(EUILogicEvent.UILogicEvent_GetRankRewardAck, mList);
            mList = null;
        }

        public bool ShouldInvoke()
        {
            return true;
        }
    }
    /// <summary>
    /// Receives one page of a ranking list.
    /// </summary>
    class RankListRev : Project.Assets.Scripts.RemoteScript.AutoIReceriver<RankListRev>
    {

        private int type;
        private int totalNumber;
        private int currentNumber;
        private List<RankData> mList;

        public RankListRev()
        {
        }

        public bool Read(Project.Assets.Scripts.RemoteScript.BaseStructRev mRev)
        {
            mList = new List<RankData>();
            try
            {
                type = mRev.ReadInt();
                // totalNumber is the size of the whole ranking; currentNumber is how many entries
                // follow in this reply.
                totalNumber = mRev.ReadInt();
                currentNumber = mRev.ReadInt();
                // Runs from 1 to currentNumber inclusive, so currentNumber 3 reads three entries
                // and 0 or a negative value reads none.
                for (int i = 1; i <= currentNumber; i++)
                {
                    RankData data = new RankData();
                    data.charId = mRev.ReadInt();
                    data.charRank = mRev.ReadInt();
                    // Names here are a fixed 64-byte field, not length-prefixed as in the
                    // challenge list.
                    data.charName = mRev.ReadFixedString(64);
                    data.charRankValue = mRev.ReadInt();
                    data.rankChangeNo = mRev.ReadInt();
                    mList.Add(data);
                }
            }
            catch (System.Exception exception)
            {
                Project.Assets.Scripts.RemoteScript.ConnectProtocoolHelper.ReadError(this, exception);
                return false;
            }

            return true;
        }

        public void Invoke()
        {
            // A reply with no entries leaves the manager's stored list as it was instead of
            // clearing it.
            if (currentNumber > 0)
            {
                RankDataManager.GetInstance().UpdateList((RANK_TYPE_ENUM)type, mList, totalNumber);
            }
            mList = null;
        }

        public bool ShouldInvoke()
        {
            return true;
        }
    }
    /// <summary>
    /// Receives the player's challenge log.
    /// </summary>
    class RankLogRev : Project.Assets.Scripts.RemoteScript.AutoIReceriver<RankLogRev>
    {
        private int currentNumber;
        /// <summary>
        /// Recreated on every read, so each reply carries only its own entries.
        /// </summary>
        private List<RankLogData> mList = new List<RankLogData>();

        public RankLogRev()
        {
        }

        public bool Read(Project.Assets.Scripts.RemoteScript.BaseStructRev mRev)
        {
            mList = new List<RankLogData>();
            try
            {
                currentNumber = mRev.ReadByte();
                for (int i = 0; i < currentNumber; i++)
                {
                    RankLogData data = new RankLogData();
                    // Only a byte of exactly 1 counts as a win; every other value counts as a
                    // loss.
                    data.bWin = mRev.ReadByte() == 1;
                    data.reWard = mRev.ReadInt();
                    data.iExpReward = mRev.ReadInt();
                    data.iTime = mRev.ReadInt();
                    // Both names use ReadBString, unlike the fixed-length names in the rank
                    // replies.
                    data.atkCharName = mRev.ReadBString();
                    data.defCharName = mRev.ReadBString();
                    mList.Add(data);
                }
            }
            catch (System.Exception exception)
            {
                Project.Assets.Scripts.RemoteScript.ConnectProtocoolHelper.ReadError(this, exception);
                return false;
            }

            return true;
        }

        public void Invoke()
        {
            // With zero entries the manager is not called, so its previous log stays in place.
            if (currentNumber > 0)
            {
                RankDataManager.GetInstance().UpdateMyChallengeLogList(mList);
            }
        }

        public bool ShouldInvoke()
        {
            return true;
        }
    }

    /// <summary>
    /// Receives the time left until the rank reward.
    /// </summary>
    class RankRewardRemainTimeNotify : Project.Assets.Scripts.RemoteScript.AutoIReceriver<RankRewardRemainTimeNotify>
    {
        private uint remainTime;

        public RankRewardRemainTimeNotify()
        {
        }

        public bool Read(Project.Assets.Scripts.RemoteScript.BaseStructRev mRev)
        {
            try
            {
                // Read as an unsigned 32-bit value.
                remainTime = mRev.ReadUnInt();
            }
            catch (System.Exception)
            {
                return false;
            }
            return true;
        }

        public void Invoke()
        {
            // The uint is cast to int; in the default unchecked context, values above int.MaxValue
            // become negative.
            TSingleton<UserData>.GetInstance().UpdateRankRewardRemainTime((int)remainTime);

            // The time is stored before this event and the event payload is null, so handlers have
            // to read the time from UserData.
            UILogicManager.GetInstance().RaiseUIEvent(
                EUILogicEvent.UILogicEvent_RankRewardRemainTimeNotify, null);
        }

        public bool ShouldInvoke()
        {
            return true;
        }
    }
}
