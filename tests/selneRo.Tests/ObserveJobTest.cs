/*
 * Drives the spectator flow of OBGameSystem through several steps: the list request for one battle
 * type, and the list answer (29/201) that fills mMapRoom. Then picking a listed battle repoints
 * RemoteDataMgr's combat address, while an unlisted one is refused, and combat packets 158 and 165
 * surface as UI events. The first test opens a loopback listener so the picked battle's combat
 * server has a real port. Afterwards it puts back the map, the requested id and the saved address,
 * since all of these live on singletons that later tests share.
 */
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using selneRo.GameLogic.UILogic;
using selneRo.Project.Assets.Scripts.OB;
using selneRo.Project.Assets.Scripts.RemoteScript;
using selneRo.RemoteScript.DataMgr;
using xGameUtility;
using Xunit;

namespace selneRo.Tests
{
    public class ObserveJobTest
    {
        // The watch list asked for by type (room 201: the type byte) comes back as the running battles with both
        // teams' players; a battle picked by its key (server << 32 | battle) points the combat connection at the
        // battle's combat server and remembers the battle.
        [Fact]
        public void WatchListLeadsToTheBattlesCombatServer()
        {
            OBGameSystem ob = TSingleton<OBGameSystem>.GetInstance();
            RemoteDataMgr remote = TSingleton<RemoteDataMgr>.GetInstance();
            string ip = remote.CombatServerIp;
            int port = remote.CombatServerPort;
            // Port 0 lets the system choose a free port; the port actually bound is read back from
            // LocalEndpoint and written into the list answer.
            TcpListener combat = new TcpListener(IPAddress.Loopback, 0);
            combat.Start();
            int updates = 0;
            OBGameSystem.ListUpdateFun listener = () => updates++;
            try
            {
                // Sent captures what goes out on the hall connection during the call; the request
                // body holds just the battle type, as one byte.
                List<BaseStructRev> sent = HallWire.Sent(() => ob.RequestGameList(OBGameInfo.eOBGameType.eOBGameType_Friend));
                Assert.Equal((29, 201), (sent[0].mCommand, sent[0].mSubCommand));
                Assert.Equal((int)OBGameInfo.eOBGameType.eOBGameType_Friend, sent[0].ReadByte());

                // The listener is added after the request and the counter is reset, so only the
                // update caused by the list answer is counted.
                ob.AddListListener(listener);
                updates = 0;
                int combatPort = ((IPEndPoint)combat.LocalEndpoint).Port;
                HallPackets.Deliver(29, 201, s =>
                {
                    s.WriteByte(100); s.WriteShort(1);
                    // In this battle record, the ints 1 and 42 are the server and the battle that
                    // make up the key checked below. The port and the string give the combat
                    // server's address.
                    s.WriteInt(1); s.WriteInt(42); s.WriteInt(30); s.WriteInt(9); s.WriteInt(combatPort); s.WriteInt(0); s.WriteBString("127.0.0.1");
                    s.WriteInt(2); s.WriteInt(0);
                    // The first team lists one player, whose name and hero id 213 are asserted
                    // below.
                    s.WriteShort(1);
                    s.WriteInt(1); s.WriteInt(10001); s.WriteInt(1); s.WriteInt(1); s.WriteBString("Tester"); s.WriteInt(213); s.WriteBString(string.Empty); s.WriteInt(0); s.WriteInt(0); s.WriteInt(0);
                    // The second team has a count of 0, which leaves its player list null rather
                    // than empty.
                    s.WriteShort(0);
                });
                Assert.Equal(1, updates);
                // The key is server 1 shifted into the high 32 bits plus battle 42: 4294967296 +
                // 42 = 4294967338.
                long key = (1L << 32) + 42;
                OBGameInfo game = ob.mMapRoom[key];
                Assert.Equal("Tester", game.m_ObTeamInfo[0].mLstPlayerInfos[0].PlayerName);
                Assert.Equal(213, game.m_ObTeamInfo[0].mLstPlayerInfos[0].HeroID);
                Assert.Null(game.m_ObTeamInfo[1].mLstPlayerInfos);

                // Picking the battle stores only its battle part (42) as the requested id and
                // copies the listed IP and port into the combat address.
                ob.RequestOBGame(key);
                Assert.Equal(42, ob.m_iRequestGameID);
                Assert.Equal(("127.0.0.1", combatPort), (remote.CombatServerIp, remote.CombatServerPort));
            }
            finally
            {
                ob.RemoveListListener(listener);
                // The combat connection is dropped before the listener stops; then the shared map,
                // requested id and address are put back for other tests.
                TSingleton<RemoteManager>.GetInstance().DisposeCombatServer();
                combat.Stop();
                ob.mMapRoom.Clear();
                ob.m_iRequestGameID = 0;
                remote.CombatServerIp = ip;
                remote.CombatServerPort = port;
            }
        }

        // A battle not on the list is not watched: nothing is remembered and the combat address stays.
        [Fact]
        public void UnknownBattleIsNotWatched()
        {
            OBGameSystem ob = TSingleton<OBGameSystem>.GetInstance();
            RemoteDataMgr remote = TSingleton<RemoteDataMgr>.GetInstance();
            string ip = remote.CombatServerIp;
            // Clearing the map makes sure the key cannot be found, and starting the requested id
            // at 5 makes its reset to 0 visible.
            ob.mMapRoom.Clear();
            ob.m_iRequestGameID = 5;
            ob.RequestOBGame((1L << 32) + 42);
            Assert.Equal(0, ob.m_iRequestGameID);
            Assert.Equal(ip, remote.CombatServerIp);
        }

        // While watching, the combat server's game state (combat 158: state, seconds) and the number of watchers
        // (combat 165) reach the screens as their UI events.
        [Fact]
        public void WatchedBattlesStateAndWatchersReachTheScreens()
        {
            // Combat 158 carries the state and the seconds as two bytes, here 2 and 45, which
            // arrive together as one GameStateParam.
            List<object> state = HallPackets.Raised(UILogicEventDefine.EUILogicEvent.UILogicEvent_NotifyOBGameState,
                () => HallPackets.Deliver(50, 158, s => { s.WriteByte(2); s.WriteByte(45); }));
            GameStateParam param = Assert.IsType<GameStateParam>(Assert.Single(state));
            Assert.Equal((2, 45), (param.gameState, param.playTime));

            List<object> count = HallPackets.Raised(UILogicEventDefine.EUILogicEvent.UILogicEvent_NotifyCurrentLookGameCount,
                () => HallPackets.Deliver(50, 165, s => s.WriteInt(3)));
            // The watcher count 3 is passed as the event's single argument.
            Assert.Equal(new object[] { 3 }, count);
        }
    }
}
