/*
 * Applies a full statistics snapshot from the watched match to LevelInfoManager. The wire order is
 * remaining towers for team 1 then team 2, large and small dragon counts for team 1 then team 2,
 * then a short count followed by that many seven-int player records. Values for a team slot or
 * hero that LevelInfoManager does not know are still read, so later fields stay aligned, and then
 * dropped. Invoke does nothing; every effect happens inside Read.
 */
using selneRo.Generic.Assets.Scripts.RemoteScript.Struct;
using selneRo.Project.Assets.Scripts.RemoteScript;
using selneRo.Project.Assets.Scripts.LevelScript.LevelConfig;

namespace selneRo.RemoteScript.Struct.OB.OBGame.Msg
{

	class OBAllDataRev : AutoIReceriver<OBAllDataRev>, IReceriver
	{
		public OBAllDataRev()
        {

        }

        public bool Read(BaseStructRev mRev)
        {

            byte nTower;
            byte nBigDragon;
            byte nSmallDragon;
            nTower = mRev.ReadByte();
            TeamStatics pTeam;
            // Team slots are numbered 1 and 2 here, not 0 and 1.
            if(LevelInfoManager.GetInstance().GetTeamStatics(1,out pTeam))
            {
                pTeam.m_RemainTowers.Value = nTower;
            }
            nTower = mRev.ReadByte();
            if (LevelInfoManager.GetInstance().GetTeamStatics(2, out pTeam))
            {
                pTeam.m_RemainTowers.Value = nTower;
            }

            nBigDragon = mRev.ReadByte();
            nSmallDragon = mRev.ReadByte();
            if (LevelInfoManager.GetInstance().GetTeamStatics(1, out pTeam))
            {
                pTeam.m_largeDragonNum.Value = nBigDragon;
                pTeam.m_SmallDragonNum.Value = nSmallDragon;
            }
            nBigDragon = mRev.ReadByte();
            nSmallDragon = mRev.ReadByte();
            if (LevelInfoManager.GetInstance().GetTeamStatics(2, out pTeam))
            {
                pTeam.m_largeDragonNum.Value = nBigDragon;
                pTeam.m_SmallDragonNum.Value = nSmallDragon;
            }

            // player data
            int iCount = mRev.ReadShort();
            PlayerStatics pPlayer = null;
            // Every record is read in full even when the hero is unknown, because skipping the
            // reads would shift all later records.
            for (int i = 0; i < iCount; ++i)
            {
                int playerHeroID = mRev.ReadInt();

                int TotalGold = mRev.ReadInt();
                int TransportCD = mRev.ReadInt();

                int TeleportCD = mRev.ReadInt();
                int SkillCD1 = mRev.ReadInt();
                int SkillCD2 = mRev.ReadInt();
                int SkillCD3 = mRev.ReadInt();
                pPlayer = LevelInfoManager.GetInstance().GetPlayerStatics(playerHeroID);
                if( pPlayer != null )
                {
                    pPlayer.TotalGold.Value = TotalGold;
                    pPlayer.TransportCD.Value = TransportCD;
                    pPlayer.TeleportCD.Value = TeleportCD;
                    pPlayer.SkillCD1.Value = SkillCD1;
                    pPlayer.SkillCD2.Value = SkillCD2;
                    pPlayer.SkillCD3.Value = SkillCD3;
                }
            }
            // Called once after the whole loop, even when the count is 0 or no hero matched.
            LevelInfoManager.GetInstance().UpdateTotalGold();
            return true;
        }

        public void Invoke()
        {
        }

        public bool ShouldInvoke()
        {
            return true;
        }
    }
}
