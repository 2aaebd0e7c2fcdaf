/*
 * Decodes the server's combat-start message, which lists each team and its characters, then hands
 * the data to the combat data manager and moves the client toward the match. Read walks the stream
 * in a fixed order. It reads the combat id and map id, then a byte team count. For each team it
 * reads the team id, the main team id and a byte character count, followed by the fields of each
 * character. It then reads the main team id, a short-counted list of badge entries and a flags
 * byte. Badge entries are matched to characters already read through GetCombatCharInfoByCharID.
 * Invoke consumes the list built by Read, so Read must run first, and Invoke clears the list
 * afterwards.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using selneRo.Project.Assets.Scripts.RemoteScript;
using selneRo.Project.Assets.Scripts.DataManager.Combat;
using selneRo.Project.Assets.Scripts.DataManager;
using selneRo.Project.Assets.Scripts.GameStates;
using selneRo.GameLogic.GameHallLogic.PreBattle;
using selneRo.Project.Assets.Scripts.LevelScript.LevelConfig;
using xGameUtility;

namespace selneRo.Generic.Assets.Scripts.RemoteScript.Struct.CombatRev//CombatRev

{
    class CombatTeamInfoRev : AutoIReceriver<CombatTeamInfoRev>
    {

        int mCombatid;

        int mapid;

        int teamCount;

        /// <summary>
        /// This field is overwritten for each team, so after Read it holds only the last team's
        /// character count.
        /// </summary>
        int charCount;

        int mainTeamId;


        List<Project.Assets.Scripts.DataManager.Combat.CombatTeamInfo> mTeamList;

        /// <summary>
        /// bReconnect and bVoice come from bits 0x01 and 0x02 of the trailing flags byte, and both
        /// are false when that byte is not read.
        /// </summary>
        bool                    bReconnect;

        bool                    bVoice;

        public bool Read(BaseStructRev mRev) {
            // Each Read creates a fresh list. Invoke nulls the field once it has passed the list
            // on, so each message carries its own list.
            mTeamList = new List<CombatTeamInfo>();

            try {
                mCombatid = mRev.ReadInt();
                mapid = mRev.ReadInt();
                teamCount = mRev.ReadByte();
                for (int i = 0; i < teamCount; i++) {
                    CombatTeamInfo teamInfo = new CombatTeamInfo();
                    // The team is added to the list before its fields are read. A read that throws
                    // partway through can therefore leave a partly filled team in mTeamList.
                    mTeamList.Add(teamInfo);
                    teamInfo.teamid = mRev.ReadByte();
                    teamInfo.Mainteamid = mRev.ReadInt();
                    charCount = mRev.ReadByte();
                    for (int j = 0; j < charCount; j++) {
                        CombatCharInfo charInfo = new CombatCharInfo();

                        int actorid = mRev.ReadInt();
                        charInfo.ServerID =             mRev.ReadShort();
                        charInfo.CharIcon =             mRev.ReadInt();
                        charInfo.HeadFrame =            mRev.ReadInt();
                        charInfo.CountryID =            mRev.ReadInt();
                        // The name occupies a fixed 32-unit field between CountryID and CharRank.
                        // Nothing on the wire is delimited, so the field order must match the
                        // sender exactly.
                        string name = mRev.ReadFixedString(32);
                        // setCharInfo takes the actor id and the name together, so it can only be
                        // called after both have been read.
                        charInfo.setCharInfo(actorid, name);
                        charInfo.CharRank =             mRev.ReadInt();
                        teamInfo.setCharInfo(charInfo);

                        // Loading progress is updated for each actor as soon as its record is
                        // decoded, before the rest of the message is read.
                        TSingleton<LevelInfoManager>.GetInstance().
                            UpdatePlayerLoadingProgress(actorid);
                    }
                }

                mainTeamId = mRev.ReadInt();

                // The badge count is read as a short, unlike the byte counts used for teams and
                // characters.
                int corpNumCount = mRev.ReadShort();

                for (int k = 0; k < corpNumCount; ++k)
                {
                    int roleID = mRev.ReadInt();
                    int corporationBadgeIconID = mRev.ReadInt();
                    int corporationBadgeServerID = mRev.ReadShort();

                    // Badge entries name characters by role id, and the lookup searches every team
                    // read above. An entry whose id is not found, or is zero or below, is still
                    // read from the stream but is dropped.
                    CombatCharInfo combatCharInfo = GetCombatCharInfoByCharID(mTeamList, roleID);
                    if (combatCharInfo != null)
                    {
                        combatCharInfo.corpsIconID = corporationBadgeIconID;
                        combatCharInfo.corpsServerID = corporationBadgeServerID;
                    }
                }


                // One flags byte is read only when CheckEnded(1) returns true. For example, 0x03
                // sets both flags and 0x02 sets only bVoice. Otherwise both flags are false.
                if (mRev.CheckEnded(1)) 
                {
                    byte info = mRev.ReadByte();
                    bReconnect = 0 != (info & 0x01);
                    bVoice = 0 != (info & 0x02);
                }
                else
                {
                    bReconnect = false;
                    bVoice = false;
                }

            } catch (Exception) {
                // Any decode exception makes Read return false without calling ReadError.
                return false;
            }
            return true;
        }


        public void Invoke() {
            UserData u = TSingleton<UserData>.GetInstance();
            // The voice flag is stored on UserData before the combat and team data are passed on.
            u.YuYinOpen = this.bVoice;
            TSingleton<CombatDataRemoteManager>.GetInstance().
                UpdatePvpInitMsg(mCombatid, mapid, mainTeamId);
            TSingleton<CombatDataRemoteManager>.GetInstance().
                UpdatePvpTeamMsg(mTeamList);
            // The list is cleared after it has been handed to the manager, so a second Invoke
            // without a new Read passes null to UpdatePvpTeamMsg.
            mTeamList = null;
            // On reconnect, the state change, the PreBattlePrepareSystem exit and the
            // BReStartConnect reset are all skipped, and only the data updates above take effect.
            // In a new combat, non-matching games switch to hero selection, while matching games
            // set InCombatSever instead.
            if (!bReconnect) {
                if (!TSingleton<UserData>.GetInstance().IsMatchingGame) {
                    TSingleton<GameStateMgr>.GetInstance().ChangeState(GameState.GameState_SeleteHero);
                }
                else {
                    TSingleton<LevelInfoManager>.GetInstance().InCombatSever.Value = true;
                }
                TSingleton<PreBattlePrepareSystem>.GetInstance().Exit();
                TSingleton<CombatDataRemoteManager>.GetInstance().BReStartConnect = false;
            }

        }

        public bool ShouldInvoke() {
            return true;
        }


        /// <summary>
        /// 根据char id 查找英雄信息
        /// </summary>
        public CombatCharInfo GetCombatCharInfoByCharID(List<CombatTeamInfo> teamList, int charId)
        {

            CombatCharInfo combatCharInfo = null;

            if (null == teamList || charId <= 0)
            {
                return combatCharInfo;
            }

            // This local shadows the field teamCount, and the field is left untouched here.
            int teamCount = teamList.Count;

            for (int i = 0; i < teamCount; ++i)
            {

                CombatTeamInfo teamInfo = teamList[i];

                if (teamInfo == null)
                {
                    continue;
                }

                combatCharInfo = teamInfo.GetCombatChar(charId);

                if (combatCharInfo != null)
                {
                    return combatCharInfo;
                }

            }

            return combatCharInfo;

        }

    }
}
