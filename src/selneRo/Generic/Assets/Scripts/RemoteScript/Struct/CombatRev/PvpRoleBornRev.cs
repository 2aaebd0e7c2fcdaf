/*
 * Decodes a server notice that a role has spawned and hands its ids to
 * CharactorHelper.OnServerNotifySpawnRole. Read takes six values in a fixed wire order and returns
 * false after ReadError if any read throws. ShouldInvoke returns true unconditionally, so no
 * message of this kind is filtered here.
 */
using System;
using xGameUtility;
using selneRo.Project.Assets.Scripts.RemoteScript;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
using selneRo.Project.Assets.Scripts.LevelScript;
using selneRo.Project.Assets.Scripts.GameLogic;
using xGameData.Charactor;
using selneRo.Project.Assets.Scripts.GameLogic.Helper;

namespace selneRo.Generic.Assets.Scripts.RemoteScript.Struct.CombatRev
{
    class PvpRoleBornRev : AutoIReceriver<PvpRoleBornRev>, selneRo.Project.Assets.Scripts.RemoteScript.IReceriver
    {
        int mActorId;
        int mRoleId;
        int mTeamId;
        int mSpawnId;
        int mRespawnID;
        int mDepotRoleID;

        public PvpRoleBornRev()
        {
        }

        public bool Read(selneRo.Project.Assets.Scripts.RemoteScript.BaseStructRev mRev)
        {
            try
            {
                mActorId = mRev.ReadInt();
                mRoleId = mRev.ReadInt();
                // Read widths matter: the team is a byte, the spawn and respawn ids are shorts,
                // and the rest are ints. Any change here must match what the sender writes.
                mTeamId = mRev.ReadByte();
                mSpawnId = mRev.ReadShort();
                mRespawnID = mRev.ReadShort();
                mDepotRoleID = mRev.ReadInt();
            }
            catch (Exception ex)
            {
                selneRo.Project.Assets.Scripts.RemoteScript.ConnectProtocoolHelper.ReadError(this, ex);
                return false;
            }
            return true;
        }

        public void Invoke()
        {
            // The team ID is passed after the spawn and respawn ids, not in its wire position.
            CharactorHelper.OnServerNotifySpawnRole(mActorId, mRoleId, mSpawnId, mRespawnID, mTeamId, mDepotRoleID);
        }

        public bool ShouldInvoke()
        {
            return true;
        }
    }
}
