/*
 * Receives a boss notice made of a hero instance id and a boss type byte, and forwards both
 * unchanged to BattleNoticePVP.OnServerNotifyBossInfo. A read failure is reported through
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
using selneRo.Project.Assets.Scripts.GameLogic.GameStrategy.Combat;
using selneRo.GameLogic.Others.BattleNoticeSystem;

namespace selneRo.Project.Assets.Scripts.DataManager.Combat.Struct
{
    class CombatKillBossRev : Project.Assets.Scripts.RemoteScript.AutoIReceriver<CombatKillBossRev>
    {
        private int heroInstanceId;
        private byte byteBossType;

        public CombatKillBossRev()
        {
        }

        public bool Read(Project.Assets.Scripts.RemoteScript.BaseStructRev mRev)
        {
            try
            {
                // The instance id is sent as a short, so only ids from -32768 to 32767 can be
                // carried even though the field is an int.
                heroInstanceId = mRev.ReadShort();
                // The boss type is one byte, from 0 to 255.
                byteBossType = mRev.ReadByte();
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
            BattleNoticePVP.GetInstance().OnServerNotifyBossInfo(heroInstanceId, byteBossType);
        }

        public bool ShouldInvoke()
        {
            return true;
        }
    }
}
