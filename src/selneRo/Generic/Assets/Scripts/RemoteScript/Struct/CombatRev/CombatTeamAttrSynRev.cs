/*
 * Applies one team attribute update from the server. Read takes three ints in order: team id,
 * attribute code and value. Invoke writes the value into that team's statistics: code 1 goes to
 * m_Money, code 9 to the hero entry of m_KillRoles, and code 10 to m_TeamHeroKillSoidler. Other
 * codes and unknown teams change nothing.
 */
using selneRo.Project.Assets.Scripts.LevelScript.LevelConfig;
using selneRo.Project.Assets.Scripts.RemoteScript;
using xGameData.Charactor;
using xGameUtility;

namespace selneRo.Generic.Assets.Scripts.RemoteScript.Struct.CombatRev
{
    class CombatTeamAttrSynRev : AutoIReceriver<CombatTeamAttrSynRev>, IReceriver
    {
        int teamId;
        int attrType;
        int value;
        public CombatTeamAttrSynRev()
        {
        }

        /// <summary>
        /// On a read failure the error goes to ConnectProtocoolHelper and false is returned; fields
        /// read before the failure keep their new values.
        /// </summary>
        public bool Read(BaseStructRev mRev)
        {
            try
            {
                teamId = mRev.ReadInt();
                attrType = mRev.ReadInt();
                value = mRev.ReadInt();
            }
            catch (System.Exception e)
            {
                ConnectProtocoolHelper.ReadError(this, e);
                return false;
            }
            return true;
        }

        public void Invoke()
        {

            TeamStatics stat;

            // Nothing happens when no statistics exist for the team.
            if (LevelInfoManager.GetInstance().GetTeamStatics(teamId, out stat))
            {
                if (attrType == 1)
                {
                    stat.m_Money.Value = value;

                }
                if (attrType == 9)
                {
                    stat.m_KillRoles[CharactorDataDefine.EACTORROLETYPE.EAT_HERO].Value = value;
                }
                if (attrType == 10)
                {
                    stat.m_TeamHeroKillSoidler.Value = value;
                }
            }
        }

        public bool ShouldInvoke()
        {
            return true;
        }
    }
}
