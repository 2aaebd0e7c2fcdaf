/*
 * Receives the address and login data of the combat server for a found match and starts the
 * connection. Read parses a 32-byte fixed IP string, the port, the login sign, a transport byte
 * and, when present, a trailing combat id. Invoke switches the combat model to PVP, stores all
 * values in RemoteDataMgr, derives CombatTcp from the byte, resets TryChangeCount and copies
 * CombatTcp into PreCombatTcp. It connects at once when GameManager reports Inited; otherwise it
 * only sets WaitReconnectCombat, leaving the connection for later.
 */
using System;
using selneRo.Project.Assets.Scripts.RemoteScript;
using UnityEngine;
using selneRo.Project.Assets.Scripts.DataManager.Combat;
using xGameUtility;
using selneRo.RemoteScript.DataMgr;
using static selneRo.GameLogic.UILogic.UILogicEventDefine;
using selneRo.GameLogic.GameHallLogic.SelectHero;
using selneRo.GameLogic.UILogic;
using selneRo.GameLogic.GameStrategy;

namespace selneRo.Generic.Assets.Scripts.RemoteScript.Struct.ReqCombatRev
{
    class CombatServerInfoRev:AutoIReceriver<CombatServerInfoRev>
    {
        int serverPort;
        int combatLoginSign;
        string serverIp;
        byte protocolType;
        /// <summary>
        /// pve的combat_id
        /// </summary>
        int combatId = 0;
        #region IReceriver 成员

        public bool Read(BaseStructRev mRev)
        {
            try
            {
                serverIp = mRev.ReadFixedString(32);
                serverPort = mRev.ReadInt();
                combatLoginSign = mRev.ReadInt();
                protocolType = mRev.ReadByte();
                // The combat id is optional on the wire. When CheckEnded(4) is false, combatId is
                // not read and keeps its current value, which is 0 on a new instance.
                if (mRev.CheckEnded(4))
                {
                    combatId = mRev.ReadInt();
                }
                DevDebug.Log("CombatServerInfoRev.." + combatId);
            }
            catch (Exception ex)
            {
                ConnectProtocoolHelper.ReadError(this, ex);
                return false;

            }
            return true;
        }

        public void Invoke()
        {
            TSingleton<CombatDataRemoteManager>.GetInstance().comBatModel = CombatModel.PVP;
            // The match is found: the player leaves the queue JoinCombatReqRev put him in, so the
            // team info of this combat opens the hero select.
            TSingleton<selneRo.Project.Assets.Scripts.DataManager.UserData>.GetInstance().IsMatchingGame = false;
            TSingleton<RemoteDataMgr>.GetInstance().CombatLoginSign = combatLoginSign;
            TSingleton<RemoteDataMgr>.GetInstance().CombatServerIp = serverIp;
            TSingleton<RemoteDataMgr>.GetInstance().CombatServerPort = serverPort;
            TSingleton<RemoteDataMgr>.GetInstance().CombatId = combatId;
            // Same mapping as CombatServerChangeRev: 0 means TCP, and any other value means
            // non-TCP.
            if (protocolType == 0)
            {
                TSingleton<RemoteDataMgr>.GetInstance().CombatTcp = true;
            }
            else
            {
                TSingleton<RemoteDataMgr>.GetInstance().CombatTcp = false;
            }
            // A server change sets this to 3, but fresh server info starts the counter at 0.
            TSingleton<RemoteDataMgr>.GetInstance().TryChangeCount = 0;
            // Must follow the CombatTcp assignment above, so PreCombatTcp records the transport
            // chosen by this message.
            TSingleton<RemoteDataMgr>.GetInstance().PreCombatTcp = TSingleton<RemoteDataMgr>.GetInstance().CombatTcp;
            if (TSingleton<GameManager>.GetInstance().Inited)
            {
                TSingleton<RemoteManager>.GetInstance().ConnectCombatServer(
                    serverIp,serverPort,TSingleton<RemoteDataMgr>.GetInstance().CombatTcp );
                // Cleared because the connection has just been started here.
                TSingleton<RemoteManager>.GetInstance().WaitReconnectCombat = false;
            }
            else
            { 
                //等待游戏启动成功后再统一重新连接
                TSingleton<RemoteManager>.GetInstance().WaitReconnectCombat = true;
            }
        }

        public bool ShouldInvoke()
        {
            return true;
        }

        #endregion
    }
}
