/*
 * Holds the summary of one recorded match and fills it either from a server message (ReadFromMsg)
 * or from a local binary file (ReadFromFile), and writes it back with WriteToFile. The file layout
 * is versioned: WriteToFile always stamps the current s_iVersion and writes every field, while
 * ReadFromFile skips or defaults the fields that older versions lack. After a successful read it
 * marks the object as current, so a later write produces the newest layout. Both readers end with
 * the same two-team player block, and the first player of each team also sets that team's name,
 * icon, ID and server ID. IsLoading and IsFinish report state from the load task and the total
 * file count.
 */
namespace selneRo.Project.Assets.Scripts.OB
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using selneRo.GameLogic.OB;
    using selneRo.Project.Assets.Scripts.RemoteScript;
    using xGameUtility;

    public class CRecordInfo
    {
        /// <summary>
        /// Version of the layout this object was read from; ReadFromFile overwrites it with the
        /// file's value and resets it to s_iVersion once the read succeeds.
        /// </summary>
        public int m_iVersion = s_iVersion;
        public OnRecordInfoChanged m_onRecordInfChanged;
        private string m_strRemoteName;
        public string m_strName = string.Empty;
        public int m_iID;
        public byte m_cRecommendFlag;
        public string m_strUrl;
        public int m_iElapseTime;
        public byte m_WinTeam;
        public int m_iFans;
        public int currentLookingCount;
        public byte m_cCombatMode;
        public int m_iAvgScore;
        /// <summary>
        /// Two teams, indexed 0 and 1 by every loop below; each reader fills the entries in place
        /// rather than replacing them.
        /// </summary>
        public OBTeamInfo[] m_ObTeamInfo = new OBTeamInfo[2];
        public int m_iClientVer;
        public int m_iTotalFiles;
        public int m_iDownLoadProgress;
        public int m_iCost;
        public int m_iBattleOpenTime;
        public int m_iMVPID;
        public int m_idx = -1;
        public string m_strTourmentStep = string.Empty;
        internal OBRecordLoadTask m_LoadTask;
        /// <summary>
        /// Current file layout version; WriteToFile always writes this, and ReadFromFile branches
        /// on anything lower, so a new field written here needs a version-guarded read there.
        /// </summary>
        private static int s_iVersion = 6;

        public bool IsLoading()
        {
            return (this.m_LoadTask != null);
        }

        /// <summary>
        /// A record counts as finished once it reports at least one file; a total of zero or less
        /// means not finished.
        /// </summary>
        public bool IsFinish()
        {
            return (this.m_iTotalFiles > 0);
        }

        /// <summary>
        /// Reads fields in the exact order the message carries them, so moving any read shifts
        /// every later value. Exceptions from the reader are not caught here, and whenever the
        /// method returns, it returns true.
        /// </summary>
        public bool ReadFromMsg(BaseStructRev mRev)
        {
            // The message carries a one-byte config ID, not the URL itself; OBRecordSystem maps
            // that ID to the URL.
            int urlConfigId = mRev.ReadByte();
            this.m_strUrl = TSingleton<OBRecordSystem>.GetInstance().GetUrlByConfig(urlConfigId);
            this.m_iID = mRev.ReadInt();
            this.m_cRecommendFlag = mRev.ReadByte();
            this.RemoteName = mRev.ReadBString();
            this.m_iElapseTime = mRev.ReadInt();
            this.m_iFans = mRev.ReadInt();
            this.currentLookingCount = mRev.ReadInt();
            this.m_cCombatMode = mRev.ReadByte();
            this.m_iAvgScore = mRev.ReadInt();
            this.m_iClientVer = mRev.ReadInt();
            this.m_iTotalFiles = mRev.ReadInt();
            this.m_iCost = mRev.ReadInt();
            this.m_iMVPID = mRev.ReadInt();
            // Paid records, or records with an empty name, show the numeric ID instead: ID 12345
            // with cost 10 gets the name "12345".
            if ((this.m_iCost > 0) || (this.RemoteName.Length == 0))
            {
                this.RemoteName = this.m_iID.ToString();
            }
            // Each team starts with a 16-bit player count; a count of zero or less skips the team
            // and leaves its player list as it was.
            for (int i = 0; i < 2; i++)
            {
                int playerCount = mRev.ReadShort();
                if (playerCount <= 0)
                {
                    continue;
                }
                this.m_ObTeamInfo[i].mLstPlayerInfos = new List<OBPlayerInfo>();
                for (int j = 0; j < playerCount; j++)
                {
                    OBPlayerInfo item = new OBPlayerInfo();
                    item.nSumSrvID = mRev.ReadInt();
                    item.nSumID = mRev.ReadInt();
                    item.HeadIcon = mRev.ReadInt();
                    item.HeadFrame = mRev.ReadInt();
                    item.PlayerName = mRev.ReadBString();
                    item.HeroID = mRev.ReadInt();
                    item.TeamName = mRev.ReadBString();
                    item.TeamID = mRev.ReadInt();
                    item.TeamIcon = mRev.ReadInt();
                    item.TeamServerID = mRev.ReadInt();
                    this.m_ObTeamInfo[i].mLstPlayerInfos.Add(item);
                    // The first player's team data stands for the whole team.
                    if (j == 0)
                    {
                        this.m_ObTeamInfo[i].TeamName = item.TeamName;
                        this.m_ObTeamInfo[i].HeadIcon = item.TeamIcon;
                        this.m_ObTeamInfo[i].TEAMID = item.TeamID;
                        this.m_ObTeamInfo[i].TeamServerID = item.TeamServerID;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Returns false for a null stream or for any exception, which is logged; after a partial
        /// read, the fields read so far keep their new values.
        /// </summary>
        public bool ReadFromFile(FileStream fr)
        {
            if (fr == null)
            {
                return false;
            }
            // The file path stays as the remote name if the read fails before the stored name is
            // reached.
            this.m_strRemoteName = fr.Name;
            try
            {
                BinaryReader reader = new BinaryReader(fr);
                this.m_iVersion = reader.ReadInt32();
                this.m_strUrl = reader.ReadString();
                this.m_strRemoteName = reader.ReadString();
                this.m_strName = reader.ReadString();
                // Versions 2 and lower store an 8-byte value here that is read only to advance the
                // stream; the elapse time then starts at 0.
                if (this.m_iVersion <= 2)
                {
                    long num2 = reader.ReadInt64();
                    this.m_iElapseTime = 0;
                }
                else
                {
                    this.m_iElapseTime = reader.ReadInt32();
                }
                // The ID exists from version 2, and the winning team byte from version 3.
                if (this.m_iVersion > 1)
                {
                    this.m_iID = reader.ReadInt32();
                    if (this.m_iVersion > 2)
                    {
                        this.m_WinTeam = reader.ReadByte();
                    }
                }
                this.m_iFans = reader.ReadInt32();
                this.m_cCombatMode = reader.ReadByte();
                this.m_iAvgScore = reader.ReadInt32();
                // Before version 5 the client version was stored as a string, which is converted
                // to an int here.
                if (this.m_iVersion > 4)
                {
                    this.m_iClientVer = reader.ReadInt32();
                }
                else
                {
                    this.m_iClientVer = OBRecordSystem.VersionConvert(reader.ReadString());
                }
                this.m_iTotalFiles = reader.ReadInt32();
                this.m_iDownLoadProgress = reader.ReadInt32();
                if (this.m_iVersion > 2)
                {
                    this.m_iBattleOpenTime = reader.ReadInt32();
                }
                // Version 6 adds the tournament step string; versions 4 and 5 have a single byte
                // at this spot, which is read and dropped.
                if (this.m_iVersion > 5)
                {
                    this.m_strTourmentStep = reader.ReadString();
                }
                else if (this.m_iVersion > 3)
                {
                    byte num5 = reader.ReadByte();
                }
                // A missing or nonpositive elapse time is estimated as 60 per file: 12 files give
                // 720.
                if (this.m_iVersion <= 2)
                {
                    if (this.m_iElapseTime <= 0)
                    {
                        this.m_iElapseTime = this.m_iTotalFiles * 60;
                    }
                }
                else if (this.m_iElapseTime <= 0)
                {
                    this.m_iElapseTime = this.m_iTotalFiles * 60;
                }
                // The same two-team block as ReadFromMsg, but with BinaryReader types: an Int16
                // count, Int32 numbers and length-prefixed strings.
                for (int i = 0; i < 2; i++)
                {
                    int playerCount = reader.ReadInt16();
                    if (playerCount <= 0)
                    {
                        continue;
                    }
                    this.m_ObTeamInfo[i].mLstPlayerInfos = new List<OBPlayerInfo>();
                    for (int j = 0; j < playerCount; j++)
                    {
                        OBPlayerInfo item = new OBPlayerInfo();
                        item.nSumSrvID = reader.ReadInt32();
                        item.nSumID = reader.ReadInt32();
                        item.HeadIcon = reader.ReadInt32();
                        item.HeadFrame = reader.ReadInt32();
                        item.PlayerName = reader.ReadString();
                        item.HeroID = reader.ReadInt32();
                        item.TeamName = reader.ReadString();
                        item.TeamID = reader.ReadInt32();
                        item.TeamIcon = reader.ReadInt32();
                        item.TeamServerID = reader.ReadInt32();
                        this.m_ObTeamInfo[i].mLstPlayerInfos.Add(item);
                        if (j == 0)
                        {
                            this.m_ObTeamInfo[i].TeamName = item.TeamName;
                            this.m_ObTeamInfo[i].HeadIcon = item.TeamIcon;
                            this.m_ObTeamInfo[i].TEAMID = item.TeamID;
                            this.m_ObTeamInfo[i].TeamServerID = item.TeamServerID;
                        }
                    }
                }
                // Marks the object as holding the current layout only after every read has
                // succeeded.
                this.m_iVersion = s_iVersion;
            }
            catch (Exception exception)
            {
                DevDebug.LogError("CRecordInfo ReadFromFile error:" + exception.Message);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Writes the version 6 layout in the order ReadFromFile reads it, so any change here must
        /// be mirrored there. A null stream writes nothing, and exceptions are logged rather than
        /// thrown, so a caller cannot tell a failed write from a good one.
        /// </summary>
        public void WriteToFile(FileStream fw)
        {
            if (fw == null)
            {
                return;
            }
            try
            {
                BinaryWriter writer = new BinaryWriter(fw);
                // Always writes the current version, whatever version the object was read from.
                writer.Write(s_iVersion);
                writer.Write(this.m_strUrl);
                writer.Write(this.m_strRemoteName);
                writer.Write(this.m_strName);
                writer.Write(this.m_iElapseTime);
                writer.Write(this.m_iID);
                writer.Write(this.m_WinTeam);
                writer.Write(this.m_iFans);
                writer.Write(this.m_cCombatMode);
                writer.Write(this.m_iAvgScore);
                writer.Write(this.m_iClientVer);
                writer.Write(this.m_iTotalFiles);
                writer.Write(this.m_iDownLoadProgress);
                writer.Write(this.m_iBattleOpenTime);
                writer.Write(this.m_strTourmentStep);
                for (int i = 0; i < 2; i++)
                {
                    // A team with no list is written with count 0, which ReadFromFile skips.
                    short playerCount = 0;
                    if (this.m_ObTeamInfo[i].mLstPlayerInfos != null)
                    {
                        playerCount = (short) this.m_ObTeamInfo[i].mLstPlayerInfos.Count;
                    }
                    writer.Write(playerCount);
                    for (int j = 0; j < playerCount; j++)
                    {
                        OBPlayerInfo info = this.m_ObTeamInfo[i].mLstPlayerInfos[j];
                        writer.Write(info.nSumSrvID);
                        writer.Write(info.nSumID);
                        writer.Write(info.HeadIcon);
                        writer.Write(info.HeadFrame);
                        writer.Write(info.PlayerName);
                        writer.Write(info.HeroID);
                        writer.Write(info.TeamName);
                        writer.Write(info.TeamID);
                        writer.Write(info.TeamIcon);
                        writer.Write(info.TeamServerID);
                    }
                }
            }
            catch (Exception exception)
            {
                DevDebug.LogError("CRecordInfo WriteToFile error:" + exception.Message);
            }
        }

        public string RemoteName
        {
            get
            {
                return this.m_strRemoteName;
            }
            set
            {
                this.m_strRemoteName = value;
            }
        }

        public delegate void OnRecordInfoChanged();
    }
}
