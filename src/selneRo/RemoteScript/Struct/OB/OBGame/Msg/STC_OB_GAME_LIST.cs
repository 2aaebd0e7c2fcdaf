/*
 * Requests and receives the list of games that can be watched. OBGameListSend writes one byte, the
 * game type from its first Init argument. OBGameListRev replaces OBGameSystem.mMapRoom with the
 * games in the reply while reading, so the map is already rebuilt when Invoke runs the list
 * listeners through OnUpdateData.
 */
using selneRo.Generic.Assets.Scripts.RemoteScript.Struct;
using selneRo.Project.Assets.Scripts.OB;
using System.Collections.Generic;
using selneRo.Project.Assets.Scripts.RemoteScript;
using System;

namespace selneRo.RemoteScript.Struct.OB.OBGame.Msg
{

	class OBGameListRev : AutoIReceriver<OBGameListRev>, IReceriver
    {
        public OBGameListRev()
        {

        }

        public bool Read(BaseStructRev mRev)
        {
            // The stored type comes from the reply byte, not from what was sent.
            OBGameSystem.GetInstance().mGameType = (OBGameInfo.eOBGameType)mRev.ReadByte();
            // Cleared first so that games missing from this reply do not stay in the map.
            OBGameSystem.GetInstance().mMapRoom.Clear();
            int count = mRev.ReadShort();    // 战斗个数
            for (int i = 0; i < count; ++i)
            {
                OBGameInfo info = new OBGameInfo();
                info.ServerID = mRev.ReadInt();
                info.GameID = mRev.ReadInt();
                info.ElapseTime = mRev.ReadInt();
                info.PVPMode = mRev.ReadInt();
                info.Port = mRev.ReadInt();
                info.Protocl = mRev.ReadInt();
                info.IP = mRev.ReadBString();

                // Both team scores come before either team's player block.
                info.m_ObTeamInfo[0].Score = mRev.ReadInt();
                info.m_ObTeamInfo[1].Score = mRev.ReadInt();

                for (int j = 0; j < 2; ++j)
                {
                    // A count of 0 or less leaves that team's list null and its name, icon, id and
                    // server id at their defaults.
                    int teamPlayerCount = mRev.ReadShort();    // 每个队伍人数
                    if (teamPlayerCount > 0)
                    {
                        info.m_ObTeamInfo[j].mLstPlayerInfos = new List<OBPlayerInfo>();
                        for (int k = 0; k < teamPlayerCount; ++k)
                        {
                            OBPlayerInfo playerInfo = new OBPlayerInfo();
                            playerInfo.nSumSrvID = mRev.ReadInt();
                            playerInfo.nSumID = mRev.ReadInt();
                            playerInfo.HeadIcon = mRev.ReadInt();
                            playerInfo.HeadFrame = mRev.ReadInt();
                            playerInfo.PlayerName = mRev.ReadBString();
                            playerInfo.HeroID = mRev.ReadInt();
                            playerInfo.TeamName = mRev.ReadBString();
                            playerInfo.TeamID = mRev.ReadInt();
                            playerInfo.TeamIcon = mRev.ReadInt();
                            playerInfo.TeamServerID = mRev.ReadInt();

                            info.m_ObTeamInfo[j].mLstPlayerInfos.Add(playerInfo);
                            // Team-level fields come from the first player only; the copies
                            // carried by later players are not used for the team.
                            if (k == 0)
                            {
                                info.m_ObTeamInfo[j].TeamName = playerInfo.TeamName;
                                info.m_ObTeamInfo[j].HeadIcon = playerInfo.TeamIcon;
                                info.m_ObTeamInfo[j].TEAMID = playerInfo.TeamID;
                                info.m_ObTeamInfo[j].TeamServerID = playerInfo.TeamServerID;
                            }
                        }
                    }
                }

                // ServerID fills the high 32 bits and GameID is added below it, e.g. ServerID 3
                // and GameID 7 give 3 * 4294967296 + 7 = 12884901895.
                long key = ((long)info.ServerID << 32) + info.GameID;
                // If the same server and game pair appears twice, the first entry is kept and the
                // later one is read but dropped.
                if (!OBGameSystem.GetInstance().mMapRoom.ContainsKey(key))
                {
                    OBGameSystem.GetInstance().mMapRoom.Add(key, info);
                }
            }
            
            return true;
        }

        public void Invoke()
        {
            OBGameSystem.GetInstance().OnUpdateData();
        }

        public bool ShouldInvoke()
        {
            return true;
        }
    }

    class OBGameListSend : AutoISender<OBGameListSend>, ISender
    {
        private byte mRoomMode;

        public OBGameListSend()
        {

        }

        public bool Write(BaseStructSend send)
        {
            try
            {
                send.WriteByte(this.mRoomMode);
            }
            catch (Exception e)
            {
                ConnectProtocoolHelper.WriteError(this, e);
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
            // Null or empty arguments make Init fail, so nothing is written.
            if (datas == null || datas.Length < 1)
            {
                return false;
            }
            // datas[0] is unboxed as the enum, so a boxed value of an unrelated type throws
            // InvalidCastException; the value is then narrowed to a byte.
            OBGameInfo.eOBGameType eGameType = (OBGameInfo.eOBGameType)datas[0];
            this.mRoomMode = (byte)eGameType;
            return true;
        }
    }
}
