/*
 * Receives the winning team of a finished combat as one byte. When invoked, it records the team in
 * LevelInfoManager, raises the level's ELE_COMBAT_END event with a CombatEndArgs carrying the same
 * team, then clears RemoteManager's BWaitHeart flag. A read failure is reported through
 * ConnectProtocoolHelper.ReadError and returns false.
 */
using System;
using UnityEngine;
using selneRo.Project.Assets.Scripts.DataManager.Combat;
using selneRo.Project.Assets.Scripts.LevelScript;
using selneRo.Project.Assets.Scripts.LevelScript.LevelConfig;
using selneRo.Project.Assets.Scripts.LevelScript.LevelUtility;
using selneRo.Project.Assets.Scripts.DataManager;
using selneRo.Project.Assets.Scripts.DataManager.Char;
using selneRo.Project.Assets.Scripts.DataManager.Combat;
using selneRo.Project.Assets.Scripts.GameLogic.PlayerBag;
using xGameData;

namespace selneRo.Project.Assets.Scripts.DataManager.Combat.Struct
{
    class CombatEndRev : Project.Assets.Scripts.RemoteScript.AutoIReceriver<CombatEndRev>
    {
        private int iWinTeamID;
        public CombatEndRev()
        {
        }

        public bool Read(Project.Assets.Scripts.RemoteScript.BaseStructRev mRev)
        {
            try
            {
                iWinTeamID = mRev.ReadByte();
            }
            catch (System.Exception e)
            {
                Project.Assets.Scripts.RemoteScript.ConnectProtocoolHelper.ReadError(this, e);
                return false;
            }

            return true;
        }

        public void Invoke()
        {
            // Stored before the event is raised, so handlers running inside RaiseEvent can already
            // read the winner from WinTeam.
            LevelInfoManager.GetInstance().WinTeam.Value = iWinTeamID;
            CombatEndArgs teventArgs = xGameUtility.TEventArgs<CombatEndArgs>.AutoCreate();
            teventArgs.WinTeam = iWinTeamID;

            // Raised with a null sender; the team also travels in the args.
            xGameUtility.TSingleton<LevelEventManager>.GetInstance().RaiseEvent(LevelEventDefine.ELE_COMBAT_END,null, teventArgs);

            Project.Assets.Scripts.RemoteScript.RemoteManager.GetInstance().BWaitHeart = false;
        }

        public bool ShouldInvoke()
        {
            return true;
        }
    }
}
