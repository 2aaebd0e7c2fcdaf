/*
 * Sends an actor ID and a gold amount as two ints, which Init fills from the first two array
 * slots. ShouldSend passes every call.
 */
using System;
using selneRo.Project.Assets.Scripts.RemoteScript;

namespace selneRo.Generic.Assets.Scripts.RemoteScript.Struct.CombatSend
{
    class PvnCombatAddGoldSend : AutoISender<PvnCombatAddGoldSend>
    {
        int mActorId;
        int mGold;

        #region ISender 成员

        public bool Write(BaseStructSend send)
        {
            try
            {
                send.WriteInt(mActorId);
                send.WriteInt(mGold);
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
            // With fewer than two slots, Init returns false and both fields keep their previous
            // values. Both elements must be boxed ints.
            if (datas.Length < 2)
                return false;

            mActorId = (int)datas[0];
            mGold = (int)datas[1];

            return true;
        }

        public bool ShouldSend(object[] datas)
        {
            return true;
        }

        #endregion
    }
}
