/*
 * Request for a PvE combat: Init reads the combat mode, hard mode and map ID from three int slots,
 * and Write sends them as three ints in that same order.
 */
using System;

using selneRo.Project.Assets.Scripts.RemoteScript;

namespace selneRo.Generic.Assets.Scripts.RemoteScript.Struct.CombatSend
{
    class PveCombatReqSend : AutoISender<PveCombatReqSend>
    {
        int combatMod;
        int mapid;
        int hardMode;

        #region ISender 成员

        public bool Write(BaseStructSend send)
        {
            try
            {
                send.WriteInt(combatMod);
                // Wire order is combatMod, hardMode, mapid, which matches datas indices 0, 1 and 2
                // rather than the order in which the fields are declared.
                send.WriteInt(hardMode);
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
            if (datas.Length < 3)
                return false;

            combatMod = (int)datas[0];
            hardMode = (int)datas[1];
            mapid = (int)datas[2];

            return true;
        }

        public bool ShouldSend(object[] datas)
        {
            return true;
        }


        #endregion
    }
}
