/*
 * Receives a combat state notice for one unit instance, an int id and a byte message type, and
 * forwards both to BattleNoticePVP. If the notice is KickedOut and the id is the local main hero's
 * master id, it also disposes RemoteManager and clears
 * SocketExceptionMgr.IsAutoConnectPublishServer. A read failure is reported through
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
using selneRo.Project.Assets.Scripts.RemoteScript;
using xGameData;
using selneRo.Project.Assets.Scripts.GameLogic.GameStrategy.Combat;
using selneRo.GameLogic.Others.BattleNoticeSystem;

namespace selneRo.Project.Assets.Scripts.DataManager.Combat.Struct
{
    class CombatIdleRev : Project.Assets.Scripts.RemoteScript.AutoIReceriver<CombatIdleRev>
    {
        private int iCombatIdleInstanceId;
        private byte byteMsgType;

        public CombatIdleRev()
        {
        }

        public bool Read(Project.Assets.Scripts.RemoteScript.BaseStructRev mRev)
        {
            try
            {
                iCombatIdleInstanceId = mRev.ReadInt();
                byteMsgType = mRev.ReadByte();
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
            // Every notice is forwarded first, so a kick is still announced before the remote
            // manager is disposed.
            BattleNoticePVP.GetInstance().OnServerNotifyCombatState(iCombatIdleInstanceId, byteMsgType);
            // Both conditions must hold; a KickedOut notice for another unit only reaches
            // BattleNoticePVP.
            if (iCombatIdleInstanceId == LevelInfoManager.GetInstance().GetMainHeroMasterID()
                && byteMsgType == (byte)BattleNoticePVP.NotifyState.KickedOut)
            {
				 RemoteManager.GetInstance().Dispose();
				SocketExceptionMgr.GetInstance().IsAutoConnectPublishServer = false;
            }
        }

        public bool ShouldInvoke()
        {
            return true;
        }
    }
}
