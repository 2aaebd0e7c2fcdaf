/*
 * Lays out a buff removal as four ints: unit, buff, creator and creator team. Init sets none of
 * them and ShouldSend returns false for every input, so Write would emit the default zeros.
 */
using System;
using selneRo.Project.Assets.Scripts.RemoteScript;

namespace selneRo.Generic.Assets.Scripts.RemoteScript.Struct.CombatSend
{
    class PvpRemoveBuffSynSend : AutoISender<PvpRemoveBuffSynSend>
    {
        int unitId;
		int buffId;
		int creatorId;
		int creatorTeam;
		
        public bool Write(BaseStructSend send)
        {
            try
            {
                send.WriteInt(unitId);
                send.WriteInt(buffId);
                send.WriteInt(creatorId); 
                send.WriteInt(creatorTeam); 
            }
            catch (Exception e)
            {
                ConnectProtocoolHelper.WriteError(this, e);
                return false;
            }
            return true;
        }

        public bool Init(object[] datas)
        {
            return true;
        }

        public bool ShouldSend(object[] datas)
        {
            return false;
        }
    }
}
