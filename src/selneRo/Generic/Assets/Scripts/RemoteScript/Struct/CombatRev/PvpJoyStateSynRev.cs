/*
 * Syncs a character's movement-control flag from the network. Read takes an unsigned short actor
 * id and a state byte. ShouldInvoke rejects the message only when the near-field link is connected
 * and the id is the local main hero. Invoke finds the actor and sets MoveControl.Value to true for
 * state 1 and false for anything else.
 */
using System; 
using UnityEngine;
using selneRo.Project.Assets.Scripts.RemoteScript;
using selneRo.Project.Assets.Scripts.DataManager.Combat;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
using selneRo.Project.Assets.Scripts.LevelScript.LevelConfig;
using xGameUtility;

namespace selneRo.Generic.Assets.Scripts.RemoteScript.Struct.CombatRev
{
    class PvpJoyStateSynRev : AutoIReceriver<PvpJoyStateSynRev>, IReceriver
    {
        int actor_id;
        byte state;
        public PvpJoyStateSynRev()
        {
        }

        public bool Read(BaseStructRev bev)
        {
            try
            {
                actor_id = bev.ReadUnShort();
                state = bev.ReadByte();
            }
            catch (Exception e)
            {
                ConnectProtocoolHelper.ReadError(this, e);
                return false;
            }
            return true;
        }

        public void Invoke()
        {
            DynamicCharactor character = DynamicCharactorMgr.GetInstance().FindCharactor(actor_id);
            // If the actor is unknown or its transform is null, Invoke does nothing, so a message
            // for a character that is not present has no effect.
            if (character == null || character.transform == null )
                return;
            character.MoveControl.Value = (state == 1) ? true : false;
        }

        public bool ShouldInvoke()
        {
            // Both conditions must hold for a rejection; while not connected, a message for the
            // main hero's own id is still applied.
            if (TSingleton<NearFieldManager>.GetInstance().IsConnected() && actor_id == TSingleton<LevelInfoManager>.GetInstance().GetMainHeroID())
                return false;
            return true;
        }

    }
}
