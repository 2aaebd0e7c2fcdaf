/*
 * Parses a combat character record from the server: combat id, character id, name, online status
 * and rank, read in that exact order. Read reports any exception through
 * ConnectProtocoolHelper.ReadError and returns false. ShouldInvoke always returns true.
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

namespace selneRo.Generic.Assets.Scripts.RemoteScript.Struct.CombatRev
{
    class CombatCharInfoRev : Project.Assets.Scripts.RemoteScript.AutoIReceriver<CombatCharInfoRev>
    {
        private int mCombatid;
        private int mCharid;
        private int mOnlineStatus;
        private int mRank;
        private string mCharName;

        public CombatCharInfoRev()
        {
        }

        public bool Read(Project.Assets.Scripts.RemoteScript.BaseStructRev mRev)
        {
            try
            {
                mCombatid = mRev.ReadInt();
                mCharid = mRev.ReadInt();
                // The name is read as a fixed-width field of 32, between the character id and the
                // online status.
                mCharName = mRev.ReadFixedString(32);
                mOnlineStatus = mRev.ReadInt();
                // Rank is sent as one byte, so it ranges from 0 to 255 even though it is stored in
                // an int.
                mRank = mRev.ReadByte();
            }
            catch (System.Exception e)
            {
                // Fields assigned before the failure keep their new values; the rest keep their
                // old ones.
                Project.Assets.Scripts.RemoteScript.ConnectProtocoolHelper.ReadError(this, e);
                return false;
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
