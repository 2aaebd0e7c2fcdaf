using System.Collections.Generic;
using selneRo.GameLogic.GameHallLogic.RoomSystem;
using selneRo.GameLogic.UILogic;
using selneRo.Project.Assets.Scripts.DataManager;
using selneRo.Project.Assets.Scripts.DataManager.Combat;
using selneRo.Project.Assets.Scripts.GameStates;
using selneRo.Project.Assets.Scripts.RemoteScript;
using xGameUtility;
using Xunit;

namespace selneRo.Tests
{
    public class RoomJobTest
    {
        // The create result (room 103) opens the room the create form set up, hosted by the player, and asks for the
        // room screen; the seat update (109, team 1 seat code 1) seats the host, a seat change (110: team 1 code 1 to
        // team 2 code 2) moves them to team 2's second seat, and a ready notice (107) of that seat marks it ready.
        [Fact]
        public void CreatedRoomSeatsMovesAndReadiesItsPlayer()
        {
            RoomSystem rooms = TSingleton<RoomSystem>.GetInstance();
            CombatDataRemoteManager modes = TSingleton<CombatDataRemoteManager>.GetInstance();
            CombatMapMode map = modes.MapMode;
            CombatPlayerNumberMode players = modes.PlayerNumberMode;
            CombatTeamMode team = modes.TeamMode;
            int me = TSingleton<UserData>.GetInstance().charId;
            try
            {
                rooms.RoomCreator.SetRoomMode(1);
                rooms.RoomCreator.SetRoomName("Den");
                List<object> states = HallPackets.Raised(UILogicEventDefine.EUILogicEvent.GameState_ChangeState,
                    () => HallPackets.Deliver(29, 103, s => { s.WriteInt(7); s.WriteByte(0); s.WriteByte(0); }));
                Assert.Equal(new object[] { GameState.GameState_CustomRoom }, states);
                Assert.Equal(7, rooms.CurrentRoom.RoomInfo.RoomID);
                Assert.Equal("Den", rooms.CurrentRoom.RoomInfo.RoomName);
                Assert.Equal(me, rooms.CurrentRoom.RoomInfo.HostID);
                Assert.Equal(CombatMapMode.CMM_3V3_1v1v1, modes.MapMode);

                HallPackets.Deliver(29, 109, s =>
                {
                    s.WriteByte(1); s.WriteByte(1); s.WriteByte(1);
                    s.WriteInt(me); s.WriteBString("Tester"); s.WriteShort(1); s.WriteInt(1); s.WriteInt(1); s.WriteInt(0); s.WriteShort(0); s.WriteInt(0);
                });
                Assert.Equal("Tester", rooms.CurrentRoom.GetSeat(1, 0).RoomPlayer.CharName);
                Assert.True(rooms.CurrentRoom.GetMyRoomPlayer().ReadyState.Value);

                HallPackets.Deliver(29, 110, s => { s.WriteByte(1); s.WriteByte(1); s.WriteByte(2); s.WriteByte(2); });
                Assert.Null(rooms.CurrentRoom.GetSeat(1, 0).RoomPlayer);
                Assert.Same(rooms.CurrentRoom.GetMySeat(), rooms.CurrentRoom.GetSeat(2, 1));

                rooms.CurrentRoom.GetMyRoomPlayer().ReadyState.Value = false;
                HallPackets.Deliver(29, 107, s => { s.WriteByte(2); s.WriteByte(2); });
                Assert.True(rooms.CurrentRoom.GetMyRoomPlayer().ReadyState.Value);
            }
            finally
            {
                rooms.CurrentRoom.Reset();
                rooms.RoomCreator.Reset();
                modes.MapMode = map;
                modes.PlayerNumberMode = players;
                modes.TeamMode = team;
            }
        }

        // The host's start goes out (room 111) only when every playing seat of the room's mode is taken and ready:
        // an empty seat shows UI string 533, a member not ready 534, and nothing is sent until both hold.
        [Fact]
        public void StartNeedsEveryPlayingSeatTakenAndReady()
        {
            RoomSystem rooms = TSingleton<RoomSystem>.GetInstance();
            CombatDataRemoteManager modes = TSingleton<CombatDataRemoteManager>.GetInstance();
            CombatMapMode map = modes.MapMode;
            CombatPlayerNumberMode players = modes.PlayerNumberMode;
            CombatTeamMode team = modes.TeamMode;
            int me = TSingleton<UserData>.GetInstance().charId;
            try
            {
                RoomPlayer host = new RoomPlayer { CharID = me, CharName = "Tester" };
                host.ReadyState.Value = true;
                RoomSeat hostSeat = new RoomSeat(1, 0);
                hostSeat.UpdateSeatPlayerInfo(host);
                rooms.CurrentRoom.SetRoomInfo(new RoomInfo { RoomID = 7, HostID = me, RoomMode = 1 }, new List<RoomSeat> { hostSeat });

                List<object> said = null;
                List<BaseStructRev> sent = HallWire.Sent(() => said = HallPackets.Raised(UILogicEventDefine.EUILogicEvent.UILogicEvent_NotifyMessage,
                    () => rooms.CurrentRoom.RequestStartGame()));
                Assert.Empty(sent);
                Assert.Equal(new object[] { UIStringHelper.GetUIStringInfo(533) }, said);

                RoomPlayer member = new RoomPlayer { CharID = me + 1, CharName = "Buddy" };
                RoomSeat memberSeat = new RoomSeat(2, 0);
                memberSeat.UpdateSeatPlayerInfo(member);
                rooms.CurrentRoom.UpdateSeat(memberSeat);
                sent = HallWire.Sent(() => said = HallPackets.Raised(UILogicEventDefine.EUILogicEvent.UILogicEvent_NotifyMessage,
                    () => rooms.CurrentRoom.RequestStartGame()));
                Assert.Empty(sent);
                Assert.Equal(new object[] { UIStringHelper.GetUIStringInfo(534) }, said);

                rooms.CurrentRoom.GetSeat(2, 0).RoomPlayer.ReadyState.Value = true;
                sent = HallWire.Sent(() => rooms.CurrentRoom.RequestStartGame());
                Assert.Equal((29, 111), (sent[0].mCommand, sent[0].mSubCommand));
            }
            finally
            {
                rooms.CurrentRoom.Reset();
                modes.MapMode = map;
                modes.PlayerNumberMode = players;
                modes.TeamMode = team;
            }
        }

        // A room found by its number (room 102) with no password is joined at once (104: the room, no password);
        // one with a password is not joined until the player types it.
        [Fact]
        public void FoundRoomIsJoinedAtOnceOnlyWithoutPassword()
        {
            List<BaseStructRev> sent = HallWire.Sent(() => HallPackets.Deliver(29, 102, s => { s.WriteInt(9); s.WriteByte(0); }));
            Assert.Equal((29, 104), (sent[0].mCommand, sent[0].mSubCommand));
            Assert.Equal(9, sent[0].ReadInt());

            sent = HallWire.Sent(() => HallPackets.Deliver(29, 102, s => { s.WriteInt(9); s.WriteByte(1); }));
            Assert.Empty(sent);
        }
    }
}
