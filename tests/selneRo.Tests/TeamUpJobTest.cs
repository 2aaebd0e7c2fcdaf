using selneRo.Project.Assets.Scripts.DataManager.Combat;
using selneRo.Project.Assets.Scripts.DataManager.Friend;
using xGameUtility;
using Xunit;

namespace selneRo.Tests
{
    public class TeamUpJobTest
    {
        // an invitation (pvp-group 2) comes with the match type the leader's team screen sent: the invited
        // player's invite list holds the leader, and the mode it reads back picks the same team layout
        [Fact]
        public void InvitationCarriesTheLeadersTeamMode()
        {
            MsgInviteDataMgr invites = TSingleton<MsgInviteDataMgr>.GetInstance();
            CombatDataRemoteManager modes = TSingleton<CombatDataRemoteManager>.GetInstance();
            int sent = (int)modes.GetRemoteMode(CombatMapMode.Combat5V5, CombatTeamMode.SendAndWait);
            try
            {
                HallPackets.Deliver(34, 2, s =>
                {
                    s.WriteInt(1); s.WriteInt(120); s.WriteInt(10001); s.WriteInt(1); s.WriteBString("Tester"); s.WriteInt(1);
                    s.WriteInt(sent); s.WriteInt(1);
                });

                MsgInviteDataMgr.MsgInviteData invite = invites.GetDataAllFromCharId(10001);
                Assert.Equal("Tester", invite._teamnerName);
                Assert.Equal(CombatMapMode.CMM_GROUP_3V3, invite.mapMode);
            }
            finally
            {
                invites.Dispose();
                TSingleton<MsgInviteDataMgr>.Destory();
            }
        }

        // each team button's map comes back from its match type as itself, so the member sees the leader's layout
        [Theory]
        [InlineData(CombatMapMode.CombatSolo, CombatMapMode.CMM_GROUP_1V1)]
        [InlineData(CombatMapMode.Combat3V3, CombatMapMode.CMM_GROUP_2V2)]
        [InlineData(CombatMapMode.Combat5V5, CombatMapMode.CMM_GROUP_3V3)]
        [InlineData(CombatMapMode.CombatGod, CombatMapMode.CMM_GROUP_3V3_ARENA)]
        public void TeamButtonsModeComesBackAsItsLayout(CombatMapMode button, CombatMapMode layout)
        {
            CombatDataRemoteManager modes = TSingleton<CombatDataRemoteManager>.GetInstance();
            CombatMapMode map;
            CombatTeamMode team;
            modes.GetMapModeAndTeamMode(modes.GetRemoteMode(button, CombatTeamMode.SendAndWait), out map, out team);
            Assert.Equal(layout, map);
        }
    }
}
