/*
 * Receives a hero respawn notice carrying an id and a position, and passes both to
 * CombatStrategy.OnServerNotifyRespawn. Read takes four shorts in the order id, x, y, z. A failure
 * is reported through ConnectProtocoolHelper.ReadError and returns false.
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
using selneRo.Project.Assets.Scripts.GameLogic.GameStrategy.Combat;

namespace selneRo.Generic.Assets.Scripts.RemoteScript.Struct.CombatRev
{
    class CombatHeroReviveRev : Project.Assets.Scripts.RemoteScript.AutoIReceriver<CombatHeroReviveRev>
    {
        private int reviveId;
        private int x;
        private int y;
        private int z;

        public CombatHeroReviveRev()
        {
        }

        public bool Read(Project.Assets.Scripts.RemoteScript.BaseStructRev mRev)
        {
            try
            {
                reviveId = mRev.ReadShort();
                // Coordinates arrive as shorts, so each is a whole number from -32768 to 32767.
                x = mRev.ReadShort();
                y = mRev.ReadShort();
                z = mRev.ReadShort();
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
            // The ints become floats in the Vector3; for example, x=120, y=0, z=-45 gives (120.0,
            // 0.0, -45.0).
            CombatStrategy.GetInstance().OnServerNotifyRespawn(reviveId, new Vector3(x, y, z));
        }

        public bool ShouldInvoke()
        {
            return true;
        }
    }
}
