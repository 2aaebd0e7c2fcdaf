/*
 * Reads an actor id and a visibility mask, then sets the actor's visibility to the server mask
 * combined with the client's current bit 4. Records for actors not found on this client are
 * dropped.
 */
using System;
using System.Net.Sockets;
using selneRo.Project.Assets.Scripts.RemoteScript;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
using selneRo.Project.Assets.Scripts.LevelScript.LevelUtility;
using selneRo.Project.Assets.Scripts.LevelScript.LevelConfig;

using UnityEngine;
using selneRo.Project.Assets.Scripts.OB;
using selneRo.Project.Assets.Scripts.DataManager;
using selneRo.Projec.Assets.Scripts.GameLogic.GameStrategy;
using selneRo.Project.Assets.Scripts.GameLogic.GameStrategy.Combat;

namespace selneRo.Generic.Assets.Scripts.RemoteScript.Struct.CombatRev
{
    /// <summary>
    /// Applies a server visibility mask while keeping the client's own bit 4.
    /// </summary>
    class Pvp_RoleVisibleSynRev : AutoIReceriver<Pvp_RoleVisibleSynRev>
    {
        int actor_id;
        /// <summary>
        /// The server can set bit 4 through this mask but can never clear it, because the local bit
        /// is ORed back in.
        /// </summary>
        int mask;

        public bool Read(BaseStructRev mRev)
        {
            try
            {
                actor_id = mRev.ReadInt();
                mask = mRev.ReadInt();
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
            // The lookup happens at Invoke time, so an actor removed after Read is skipped by the
            // null check.
            DynamicCharactor charactor = DynamicCharactorMgr.GetInstance().FindCharactor(actor_id);
            if (charactor == null) return;

            // Bit 4 comes from the local mask, e.g. a local mask of 6 and a server mask of 1 give
            // 1 | 4 = 5.
            int localVisibleBit = charactor.VisibleMask & 4;

            charactor.SetActorVisible(mask | localVisibleBit);
        }

        public bool ShouldInvoke()
        {
            return true;
        }
    }
}
