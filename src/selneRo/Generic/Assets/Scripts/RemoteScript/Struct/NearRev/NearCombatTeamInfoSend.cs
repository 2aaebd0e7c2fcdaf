/*
 * Builds a team-info packet for a combat from the array of nearby characters passed to Init. Write
 * emits a header (combat id, map id, team count), then one record per character, then the local
 * player's char id taken from UserData. Init fixes the combat id and map id at 1 and the team
 * count at 2 instead of reading them from the data.
 */
using System;
using selneRo.Project.Assets.Scripts.RemoteScript;
using selneRo.Project.Assets.Scripts.DataManager.NearData;
using selneRo.Project.Assets.Scripts.DataManager;
using xGameUtility;
using selneRo.Project.Assets.Scripts.RemoteScript;

namespace selneRo.Generic.Assets.Scripts.RemoteScript.Struct.NearRev
{
    class NearCombatTeamInfoSend : AutoISender<NearCombatTeamInfoSend>
    {
        private NearCharInfo[] m_NearCharInfoList;
        private int mCombatid;
        private int mapid;
        private int teamCount;

        public bool Write(BaseStructSend send)
        {
            try
            {
                send.WriteInt(mCombatid);
                send.WriteInt(mapid);
                // The team count comes from Init, not from the array, so it stays 2 no matter how
                // many characters are listed.
                send.WriteByte((byte)(teamCount));

                // Each record holds: team byte, char id, constant byte 1, char id again, name at
                // fixed length 32, and constant int 1.
                for (int i = 0; i < m_NearCharInfoList.Length; i++)
                {
                    send.WriteByte((byte)(m_NearCharInfoList[i].teamId));
                    send.WriteInt(m_NearCharInfoList[i].charId);
                    send.WriteByte((byte)(1));
                    send.WriteInt(m_NearCharInfoList[i].charId);
                    send.WriteFixedString(m_NearCharInfoList[i].charName, 32);
                    send.WriteInt(1);
                }
                // This id is read from the UserData singleton when Write runs, not captured in
                // Init.
                send.WriteInt(TSingleton<UserData>.GetInstance().charId);
            }
            catch (Exception ex)
            {
                ConnectProtocoolHelper.WriteError(this, ex);
                return false;
            }
            return true;
        }

        public bool ShouldSend(object[] datas)
        {
            return true;
        }

        public bool Init(object[] datas)
        {
            m_NearCharInfoList = datas[0] as NearCharInfo[];
            mCombatid = 1;
            mapid = 1;
            teamCount = 2;
            return true;
        }
    }
}
