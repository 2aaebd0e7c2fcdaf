/*
 * Feeds the league ticket list into the LeagueSystem singleton's user data and reads back which
 * leagues have tickets.
 */
using selneRo.GameLogic.Others.LeagueSystem;
using xGameUtility;
using Xunit;

namespace selneRo.Tests
{
    public class CorpsLeagueJobTest
    {
        // the league tickets (main 166) are the ones the league's sign-up asks HasTicket of
        [Fact]
        public void TicketListTellsWhichLeaguesThePlayerMayEnter()
        {
            LeagueUserData user = TSingleton<LeagueSystem>.GetInstance().userDate;
            try
            {
                // Count 2, then (league id int, ticket count byte) pairs: league 1 with 2 tickets,
                // league 2 with 0.
                HallPackets.Deliver(1, 166, s => { s.WriteShort(2); s.WriteInt(1); s.WriteByte(2); s.WriteInt(2); s.WriteByte(0); });

                Assert.True(user.HasTicket(1));
                // League 2 is listed but with 0 tickets, and league 3 is not listed, so both
                // answer false.
                Assert.False(user.HasTicket(2));
                Assert.False(user.HasTicket(3));
                Assert.Equal(2, user.GetTicketInfo(1).ticketCount);
            }
            finally
            {
                // Disposing and then dropping the singleton keeps these tickets from reaching
                // later tests.
                TSingleton<LeagueSystem>.GetInstance().Dispose();
                TSingleton<LeagueSystem>.Destory();
            }
        }
    }
}
