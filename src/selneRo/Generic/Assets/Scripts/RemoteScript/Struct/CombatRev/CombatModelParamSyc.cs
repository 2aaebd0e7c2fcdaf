/*
 * Receives one byte from the server and writes it into the static setting
 * DefaultSettingDefine.AttackStateType, so the value applies to every later reader of that
 * setting. A read failure is reported through ConnectProtocoolHelper.ReadError and returns false.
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
    class CombatModelParamSyc : Project.Assets.Scripts.RemoteScript.AutoIReceriver<CombatModelParamSyc>
    {
        private byte ModelParam;
        public CombatModelParamSyc()
        {
        }

        public bool Read(Project.Assets.Scripts.RemoteScript.BaseStructRev mRev)
        {
            try
            {
                ModelParam = mRev.ReadByte();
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
            // Each arrival overwrites the setting, so the last message received wins.
            DefaultSettingDefine.AttackStateType = ModelParam;
        }

        public bool ShouldInvoke()
        {
            return true;
        }
    }
}
