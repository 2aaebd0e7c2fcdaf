/*
 * Spawn notice for an actor: Init takes the actor ID, role ID, team ID and spawn ID, copies the
 * spawn ID into the respawn ID and sets the depot role ID to 0. Write sends an int, an int, three
 * bytes and an int.
 */
using System;

using selneRo.Project.Assets.Scripts.RemoteScript;

namespace selneRo.Generic.Assets.Scripts.RemoteScript.Struct.CombatSend
{
    class PvpCombatRoleBornSend : AutoISender<PvpCombatRoleBornSend>
    {
        int mActorId;
        int mRoleId;
        int mTeamId; // 阵营
        int mSpawnId;
        int mRespawnID;
        int mDepotRoleID;

        #region ISender 成员

        public bool Write(BaseStructSend send)
        {
            try
            {
                send.WriteInt(mActorId);
                send.WriteInt(mRoleId);
                // Team, spawn and respawn IDs are held as ints but written as single bytes, so
                // only values from 0 to 255 arrive unchanged. For example, 2 stays 2, while 260
                // arrives as 4 in an unchecked context.
                send.WriteByte((byte)mTeamId);
                send.WriteByte((byte)mSpawnId);
                send.WriteByte((byte)mRespawnID);
                send.WriteInt(mDepotRoleID);
            }
            catch (Exception ex)
            {
                ConnectProtocoolHelper.WriteError(this, ex);
                return false;
            }
            return true;
        }

        public bool Init(object[] datas)
        {
            if (datas.Length < 4)
                return false;

            mActorId = (int)datas[0];
            mRoleId = (int)datas[1];
            mTeamId = (int)datas[2];
            mSpawnId = (int)datas[3];

            mRespawnID = mSpawnId;
            mDepotRoleID = 0;

            return true;
        }

        public bool ShouldSend(object[] datas)
        {
            return true;
        }

        #endregion
    }
}
