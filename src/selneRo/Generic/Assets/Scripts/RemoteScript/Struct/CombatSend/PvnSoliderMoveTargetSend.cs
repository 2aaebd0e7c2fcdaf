/*
 * Move-target command for one actor: Init reads an int actor ID and two float coordinates, and
 * Write sends them as int, float, float in that order.
 */
using System;

using selneRo.Project.Assets.Scripts.RemoteScript;

namespace selneRo.Generic.Assets.Scripts.RemoteScript.Struct.CombatSend
{
    class PvnSoliderMoveTargetSend : AutoISender<PvnSoliderMoveTargetSend>
    {
        int mActorId;
        float mTargetX;
        float mTargetZ;

        #region ISender 成员

        public bool Write(BaseStructSend send)
        {
            try
            {
                send.WriteInt(mActorId);
                send.WriteFloat(mTargetX);
                send.WriteFloat(mTargetZ);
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
            // Fewer than three slots returns false without touching any field.
            if (datas.Length < 3)
                return false;

            mActorId = (int)datas[0];
            // Both coordinates must be boxed floats; a boxed double here throws
            // InvalidCastException.
            mTargetX = (float)datas[1];
            mTargetZ = (float)datas[2];

            return true;
        }

        public bool ShouldSend(object[] datas)
        {
            return true;
        }

        #endregion
    }
}
