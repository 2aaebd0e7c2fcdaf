/*
 * Decodes a fixed three-byte packet holding a role id, a target id and a status, each stored as a
 * C# byte, so every value here is limited to 0 to 255. When a read throws, the error is reported
 * through ConnectProtocoolHelper and Read returns false, while ShouldInvoke accepts every packet.
 */
using System;
using selneRo.Project.Assets.Scripts.RemoteScript;
using selneRo.Project.Assets.Scripts.DataManager.Combat;
using selneRo.Project.Assets.Scripts.DataManager.CharactorData;
using selneRo.Project.Assets.Scripts.GameLogic.Helper;
using selneRo.Generic.Assets.Scripts.GameLogic;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteController.MoveController;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
using xGameUtility;
using selneRo.Project.Assets.Scripts.LevelScript;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteController;

namespace selneRo.Generic.Assets.Scripts.RemoteScript.Struct.CombatRev {
    /// <summary>
    /// Reads three single-byte fields; Invoke does nothing with them.
    /// </summary>
    class PvpStopMoveRev : AutoIReceriver<PvpStopMoveRev>, selneRo.Project.Assets.Scripts.RemoteScript.IReceriver {
        byte mRoleId;
        byte mTargetId;
        byte mStatus;
        public PvpStopMoveRev() {
            
        }

        public bool Read(selneRo.Project.Assets.Scripts.RemoteScript.BaseStructRev mRev) {
            try {
                // Each read consumes exactly one byte, so the three reads must stay in this order
                // to match the packet layout.
                mRoleId = mRev.ReadByte();
                mTargetId = mRev.ReadByte();
                mStatus = mRev.ReadByte();
            }
            catch (Exception ex) {
                selneRo.Project.Assets.Scripts.RemoteScript.ConnectProtocoolHelper.ReadError(this, ex);
                return false;
            }
            return true;
        }

        public void Invoke() {
        }

        public bool ShouldInvoke()
        {
            return true;
        }
    }
}
