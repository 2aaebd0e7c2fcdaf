/*
 * Keeps the hero-select state for ten seats, five friendly and five enemy: which player sits in
 * each seat, the hero picked there, whether it is confirmed, and, in ban mode, a pick share. Reset
 * empties every seat, puts the local user in friendly seat 0, and in PVE confirms enemy seat 0.
 * Server updates seat a player in the first empty seat of their team the first time their char id
 * appears, then store that player's pick or confirm state. The user-listener helpers attach to the
 * user's seat, so they only take effect once Reset has seated the user.
 */
using System.Collections.Generic;
using UnityEngine.Events;
using selneRo.GameLogic.UILogic;
using selneRo.Project.Assets.Scripts.DataManager;
using selneRo.Project.Assets.Scripts.DataManager.Combat;
using selneRo.Utility;
using xGameUtility;

namespace selneRo.GameLogic.GameHallLogic.SelectHero
{
    public class PlayerSelectInfoMgr
    {
        /// <summary>
        /// Builds ten seats, alternating friendly and enemy positions 0 to 4. Seats are never
        /// removed afterwards, and Reset only clears what they hold.
        /// </summary>
        public PlayerSelectInfoMgr()
        {
            for (int i = 0; i < TeamPlayerMaxNum; i++)
            {
                _AddSeatInfo(TeamType.FriendTeam , i);
                _AddSeatInfo(TeamType.EnemyTeam , i);
            }
        }

        /// <summary>
        /// Becomes true only after a PVE confirm or PVP all-confirm notification from the server,
        /// and Reset sets it back to false.
        /// </summary>
        public bool IsAllPlayerConfirmHero { get; private set; }

        /// <summary>
        /// Order matters here. Clearing empties every seat, including the user's, so
        /// _AddSelfPlayerInfo can put the user back in friendly seat 0. The PVE step then confirms
        /// enemy seat 0 without seating any player there.
        /// </summary>
        public void Reset()
        {
            ClearAllInfo();
            _AddSelfPlayerInfo();

            // 如果是PVE的话,需要将电脑设置为已确认
            if (TSingleton<CombatDataRemoteManager>.GetInstance().comBatModel ==
                CombatModel.PVE)
            {
                SetSeatConfirmState(TeamType.EnemyTeam , 0 , true);
            }
            IsAllPlayerConfirmHero = false;
        }

        /// <summary>
        /// Returns null for a position outside 0 to 4.
        /// </summary>
        public SeatInfo GetSeatInfo(TeamType teamType , int seatPosition)
        {
            return mSeatList.Find(
                (seat) =>
                {
                    return seat.teamType == teamType && seat.SeatPosition == seatPosition;
                });
        }

        /// <summary>
        /// Matches only friendly seats that hold a player other than the local user, so a hero the
        /// user picked himself returns false.
        /// </summary>
        public bool IsPartnerSelectHero(int heroRoleID)
        {
            SeatInfo curInfo = mSeatList.Find(
                (seat) =>
                {
                    return seat.teamType == TeamType.FriendTeam
                           && seat.PlayerInfo != null
                           && seat.PlayerInfo.PlayerCharID != TSingleton<UserData>.GetInstance().charId
                           && seat.SelectHeroID.Value == heroRoleID;
                });
            return curInfo != null;
        }

        /// <summary>
        /// Unlike IsPartnerSelectHero, this does not skip the user's own seat or require a seated
        /// player; any confirmed friendly seat holding that hero matches.
        /// </summary>
        public bool IsPartnerSelectAndConfirmHero(int heroRoleID)
        {
            SeatInfo curInfo = mSeatList.Find(
                (seat) =>
                {
                    return seat.SelectHeroID.Value == heroRoleID
                           && seat.teamType == TeamType.FriendTeam
                           && seat.ConfirmState.Value;
                });
            return curInfo != null;
        }

        /// <summary>
        /// Matches the local user's char id across both teams and returns null when the user has no
        /// seat, for example before Reset.
        /// </summary>
        public SeatInfo GetUserSeatInfo()
        {
            if (mSeatList != null)
            {
                for (int i = 0; i < mSeatList.Count; i++)
                {
                    if (mSeatList[i].PlayerInfo != null &&
                        mSeatList[i].PlayerInfo.PlayerCharID == TSingleton<UserData>.GetInstance().charId)
                    {
                        return mSeatList[i];
                    }
                }

                return null;
            }
            return null;
        }

        /// <summary>
        /// A result of 0 means either that the user has no seat or that nothing is picked, because
        /// cleared seats hold 0.
        /// </summary>
        public int GetUserSelectHeroId()
        {
            var seat = GetUserSeatInfo();
            if (seat != null)
            {
                return seat.SelectHeroID.Value;
            }
            return 0;
        }

        /// <summary>
        /// Binds to the user's seat as it is at call time. If the user has no seat yet, the
        /// listener is dropped. Once added, it stays on that seat object, which survives Reset
        /// because seats are reused.
        /// </summary>
        public void AddUserSelectHeroListener(UnityAction<int , int> listener)
        {
            if (listener == null)
            {
                return;
            }

            var seat = GetUserSeatInfo();
            if (seat != null)
            {
                seat.SelectHeroID.AddListener(listener);
            }
        }

        public void RemoveUserSelectHeroListener(UnityAction<int , int> listener)
        {
            if (listener == null)
            {
                return;
            }

            var seat = GetUserSeatInfo();
            if (seat != null)
            {
                seat.SelectHeroID.RemoveListener(listener);
            }
        }

        #region ServerDataUpdate
        /// <summary>
        /// Confirms only the local user's seat, which _AddPlayer finds because the user is already
        /// seated, and then sets the all-confirmed flag.
        /// </summary>
        internal void OnServerNotifyPveConfirmHero()
        {
            SetPlayerConfirmState(TeamType.FriendTeam, TSingleton<UserData>.GetInstance().charId, true);
            IsAllPlayerConfirmHero = true;
        }

        internal void OnServerNotifyPvpAllConfirm()
        {
            _SetAllPlayerConfirm();
            IsAllPlayerConfirmHero = true;
        }

        /// <summary>
        /// Marks every seat as confirmed, including empty ones.
        /// </summary>
        private void _SetAllPlayerConfirm()
        {
            for (int i = 0; i < mSeatList.Count; i++)
            {
                mSeatList[i].SetConfirmState(true);
            }
        }
    
        /// <summary>
        /// A new charId is seated in the first empty friendly seat. If that id already sits on the
        /// enemy team, or all friendly seats are taken, the update is dropped. SetSelectHero may
        /// ignore the pick after confirmation outside ban mode, but the UI event is still raised
        /// with selectHero.
        /// </summary>
        internal void SetFriendPlayerSelectInfo(int charId , int selectHero)
        {
            PlayerInfo curPlayer = _AddPlayer(TeamType.FriendTeam , charId);
            if (curPlayer == null)
            {
                return;
            }
            
            SeatInfo curSeat = _FindPlayerSeat(curPlayer.PlayerCharID);
            if (curSeat == null)
            {
                return;
            }
            
            curSeat.SetSelectHero(selectHero);
            // Percentages are recomputed only in ban mode, and only after the pick is stored, so
            // the new hero is counted.
            if (TSingleton<CombatDataRemoteManager>.GetInstance().MapMode == CombatMapMode.BanHero)
            {
                UpdateSeatPercent();
            }
            TSingleton<UILogicManager>.GetInstance()
            .RaiseUIEvent(UILogicEventDefine.EUILogicEvent.UILogicEvent_NotifyPartnerSelectHero , selectHero);
        }

        /// <summary>
        /// Uses the same seating rule as SetFriendPlayerSelectInfo, so an unknown charId is seated
        /// in its team's first empty seat before its confirm state is set.
        /// </summary>
        internal void SetPlayerConfirmState(TeamType teamType, int charId , bool confirmState)
        {
            PlayerInfo curPlayer = _AddPlayer(teamType , charId);
            if (curPlayer == null)
            {
                return;
            }
            
            SeatInfo curSeat = _FindPlayerSeat(curPlayer.PlayerCharID);
            if (curSeat == null)
            {
                return;
            }
            curSeat.SetConfirmState(confirmState);
        }

        /// <summary>
        /// Finds a seat by position without needing a player, which is how Reset confirms the
        /// computer's enemy seat in PVE.
        /// </summary>
        internal void SetSeatConfirmState(TeamType teamType , int seatPosition, bool confirmState)
        {
            SeatInfo curSeat = mSeatList.Find(slot =>
            {
                return slot.teamType == teamType && slot.SeatPosition == seatPosition;
            });

            if (curSeat == null)
            {
                return;
            }
            curSeat.SetConfirmState(confirmState);
        }
        #endregion


        #region 内部数据操作
        /// <summary>
        /// The seat is found by team and position, not by being empty, so any player already there
        /// is replaced.
        /// </summary>
        private void _AddSelfPlayerInfo()
        {
            // 自己永远都处于第一个座位
            int selfSeatPosition = 0;
            SeatInfo curSeat = mSeatList.Find(slot =>
            {
                return slot.teamType == TeamType.FriendTeam
                 && slot.SeatPosition == selfSeatPosition;
            });

            if (curSeat != null)
            {
                PlayerInfo self = new PlayerInfo(TSingleton<UserData>.GetInstance().charId , TeamType.FriendTeam);
                curSeat.AddPlayer(self);
            }
        }
    
        /// <summary>
        /// Has four outcomes. A known player on the same team is returned. A known player on the
        /// other team gives null with an error log. Otherwise a new player goes into the first
        /// empty seat of that team, or the result is null when all five are taken.
        /// </summary>
        private PlayerInfo _AddPlayer(TeamType teamType , int charId)
        {
            PlayerInfo player = _FindPlayerInfo(charId);
            if (player != null)
            {
                // 设置的时候，队伍必须统一
                if (player.teamType == teamType)
                {
                    return player;
                }
                else
                {
                    DevDebug.LogError("Player team error ");
                    return null;
                }
            }

            // 寻找没有玩家的座位
            SeatInfo curSeat = mSeatList.Find(slot =>
            {
                return slot.teamType == teamType
                       && slot.PlayerInfo == null;
            });

            if (curSeat != null)
            {
                player = new PlayerInfo(charId , teamType);
                curSeat.AddPlayer(player);
            }
            return player;
        }


        /// <summary>
        /// Skips positions that already exist, keeping exactly one seat per team and position.
        /// </summary>
        private void _AddSeatInfo(TeamType teamType , int seatPosition)
        {
            SeatInfo curInfo = mSeatList.Find(
                (seat) =>
                {
                    return seat.teamType == teamType && seat.SeatPosition == seatPosition;
                });
            if (curInfo != null)
            {
                return;
            }
            curInfo = new SeatInfo(teamType, seatPosition);
            mSeatList.Add(curInfo);
        }

        private PlayerInfo _FindPlayerInfo(int charId)
        {
            for (int i = 0; i < mSeatList.Count; i++)
            {
                if (mSeatList[i].PlayerInfo != null && mSeatList[i].PlayerInfo.PlayerCharID == charId)
                {
                    return mSeatList[i].PlayerInfo;
                }
            }

            return null;
        }

        private SeatInfo _FindPlayerSeat(int charId)
        {
            return mSeatList.Find(seat =>
            {
                return seat.PlayerInfo != null &&
                       seat.PlayerInfo.PlayerCharID == charId;
            });
        }

        // 更新座位的选择率
        // 只在禁用模式下有效
        private void UpdateSeatPercent()
        {
            // 获得总选择席位,没选择的席位不计算
            int showSeatNum = 0;
            // The denominator counts seats on both teams whose hero id is above 0. When no seat
            // has a pick, nothing is written.
            for (int i = 0; i < mSeatList.Count; i++)
            {
                if (mSeatList[i].SelectHeroID.Value > 0)
                {
                    showSeatNum++;
                }
            }

            if (showSeatNum > 0)
            {
                bool exceedFifty = false;
                for (int i = 0; i < mSeatList.Count; i++)
                {
                    if (mSeatList[i].SelectHeroID.Value > 0)
                    {
                        // 获得同名英雄选择席位数目
                        int showSelectSeatNum = 0;
                        // The inner loop includes seat i itself. Seats with id 0 never match,
                        // because seat i's id is above 0, so the count is the number of seats
                        // sharing this hero.
                        for (int j = 0; j < mSeatList.Count; j++)
                        {
                            if (mSeatList[i].SelectHeroID.Value == mSeatList[j].SelectHeroID.Value)
                            {
                                showSelectSeatNum++;
                            }
                        }

                        // 计算
                        float percent = showSelectSeatNum * 1000 / showSeatNum / 10.0f;
                        // The integer math before dividing by 10.0f keeps one truncated decimal.
                        // With picks A, A, B, an A seat gets 2*1000/3 = 666, giving 66.6, which
                        // exceeds 50 and is raised to 100; B gets 33.3. With picks A, A, B, C, an
                        // A seat gets exactly 50.0 and is not raised.
                        if (percent > 50.0f)
                        {
                            percent = 100.0f;
                            exceedFifty = true;
                        }
                        mSeatList[i].Percent.Value = percent;
                    }
                }

                // 如果有超过50%的座位，将低于50%的座位都设置为0
                if (exceedFifty)
                {
                    // Once any hero passes 50, every picked seat below 50 drops to 0. In the A, A,
                    // B case, B goes from 33.3 to 0, while a seat at exactly 50 is kept.
                    for (int i = 0; i < mSeatList.Count; i++)
                    {
                        if (mSeatList[i].SelectHeroID.Value > 0 && mSeatList[i].Percent.Value < 50.0f)
                        {
                            mSeatList[i].Percent.Value = 0.0f;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Keeps the seat objects and their notifiers, so listeners already attached stay
        /// registered.
        /// </summary>
        private void ClearAllInfo()
        {
            for (int i = 0; i < mSeatList.Count; i++)
            {
                mSeatList[i].ClearAllInfo();
            }
        }
        #endregion

        private const int TeamPlayerMaxNum = 5;
        private List<SeatInfo> mSeatList = new List<SeatInfo>();
    }

    /// <summary>
    /// Holds one seat's state. Team and position are fixed at construction, while the player, hero,
    /// confirm flag and percent change through the internal setters and are exposed as notifiers.
    /// </summary>
    public class SeatInfo
    {
        public SeatInfo(TeamType teamType, int seatPosition)
        {
            this.teamType = teamType;
            this.SeatPosition = seatPosition;
        }

        public TeamType teamType { get; private set; }
        public int SeatPosition { get; private set; }

        internal PlayerInfo PlayerInfo
        {
            get { return mPlayerInfo; }
        }

        /// <summary>
        /// Needs a seated player: on an empty seat PlayerInfo is null, and reading this throws
        /// NullReferenceException.
        /// </summary>
        public int PlayerID { get { return PlayerInfo.PlayerCharID; } }

        public TSimpleNotifier<int> SelectHeroID { get { return mSelectHeroID; } }
        public TSimpleNotifier<bool> ConfirmState { get { return mConfirmState; } }
        public TSimpleNotifier<float> Percent { get { return mPercent; } }

        internal void AddPlayer(PlayerInfo playerInfo)
        {
            this.mPlayerInfo = playerInfo;
        }
        /// <summary>
        /// Outside ban mode a confirmed seat keeps its hero; in ban mode the pick is always
        /// overwritten.
        /// </summary>
        internal void SetSelectHero(int heroRoleId)
        {
            // 如果已经选择确认了，那么不再改变
            if (TSingleton<CombatDataRemoteManager>.GetInstance().MapMode != CombatMapMode.BanHero &&
                mConfirmState.Value == true)
            {
                return;
            }
            mSelectHeroID.Value = heroRoleId;
        }
        internal void SetConfirmState(bool confirm)
        {
            mConfirmState.Value = confirm;
        }

        /// <summary>
        /// A percent of -1 matches the initial value and stays until UpdateSeatPercent writes this
        /// seat.
        /// </summary>
        internal void ClearAllInfo()
        {
            mPlayerInfo = null;
            mSelectHeroID.Value = 0;
            mConfirmState.Value = false;
            mPercent.Value = -1.0f;
        } 

        private PlayerInfo mPlayerInfo;
        private TSimpleNotifier<int> mSelectHeroID = new TSimpleNotifier<int>(0);
        private TSimpleNotifier<bool> mConfirmState = new TSimpleNotifier<bool>(false);
        private TSimpleNotifier<float> mPercent = new TSimpleNotifier<float>(-1.0f); 
    }

    class PlayerInfo
    {
        public PlayerInfo(int charId , TeamType teamType)
        {
            this.PlayerCharID = charId;
            this.teamType = teamType;
        }

        public int PlayerCharID { get; private set; }
        public TeamType teamType { get; private set; }

    }


}
