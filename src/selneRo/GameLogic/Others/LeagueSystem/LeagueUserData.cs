/*
 * Holds the player's league tickets, one entry per match, and reports when they change.
 * RequestTicketList sends the ticket request. The reply arrives in OnServerNotifyTicketList, which
 * replaces the whole list and fires onTicketListChanged. After that, GetTicketInfo and HasTicket
 * answer from the stored list.
 */
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using selneRo.Project.Assets.Scripts.RemoteScript;
using xGameUtility;
namespace selneRo.GameLogic.Others.LeagueSystem
{
    /// <summary>
    /// Ticket count for one match. matchID is fixed at construction, and ticketCount can only be
    /// set from inside the assembly.
    /// </summary>
    public class LeagueTicketInfo
    {
        public LeagueTicketInfo(int matchId)
        {
            matchID = matchId;
        }

        public int matchID
        {
            get;
            private set;
        }

        public int ticketCount
        {
            get;
            internal set;
        }
    }
    /// <summary>
    /// 玩家在联赛中个人数据，如 门票信息
    /// </summary>
    public class LeagueUserData:IDisposable
    {
        private List<LeagueTicketInfo> mTicketList = new List<LeagueTicketInfo>();

        public UnityAction onTicketListChanged;
        public LeagueUserData()
        {
 
        }

        public List<LeagueTicketInfo> ticketList
        {
            get { return mTicketList; }
        }

        public LeagueTicketInfo GetTicketInfo(int matchId)
        {
            // Linear search that returns the first entry with this match id, or null when none
            // matches; any later entries with the same id are never reached.
            return mTicketList.Find(delegate(LeagueTicketInfo info)
            {
                return info.matchID == matchId;
            });
        }

        //是否有门票
        public bool HasTicket(int matchId)
        {
            LeagueTicketInfo info = GetTicketInfo(matchId);
            // A missing entry and an entry with a count of zero or below both mean the player has
            // no ticket.
            if(info!=null && info.ticketCount >0)
            {
                return true;
            }
            return false;
        }

        public void RequestTicketList()
        {
            NetManager nm = TSingleton<NetManager>.GetInstance();
            nm.SendToSeverMainProtcol((short)EPlayerSubProtcol.LEAGUE_TICKETS, null);
        }

        //响应门票列表
        internal void OnServerNotifyTicketList(List<LeagueTicketInfo> list)
        {
            // A null list is ignored and leaves the old tickets in place with no event. An empty
            // list clears every ticket and still raises the event.
            if (list == null)
                return;
            mTicketList.Clear();
            ticketList.AddRange(list);
            RaiseTicketListChanged();
        }

        internal void RaiseTicketListChanged()
        {
            if(onTicketListChanged !=null)
            {
                onTicketListChanged();
            }
        }

        public void Dispose()
        {
            onTicketListChanged = null;
            mTicketList.Clear();
        }
    }
}
