/*
 * Applies one player's gold and cooldown update, using the same seven-int layout as a player
 * record in OBAllDataRev, to that hero's PlayerStatics. If LevelInfoManager has no statistics for
 * the hero, the values are read and dropped and UpdateTotalGold is skipped. Invoke does nothing;
 * every effect happens inside Read.
 */
using selneRo.Generic.Assets.Scripts.RemoteScript.Struct;
using selneRo.Project.Assets.Scripts.RemoteScript;
using selneRo.Project.Assets.Scripts.LevelScript.LevelConfig;

namespace selneRo.RemoteScript.Struct.OB.OBGame.Msg
{

	class OBPlayerAttrRev : AutoIReceriver<OBPlayerAttrRev>, IReceriver
    {

        public OBPlayerAttrRev()
        {

        }

        public bool Read(BaseStructRev mRev)
        {
            PlayerStatics pPlayer = null;

            int playerHeroID = mRev.ReadInt();

            int TotalGold = mRev.ReadInt();
            int TransportCD = mRev.ReadInt();

            int TeleportCD = mRev.ReadInt();
            int SkillCD1 = mRev.ReadInt();
            int SkillCD2 = mRev.ReadInt();
            int SkillCD3 = mRev.ReadInt();
            pPlayer = LevelInfoManager.GetInstance().GetPlayerStatics(playerHeroID);
            if (pPlayer != null)
            {
                pPlayer.TotalGold.Value = TotalGold;
                pPlayer.TransportCD.Value = TransportCD;
                pPlayer.TeleportCD.Value = TeleportCD;
                pPlayer.SkillCD1.Value = SkillCD1;
                pPlayer.SkillCD2.Value = SkillCD2;
                pPlayer.SkillCD3.Value = SkillCD3;
                // Runs only when a hero matched, unlike OBAllDataRev, which always calls it once
                // per snapshot.
                LevelInfoManager.GetInstance().UpdateTotalGold();
            }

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
