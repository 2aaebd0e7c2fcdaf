/*
 * Builds the pre-battle team list and drives PreBattlePrepareSystem with it. Read takes the combat
 * mode, the remaining prepare time and a nested team and character list, and turns the list into
 * PreBattleCharacterInfo entries. Invoke first sets the remote combat mode. If the system has not
 * been entered yet, Invoke stores the list and enters the system, or it sets WaitEnter instead
 * while in battle or while a level is loading. If the system was already entered, Invoke replaces
 * the list and calls Refresh.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using selneRo.Project.Assets.Scripts.RemoteScript;
using selneRo.Project.Assets.Scripts.DataManager.Combat;
using selneRo.GameLogic.GameHallLogic.PreBattle;
using selneRo.Project.Assets.Scripts.GameLogic.GameStrategy.Combat;
using selneRo.Project.Assets.Scripts.GameStates;
using xGameUtility;
 
namespace selneRo.RemoteScript.Struct
{
    class PvpPreBattleTeamListRev : AutoIReceriver<PvpPreBattleTeamListRev>, IReceriver
    {

        int mTeamCount;
        byte mCombatMode;
        List<PreBattleCharacterInfo> mCharacterInfoList;
        /// <summary>
        /// The default of 60 lasts only until a Read reaches the time byte; a Read that fails after
        /// that byte still keeps the new value.
        /// </summary>
        int mLastTime = 60;
        public PvpPreBattleTeamListRev()
        {
        }

        public bool Read(BaseStructRev bev)
        {
            DevDebug.Log("--- PvpPreBattleTeamListRev Read ----");
            try
            {
                // A new list is made on each Read, so a failed read leaves only the entries parsed
                // before the failure.
                mCharacterInfoList = new List<PreBattleCharacterInfo>();
                mCombatMode = bev.ReadByte();
                // The time comes from a single byte, so it ranges from 0 to 255.
                mLastTime = bev.ReadByte();
                mTeamCount = bev.ReadShort();
                for (int i = 0; i < mTeamCount; i++)
                {
                    // Each team block is a team index byte and a short character count, followed
                    // for each character by an int id, a short position, an int power, an int hero
                    // id and a ready byte; two teams of five characters give ten entries.
                    int nTeamIndex = bev.ReadByte();
                    int nCharCount = bev.ReadShort();
                    for (int j = 0; j < nCharCount; j++)
                    {
                        int nCharId = bev.ReadInt();
                        int nPosIndex = bev.ReadShort();
                        int nPower = bev.ReadInt();
                        int nHeroID = bev.ReadInt();
                        // Only 1 counts as ready.
                        bool bReady = (bev.ReadByte() == 1 ? true : false);

                        mCharacterInfoList.Add(
                            new PreBattleCharacterInfo(nTeamIndex, nCharId, nPosIndex, nPower, nHeroID, bReady));
                    }
                }
            }
            catch (Exception e)
            {
                ConnectProtocoolHelper.ReadError(this, e);
                return false;
            }

            return true;
        }

        public void Invoke()
        {
            DevDebug.Log("--- PvpPreBattleTeamListRev Invoke ----");
            TSingleton<CombatDataRemoteManager>.GetInstance().SetRemoteMode((RemoteCombatMode)mCombatMode);
            // First arrival: the list and time are stored, and then the system is entered now or
            // WaitEnter is set, depending on the current game state.
            if (!TSingleton<PreBattlePrepareSystem>.GetInstance().HasEnter)
            {
                TSingleton<PreBattlePrepareSystem>.GetInstance().SetPreBattleList(mCharacterInfoList);             
                TSingleton<PreBattlePrepareSystem>.GetInstance().LastPrepareTime = mLastTime;
                // Entering is allowed in any state except battle and level loading, and in those
                // two states WaitEnter is set to true instead.
                if (TSingleton<GameStateMgr>.GetInstance().CurrentState != GameState.GameState_Battle && TSingleton<GameStateMgr>.GetInstance().CurrentState != GameState.GameState_LoadingLevel)
                {
                    TSingleton<PreBattlePrepareSystem>.GetInstance().Enter();
                    TSingleton<PreBattlePrepareSystem>.GetInstance().WaitEnter = false;
                }
                else
                {
                    TSingleton<PreBattlePrepareSystem>.GetInstance().WaitEnter = true;
                }
            }
            else
            {
                // Already entered: the list and time are replaced first, and then Refresh is
                // called without calling Enter again.
                TSingleton<PreBattlePrepareSystem>.GetInstance().SetPreBattleList(mCharacterInfoList);               
                TSingleton<PreBattlePrepareSystem>.GetInstance().LastPrepareTime = mLastTime;
                TSingleton<PreBattlePrepareSystem>.GetInstance().Refresh();
            }
        }

        public bool ShouldInvoke()
        {
            return true;
        }
    }
}
