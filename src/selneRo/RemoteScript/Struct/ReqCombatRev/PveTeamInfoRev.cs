/*
 * Parses the team roster of a PVE combat and moves the client into hero selection. Read takes the
 * combat id and map id, then, for each team, a team id and its characters. Each character has an
 * id, server id, icon, 32-byte name and rank, and Read registers it with LevelInfoManager at
 * loading progress 0. Invoke passes the ids and teams to CombatDataRemoteManager, switches to the
 * hero select state, sets InCombatSever and drops the list.
 */
using System;
using System.Collections.Generic;
using selneRo.Project.Assets.Scripts.RemoteScript;
using UnityEngine;
using xGameUtility;
using selneRo.Project.Assets.Scripts.DataManager.Combat;
using selneRo.GameLogic.GameHallLogic;
using selneRo.Project.Assets.Scripts.GameStates;
using selneRo.GameLogic.GameStrategy;
using selneRo.GameLogic.GameHallLogic.SelectHero;
using selneRo.Project.Assets.Scripts.LevelScript.LevelConfig;

namespace selneRo.RemoteScript.Struct.ReqCombatRev
{
    /// <summary>
    /// 队伍信息 -----JoinCombatSuccessRev  备用
    /// </summary>
    class PveTeamInfoRev:AutoIReceriver<PveTeamInfoRev>
    {
        int mCombatid;
        int mapid;
        int teamCount;
        int charCount;
        List<CombatTeamInfo> mTeamList;
        #region IReceriver 成员

        public bool Read(BaseStructRev mRev)
        {
            mTeamList = new List<CombatTeamInfo>();
            try
            {
                mCombatid = mRev.ReadInt();
                // A combat id of 0 rejects the message before anything else is read.
                if (mCombatid == 0)
                {
                    return false;
                }
                mapid = mRev.ReadInt();//场景id
                teamCount = mRev.ReadByte();//队伍数
                for (int i = 0; i < teamCount; i++)
                {
                    CombatTeamInfo mTeamInfo = new CombatTeamInfo();
                    // Added before its fields are filled; the list holds the same object, so the
                    // later assignments still show through it.
                    mTeamList.Add(mTeamInfo);

                    mTeamInfo.teamid = mRev.ReadByte();//队伍id
                    // Overwritten for each team, so it only holds the current team's count.
                    charCount = mRev.ReadByte();//角色数
                    for (int j = 0; j < charCount; j++)
                    {
                        CombatCharInfo mCombatCharInfo = new CombatCharInfo();
                        int charid = mRev.ReadInt();// 角色id
                        mCombatCharInfo.ServerID = mRev.ReadShort();//角色所在远程服务器id
                        mCombatCharInfo.CharIcon = mRev.ReadInt();// 相对应的头像ID;
                        // The name comes after the icon and before the rank, and this read order
                        // must match the server layout.
                        string charName = mRev.ReadFixedString(32);// 角色名

                        mCombatCharInfo.setCharInfo(charid, charName);
                        mCombatCharInfo.CharRank = mRev.ReadInt();//角色排名
                        mTeamInfo.setCharInfo(mCombatCharInfo);
                        //设置进入战斗的人数
                        TSingleton<LevelInfoManager>.GetInstance().UpdatePlayerLoadingProgress(charid, 0);//新进来加入
                    }
                }
               
            }
            catch (Exception ex)
            {
                // Loading-progress entries added for characters parsed before the exception stay
                // in LevelInfoManager.
                return false;

            }
            return true;
        }

        public void Invoke()
        {
            /// 更新战斗服务器传送进来的数据
            //设置信息
            TSingleton<CombatDataRemoteManager>.GetInstance().UpdatePveInitMsg(mCombatid, mapid);
            TSingleton<CombatDataRemoteManager>.GetInstance().UpdatePveTeamMsg(mTeamList);
            // Runs after both updates, so the state change follows the new combat and team data
            // being stored.
            TSingleton<GameStateMgr>.GetInstance().ChangeState(GameState.GameState_SeleteHero);
            //已进入PVP服务器
            TSingleton<LevelInfoManager>.GetInstance().InCombatSever.Value = true;
            mTeamList = null;
        }

        public bool ShouldInvoke()
        {
            return true;
        }

        #endregion
    }
}
