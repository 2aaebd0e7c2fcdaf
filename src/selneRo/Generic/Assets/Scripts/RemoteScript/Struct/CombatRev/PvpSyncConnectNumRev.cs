/*
 * Reads a PvP connection-count message made of two bytes and publishes the first byte as the
 * combat data manager's connected count. ShouldInvoke always allows the call.
 */
using System;
using System.Net.Sockets;
using selneRo.Project.Assets.Scripts.RemoteScript;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
using selneRo.Project.Assets.Scripts.LevelScript.LevelUtility;
using selneRo.Project.Assets.Scripts.LevelScript.LevelConfig;

using UnityEngine;
using selneRo.Project.Assets.Scripts.DataManager.Combat;
using selneRo.Project.Assets.Scripts.GameLogic.GameStrategy.Combat;
using xGameData.Charactor;
using xGameData.Skill;
using xGameUtility;

namespace selneRo.Generic.Assets.Scripts.RemoteScript.Struct.CombatRev
{
    class PvpSyncConnectNumRev : AutoIReceriver<PvpSyncConnectNumRev>
    {
        int num;
        int sumnum;

        public bool Read(BaseStructRev mRev)
        {
            try
            {
                // Both values arrive as single bytes, so each lies in 0 to 255 even though it is
                // stored as an int.
                num = mRev.ReadByte();
                sumnum = mRev.ReadByte();
            }
            catch (System.Exception e)
            {
                ConnectProtocoolHelper.ReadError(this, e);
                return false;
            }
            return true;
        }

        public void Invoke()
        {
            // The count is assigned through ConnectedNum.Value on the shared combat data
            // singleton, so any code that reads that member sees the latest server count.
            CombatDataRemoteManager.GetInstance().ConnectedNum.Value=num;
        }

        public bool ShouldInvoke()
        {
            return true;
        }
    }
}
