/*
 * Updates a team's remaining tower count from a spectator message: Read takes a team byte and a
 * tower count byte and writes the count into that team's statistics, while Invoke does nothing.
 */
using selneRo.Project.Assets.Scripts.RemoteScript;
using selneRo.Project.Assets.Scripts.LevelScript.LevelConfig;
using xGameUtility;

namespace  selneRo.RemoteScript.Struct.OB.OBGame.Msg
{
    class OBTeamAttrRev : AutoIReceriver<OBTeamAttrRev>, IReceriver
    {

        public OBTeamAttrRev() { }

        public bool Read(BaseStructRev mRev)
        {
            byte btTeam = mRev.ReadByte();
            byte btTowerCount = mRev.ReadByte();
            TeamStatics teamStatics;
            // If no statistics exist for the team, the tower count is dropped; both bytes have
            // already been consumed.
            if (TSingleton<LevelInfoManager>.GetInstance().GetTeamStatics(btTeam, out teamStatics))
            {
                teamStatics.m_RemainTowers.Value = btTowerCount;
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
