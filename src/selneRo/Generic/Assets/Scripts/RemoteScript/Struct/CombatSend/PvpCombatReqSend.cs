/*
 * PvP combat request with two ints, the combat mode and then the map ID, which Init reads from
 * slots 0 and 1 and Write sends in that order.
 */
using System;

using selneRo.Project.Assets.Scripts.RemoteScript;

namespace selneRo.Generic.Assets.Scripts.RemoteScript.Struct.CombatSend
{
    class PvpCombatReqSend : AutoISender<PvpCombatReqSend>
    {
        int combatMod;
        int mapid;

        #region ISender 成员

        public bool Write(BaseStructSend send)
        {
            try
            {
                send.WriteInt(combatMod);
                send.WriteInt(mapid);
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
            // Fewer than two slots returns false and leaves both fields as they were; ShouldSend
            // applies no filter.
            if (datas.Length < 2)
                return false;

            combatMod = (int)datas[0];
            mapid = (int)datas[1];

            return true;
        }

        public bool ShouldSend(object[] datas)
        {
            return true;
        }


        #endregion
    }
}
