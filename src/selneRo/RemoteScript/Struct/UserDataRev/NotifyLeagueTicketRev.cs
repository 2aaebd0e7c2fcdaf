/*
 * Reads the player's league tickets as a short count followed by entries. Each entry is an int,
 * passed to the LeagueTicketInfo constructor, and a byte ticket count. Invoke hands the list to
 * the league system's user data.
 */
using System;
using System.Collections.Generic;
using selneRo.GameLogic.Others.LeagueSystem;
using selneRo.Project.Assets.Scripts.RemoteScript;
using xGameUtility;
namespace selneRo.RemoteScript.Struct.UserDataRev
{
	internal class NotifyLeagueTicketRev : IReceriver
	{
		public bool Read(BaseStructRev mRev)
		{
			try
			{
				this.ticketList.Clear();
				short ticketEntryCount = mRev.ReadShort();
				// A negative short count makes the loop run zero times, which gives an empty list.
				for (int i = 0; i < (int)ticketEntryCount; i++)
				{
					LeagueTicketInfo leagueTicketInfo = new LeagueTicketInfo(mRev.ReadInt());
					leagueTicketInfo.ticketCount = mRev.ReadByte();
					this.ticketList.Add(leagueTicketInfo);
				}
			}
			catch (Exception ex)
			{
				ConnectProtocoolHelper.ReadError(this, ex);
				return false;
			}
			return true;
		}

		public void Invoke()
		{
			TSingleton<LeagueSystem>.GetInstance().userDate.OnServerNotifyTicketList(this.ticketList);
		}

		public bool ShouldInvoke()
		{
			return true;
		}

		private List<LeagueTicketInfo> ticketList = new List<LeagueTicketInfo>();
	}
}
