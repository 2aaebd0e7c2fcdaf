using selneRo.GameLogic.GameStrategy;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
using selneRo.Project.Assets.Scripts.LevelScript.LevelConfig;
using UnityEngine;
using xGameUtility;
using Xunit;

namespace selneRo.Tests
{
    public class TeamBattleJobTest
    {
        // a battle of two players on one team: the combat server sends every player each hero's move (50/76); the
        // client (PvpRoleMoveRev) puts the other player's hero where the server says and leaves its own hero, which
        // it drives itself, where it is
        [Fact]
        public void MoveOfTheOtherPlayersHeroMovesItAndNotTheOwn()
        {
            LevelInfoManager level = TSingleton<LevelInfoManager>.GetInstance();
            int team = level.PlayerTeamID;
            TSingleton<GameManager>.GetInstance().InitData();
            DynamicCharactor own = BattleTestSides.Spawn(211, 911, 1, new Vector3(0, 0, 0));
            DynamicCharactor mate = BattleTestSides.Spawn(211, 912, 1, new Vector3(2, 0, 0));
            try
            {
                level.PlayerTeamID = 1;
                level.SetTeamActiveHeroID(1, own.InstanceID);

                HallPackets.Deliver(50, 76, s => { s.WriteShort(912); s.WriteShort(2000); s.WriteShort(500); s.WriteShort(90); s.WriteByte(1); });
                HallPackets.Deliver(50, 76, s => { s.WriteShort(911); s.WriteShort(2000); s.WriteShort(500); s.WriteShort(90); s.WriteByte(1); });

                Assert.Equal(20f, mate.transform.position.x, 2);
                Assert.Equal(5f, mate.transform.position.z, 2);
                Assert.Equal(0f, own.transform.position.x, 2);
            }
            finally
            {
                level.SetTeamActiveHeroID(1, -1);
                level.PlayerTeamID = team;
                BattleTestSides.Remove(own, mate);
            }
        }
    }
}
