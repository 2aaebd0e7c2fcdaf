/*
 * Tracks each player's hero pick and confirm state while heroes are banned and selected.
 * BanPlayerSelectInfo.Init reads the team list from CombatDataRemoteManager and splits the
 * characters into the local team and the enemy team. It sorts each side by CharRank and creates
 * one BanPlayerInfo per character, keyed by charId, with the sorted index as its seat. The
 * internal Notify and Set methods route pick and confirm updates to the matching BanPlayerInfo,
 * whose notifiers let registered listeners react. Lookups use the dictionary for ids and the
 * cached list for seats and enumeration, so Init must run before any query.
 */
using System.Collections.Generic;
using UnityEngine.Events;
using System;
using System.Collections;
using xGameUtility;
using selneRo.GameLogic.UILogic;
using selneRo.Project.Assets.Scripts.DataManager;
using selneRo.Project.Assets.Scripts.LevelScript.LevelConfig;
using selneRo.Project.Assets.Scripts.DataManager.Combat;
using selneRo.Project.Assets.Scripts.DataManager.Char;

namespace selneRo.GameLogic.GameHallLogic.SelectHero
{
    /// <summary>
    /// Holds one player's pick for a team and seat; outside code can only change the pick through
    /// SetSwapHero, and everything else goes through the internal setters.
    /// </summary>
    public class BanPlayerInfo
    {
        /// <summary>
        /// Hero id 0 means no pick yet; ClearAllInfo returns it to 0.
        /// </summary>
        TSimpleNotifier<int> mSelectHeroID = new TSimpleNotifier<int>(0);
        TSimpleNotifier<bool> mConfirmState = new TSimpleNotifier<bool>(false); 

        public TeamType teamType { get; private set; }
        public int SeatPosition { get; private set; }
        public int PlayerCharID { get; private set; }
        public int SelectHeroID { get { return mSelectHeroID.Value; } }
        public bool ConfirmState { get { return mConfirmState.Value; } }

        public BanPlayerInfo(TeamType teamType, int seatPosition, int playerId)
        {
            this.teamType = teamType;
            this.SeatPosition = seatPosition;
            this.PlayerCharID = playerId;
        }

        /// <summary>
        /// A null listener is ignored rather than passed to the notifier; the other three listener
        /// methods do the same.
        /// </summary>
        public void AddSelectHeroIDListener(UnityAction<int, int> listener)
        {
            if (listener == null)
            {
                return;
            }

            mSelectHeroID.AddListener(listener);
        }

        public void RemoveSelectHeroIDListener(UnityAction<int, int> listener)
        {
            if (listener == null)
            {
                return;
            }

            mSelectHeroID.RemoveListener(listener);
        }

        public void AddConfirmStateListener(UnityAction<bool, bool> listener)
        {
            if (listener == null)
            {
                return;
            }

            mConfirmState.AddListener(listener);
        }

        public void RemoveConfirmStateListener(UnityAction<bool, bool> listener)
        {
            if (listener == null)
            {
                return;
            }

            mConfirmState.RemoveListener(listener);
        }

        /// <summary>
        /// Writes without the confirm check, so it can replace a pick that is already confirmed,
        /// unlike SetSelectHero.
        /// </summary>
        public void SetSwapHero(int heroRoleId)
        {
            mSelectHeroID.Value = heroRoleId;
        }
        #region internal
        /// <summary>
        /// Once the player has confirmed, a select notification is dropped, so a late message
        /// cannot overwrite a locked pick.
        /// </summary>
        internal void SetSelectHero(int heroRoleId)
        {
            if (mConfirmState.Value)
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
        /// Both values are written straight to the notifiers, so no confirm guard applies;
        /// listeners of each notifier see the reset.
        /// </summary>
        internal void ClearAllInfo()
        {
            mSelectHeroID.Value = 0;
            mConfirmState.Value = false;
        }
        #endregion
    }

    public class BanPlayerSelectInfo
    {
        public static int mPlayerSelectHeroId = 0;
        /// <summary>
        /// Static, so it is shared by every instance; HaveSameHero reads it as charId mapped to a
        /// list of hero ids.
        /// </summary>
        public static Dictionary<int, List<int>> mPlayerSelectHeroInfo = new Dictionary<int, List<int>>();        //玩家选择对应的英雄：对应的英雄data
        /// <summary>
        /// Keyed by PlayerCharID; holds both teams.
        /// </summary>
        Dictionary<int, BanPlayerInfo> mPlayerSelectInfo = new Dictionary<int, BanPlayerInfo>();//玩家选择的英雄
        private BanPlayerInfo mSelfInfo;
        /// <summary>
        /// Same entries as mPlayerSelectInfo in a flat list, used for seat lookups, enumeration and
        /// IsOthersSelectHero; it is rebuilt only at the end of Init.
        /// </summary>
        List<BanPlayerInfo> mCachedPlayerList = new List<BanPlayerInfo>(); 
        
        public BanPlayerSelectInfo()
        {
        }

        public void Init()
        {
            // Clearing first lets Init run again for a new match without Add throwing on charIds
            // that are already present.
            mPlayerSelectInfo.Clear();

            List<CombatCharInfo> selfTeamPlayerList = new List<CombatCharInfo>();
            List<CombatCharInfo> enemyTeamPlayerList = new List<CombatCharInfo>();

            List<CombatTeamInfo> teamInfoList = TSingleton<CombatDataRemoteManager>.GetInstance().GetTeamList();
            for (int i = 0; i < teamInfoList.Count; i++)
            {
                if (teamInfoList[i] == null)
                {
                    continue;
                }

                int teamId = teamInfoList[i].teamid;
                IList<CombatCharInfo> teamCharList = teamInfoList[i].teamCharList;
                if (teamCharList == null)
                {
                    continue;
                }

                foreach (CombatCharInfo info in teamCharList)
                {
                    if (info == null)
                    {
                        continue;
                    }

                    // A PlayerTeamID of 0 makes team 1 the local side. For example, with teams 1
                    // and 2 and PlayerTeamID 0, team 1 is the local team; with PlayerTeamID 2,
                    // team 2 is the local team and team 1 is the enemy.
                    if (TSingleton<LevelInfoManager>.GetInstance().PlayerTeamID == 0)
                    {
                        if (teamId == 1)
                        {
                            selfTeamPlayerList.Add(info);
                        }
                        else
                        {
                            enemyTeamPlayerList.Add(info);
                        }
                    }
                    else
                    {
                        if (teamId == TSingleton<LevelInfoManager>.GetInstance().PlayerTeamID)
                        {
                            selfTeamPlayerList.Add(info);
                        }
                        else
                        {
                            enemyTeamPlayerList.Add(info);
                        }
                    }
                }
            }

            // Ascending CharRank gives the seat order. For example, ranks 3, 1, 2 become seats 0,
            // 1 and 2 for ranks 1, 2 and 3.
            selfTeamPlayerList.Sort((CombatCharInfo item1, CombatCharInfo item2) =>
            {
                return item1.CharRank.CompareTo(item2.CharRank);
            });

            enemyTeamPlayerList.Sort((CombatCharInfo item1, CombatCharInfo item2) =>
            {
                return item1.CharRank.CompareTo(item2.CharRank);
            });



            for (int i = 0; i < selfTeamPlayerList.Count; i++)
            {
                int playerId = selfTeamPlayerList[i].charId;
                BanPlayerInfo selectInfo = new BanPlayerInfo(TeamType.FriendTeam, i, playerId);
                // Dictionary.Add throws if the same charId appears twice across both teams.
                mPlayerSelectInfo.Add(selectInfo.PlayerCharID, selectInfo);

                // mSelfInfo is only assigned when the local charId is found in the local team;
                // enemy entries never set it.
                if (playerId == TSingleton<UserData>.GetInstance().charId)
                {
                    mSelfInfo = selectInfo;
                }
            }

            for (int i = 0; i < enemyTeamPlayerList.Count; i++)
            {
                int playerId = enemyTeamPlayerList[i].charId;
                BanPlayerInfo selectInfo = new BanPlayerInfo(TeamType.EnemyTeam, i, playerId);
                mPlayerSelectInfo.Add(selectInfo.PlayerCharID, selectInfo);
            }

            _UpdateCachedList();
        }

        #region internal
        /// <summary>
        /// An unknown playerId changes no state, but the UI event below is still raised for it.
        /// </summary>
        internal void NotifySelectHero(int playerId, int selectHeroId)
        {
            if (mPlayerSelectInfo.ContainsKey(playerId) && mPlayerSelectInfo[playerId] != null)
            {
                mPlayerSelectInfo[playerId].SetSelectHero(selectHeroId);
            }

            // The event is raised for any other player's notification, even when SetSelectHero
            // ignored it because that player had already confirmed.
            if (playerId != TSingleton<UserData>.GetInstance().charId)
            {
                TSingleton<UILogicManager>.GetInstance().RaiseUIEvent(UILogicEventDefine.EUILogicEvent.UILogicEvent_NotifyOthersSelectHero, null);
            }
        }

        /// <summary>
        /// Only ever sets confirm to true; SetSelHero and ClearAllInfo are the only ways shown to
        /// lower it.
        /// </summary>
        internal void NotifyConfirmHero(int playerId)
        {
            if (mPlayerSelectInfo.ContainsKey(playerId) && mPlayerSelectInfo[playerId] != null)
            {
                mPlayerSelectInfo[playerId].SetConfirmState(true);
            }
        }
        #endregion

        public BanPlayerInfo GetSelfInfo()
        {
            return mSelfInfo;
        }

        /// <summary>
        /// Seats are numbered separately for each team, so both team and seat are matched; the
        /// result is null if there is no such player.
        /// </summary>
        public BanPlayerInfo GetPlayerInfo(TeamType teamType, int seatPosition)
        {
            return mCachedPlayerList.Find((item) => 
            {
                return item.teamType == teamType && item.SeatPosition == seatPosition;
            });
        }

        /// <summary>
        /// Yields from the cached list, which lets foreach run over this object; the items come out
        /// typed as object.
        /// </summary>
        public IEnumerator GetEnumerator()
        {
            for (int i = 0; i < mCachedPlayerList.Count; i++)
            {
                yield return mCachedPlayerList[i];
            }
        }

        /// <summary>
        /// For an unknown id it returns false and sets teamType to FriendTeam.
        /// </summary>
        public bool GetPlayerTeam(int playerId, out TeamType teamType)
        {
            if ( mPlayerSelectInfo.ContainsKey(playerId) && mPlayerSelectInfo[playerId] != null)
            {
                teamType = mPlayerSelectInfo[playerId].teamType;
                return true;
            }

            teamType = TeamType.FriendTeam;
            return false;
        }

        public BanPlayerInfo GetPlayerInfo(int playerId)
        {
            if (mPlayerSelectInfo.ContainsKey(playerId) && mPlayerSelectInfo[playerId] != null)
            {
                return mPlayerSelectInfo[playerId];
            }

            return null;
        }

        /// <summary>
        /// Matches picks whether confirmed or not. Passing 0 returns true whenever some other
        /// player has no pick yet.
        /// </summary>
        public bool IsOthersSelectHero(int heroRoleID)
        {
            BanPlayerInfo I = mCachedPlayerList.Find((item) =>
            {
                return item.SelectHeroID == heroRoleID && item.PlayerCharID != TSingleton<UserData>.GetInstance().charId;
            });

            return I != null;
        }

        /// <summary>
        /// Returns true only when the given player's list in mPlayerSelectHeroInfo contains
        /// myHeroId and the local CanUseHeroList contains teammateHeroId. For example, if the list
        /// is {5, 7}, myHeroId is 7, and the local list holds hero 5 with teammateHeroId 5, the
        /// result is true. With no entry for the player, the list stays empty and the result is
        /// false.
        /// </summary>
        public bool HaveSameHero(int playerCharId, int myHeroId, int teammateHeroId)
        {
            List<int> playerHeroList = new List<int>();
            playerHeroList.Clear();
            if (mPlayerSelectHeroInfo.ContainsKey(playerCharId))
            {
                playerHeroList = mPlayerSelectHeroInfo[playerCharId];
            }
            List<CharHeroData> mHeroList = TSingleton<UserData>.GetInstance().CanUseHeroList;
            bool myHaveTeammateHero = false;
            bool teammateHaveMyHero = false;

            for (int i = 0; i < playerHeroList.Count; i++)
            {
                if (playerHeroList[i] == myHeroId)
                {
                    teammateHaveMyHero = true;
                    break;
                }
                teammateHaveMyHero = false;
            }
            for (int j = 0; j < mHeroList.Count; j++)
            {
                if (mHeroList[j].hero_id == teammateHeroId)
                {
                    myHaveTeammateHero = true;
                    break;
                }
                myHaveTeammateHero = false;
            }
            // Logs both flags whenever the result will be false.
            if (!myHaveTeammateHero || !teammateHaveMyHero)
            {
                DevDebug.Log("playerCharId======" + playerCharId + "teammateHeroId==== " + teammateHeroId + "myHeroId===" + myHeroId + "myHaveTeammateHero==" + myHaveTeammateHero + " teammateHaveMyHero= " + teammateHaveMyHero);

            }
            return myHaveTeammateHero && teammateHaveMyHero;
        }

        private void _UpdateCachedList()
        {
            mCachedPlayerList.Clear();
            foreach (var item in mPlayerSelectInfo.Values)
            {
                mCachedPlayerList.Add(item);
            }
        }

        /// <summary>
        /// The hero is set without the confirm check, so it replaces the pick even while the
        /// player is still confirmed.
        /// </summary>
        internal void SetSelHero(int playerId, int heroId, bool bConfim)
        {
            if (mPlayerSelectInfo.ContainsKey(playerId) && mPlayerSelectInfo[playerId] != null)
            {
                mPlayerSelectInfo[playerId].SetSwapHero(heroId);
                // Confirm is written as given, so passing false reopens the pick to later
                // SetSelectHero calls.
                mPlayerSelectInfo[playerId].SetConfirmState(bConfim);
            }

        }


    }
}
